/*
 * Shows a modal about box whose message, OK caption and device-list text come from constructor
 * arguments. Those values are copied into an AboutInfoViewModel, which becomes the window's
 * DataContext so the XAML bindings read them. The OK button sets a true dialog result, pressing
 * the mouse on the window drags it, and clicking a hyperlink starts a process for the link's URI.
 */
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;

namespace VelleTro
{
    /// <summary>
    /// Interaction logic for CxAboutBox.xaml
    /// </summary>
    public partial class CxAboutBox : Window
    {
        private AboutInfoViewModel _vmInfo;

        /// <summary>
        /// The view model is filled before it is set as DataContext, so the bindings read the
        /// passed values on their first evaluation; the field defaults in AboutInfoViewModel are
        /// overwritten every time.
        /// </summary>
        public CxAboutBox(string strMessage, string listSSIDs, string strBtnOK)
        {
            InitializeComponent();

            _vmInfo = new AboutInfoViewModel();
            if (_vmInfo != null)
            {
                _vmInfo.strMessage = strMessage;
                _vmInfo.strBtnOK = strBtnOK;
                _vmInfo.listSSIDs = listSSIDs;
                this.DataContext = _vmInfo;
            }
        }

        void OnClickBtnOK(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void MyWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops the Hyperlink from doing its own navigation after
            // the process has already been started for the URI.
            e.Handled = true;
        }
    }

    class AboutInfoViewModel : INotifyPropertyChanged
    {
        private string _strMessage = "Supported Device List:";
        private string _strBtnOK = "OK";
        private string _listSSIDs = "";

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, since invoking an event with no
        /// subscribers would throw.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public string strMessage
        {
            get { return _strMessage; }
            set
            {
                _strMessage = value;
                OnPropertyChanged("strContent");
            }
        }

        public string strBtnOK
        {
            get { return _strBtnOK; }
            set
            {
                _strBtnOK = value;
                OnPropertyChanged("strBtnOK");
            }
        }

        public string listSSIDs
        {
            get { return _listSSIDs; }
            set
            {
                _listSSIDs = value;
                OnPropertyChanged("listSSIDs");
            }
        }
    }
}
