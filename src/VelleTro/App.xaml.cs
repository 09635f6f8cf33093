using System.ServiceProcess;
using System.Windows;
using VelleTro.Properties;

namespace VelleTro
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
