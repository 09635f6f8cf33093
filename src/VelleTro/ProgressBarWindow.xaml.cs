/*
 * Shows a small window whose label displays the caption passed to its constructor, and lets the
 * user drag the window by pressing the mouse on it.
 */
using System.Windows;
using System.Windows.Input;

namespace VelleTro
{
    /// <summary>
    /// Interaction logic for ProgressBarWindow.xaml
    /// </summary>
    public partial class ProgressBarWindow : Window
    {
        public ProgressBarWindow(string caption)
        {
            InitializeComponent();

            // This must come after InitializeComponent, because label1 exists only once the XAML
            // has been loaded.
            label1.Content = caption;
        }

        private void MyWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
