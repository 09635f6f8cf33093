/*
 * Shows a modal message with an OK button bound through a MessageInfoViewModel, and keeps the
 * device-list string it is given so the help button can pass it on. Pressing help dims this window
 * to 0.7 opacity and opens a CxAboutBox modally with that list and the same OK caption. It changes
 * opacity again once the about box closes.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;

namespace VelleTro
{
    /// <summary>
    /// Interaction logic for CxMessageBox.xaml
    /// </summary>
    public partial class CxMessageBox : Window
    {
        private MessageInfoViewModel _vmInfo;
        /// <summary>
        /// Not part of the view model; held only so the help button can hand it to the about box.
        /// </summary>
        public string _listSSIDs = "";

        public CxMessageBox(string strMessage, string strBtnOK, string listSSIDs)
        {
            InitializeComponent();

            _listSSIDs = listSSIDs;
            _vmInfo = new MessageInfoViewModel();
            if (_vmInfo != null)
            {
                _vmInfo.strMessage = strMessage;
                _vmInfo.strBtnOK = strBtnOK;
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

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            this.Opacity = 0.7;
            CxAboutBox dlg = new CxAboutBox("Supported Device List:", _listSSIDs, _vmInfo.strBtnOK);
            // ShowDialog blocks here, so the opacity assignment after it runs only once the about
            // box has been closed.
            dlg.ShowDialog();
            this.Opacity = 100;
        }
    }

    class MessageInfoViewModel : INotifyPropertyChanged
    {
        private string _strMessage = "Message Content";
        private string _strBtnOK = "OK";

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notifies only when a handler is attached, since invoking an event with no subscribers
        /// would throw.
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
    }
}
