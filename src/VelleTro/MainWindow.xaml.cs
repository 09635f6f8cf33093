/*
 * Runs a single-instance install flow from the window constructor and then closes the window. The
 * constructor takes a mutex named after the executable's folder and a named semaphore.
 * OnProgressBarStart then either asks the library to start the installed app, or runs its
 * WorkerMethod on a separate thread behind a modal progress window. The completion handler stores
 * the result in _message and closes that window. The constructor then localizes any code-bearing
 * message and shows it in a CxMessageBox along with the library's supported-device list.
 */
using System;
using System.Windows;
using ZenvoRioLibrary;
using System.IO;
using System.Reflection;
using System.Threading;

namespace VelleTro
{
    /// <summary>
    /// MainWindow, main UI entrance 
    /// </summary>
    public partial class MainWindow : Window
    {

        private ZenvoRioLib _ZenvoRioLib = new ZenvoRioLib();
        private Localization _Localization = new Localization();
        private ProgressBarWindow pbw;
        private String _message = null;

        /// <summary>
        /// Constructor
        /// </summary>

        public MainWindow()
        {
            InitializeComponent();

            // Check a mutex to make sure there is only one instance of run of upgrade package
            string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            // The mutex name is the last folder of the entry assembly's directory; for example,
            // "C:\Tools\Pkg" gives "Pkg", so copies run from folders with the same name share one
            // mutex.
            String[] names = path.Split('\\');
            String appName = names[names.Length - 1];
            Mutex mutex = new Mutex(false, appName);
            Semaphore semaphore = null;
            try
            {
                // A zero timeout makes this a non-blocking test: if another process holds the
                // mutex, the whole flow is skipped and this instance just closes.
                if (mutex.WaitOne(0, false))
                {
                    int maximumCount = 1;
                    int initialCount = 1;
                    string name = "VelleTroSemaphore";
                    semaphore = new Semaphore(initialCount, maximumCount, name);
                    // With maximum and initial count both 1, WaitOne blocks until no other process
                    // holds the named semaphore; the finally block releases it.
                    semaphore.WaitOne();

                    OnProgressBarStart();

                    // Show the message box after OnProgressBarStart complete
                    if (_message != null)
                    {
                        // Only messages containing "0x0" are treated as codes; in English,
                        // "(0x0011)" becomes the failure text, a space, then "(0x0011)", while
                        // right-to-left cultures put the code first.
                        if (_message.IndexOf("0x0") != -1)
                        {
                            // Failed with error
                            if ((_message.IndexOf("0x0014") != -1))
                            {
                                _message = _Localization._message_nosupportedhw;
                            }
                            else
                            {
                                if (_Localization._RtoL)
                                    _message = _message + " " + _Localization._message_failed;
                                else
                                    _message = _Localization._message_failed + " " + _message; 
                            }
                        }
                        CxMessageBox dlg = new CxMessageBox(_message, _Localization._OKStr, _ZenvoRioLib._SupportedSSIDs);
                        dlg.ShowDialog();
                    }
                }
                Close(); // Exit current active instance
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.Close();
                    mutex = null;
                }
                if (semaphore != null)
                {
                    semaphore.Release();
                }
            }
            Close(); // Exit current preview instance
        }

        private void OnProgressBarStart()
        {
            try
            {
                // A DoStartApp result of 3 is recorded as "(0x0011)". Any exception here is
                // swallowed and leaves _message as it was; if it is still null, the constructor
                // shows no dialog.
                if (_ZenvoRioLib._isInstalledFlagFileExist)
                {
                    // We're already finished install. Tell user to start app
                    if (_ZenvoRioLib.DoStartApp() == 3)
                    {
                        _message = "(0x0011)";
                    }
                }
                else
                {
                    // Subscribing before the thread is created means the handler is attached
                    // before WorkerMethod starts running.
                    _ZenvoRioLib.OnWorkerComplete += OnWorkerMethodComplete;

                    // Create the worker thread and assign the method for backgroud.
                    ThreadStart start = new ThreadStart(_ZenvoRioLib.WorkerMethod);
                    // Create the thread and assign a param.
                    Thread thread = new Thread(start);

                    // Display progress bar window
                    String strMessage = _Localization._progressbar_caption;
                    string[] args = Environment.GetCommandLineArgs();   // UWP mode
                    if (args != null)
                    {
                        // args[0] is the program path, so args[1] is the first user argument; only
                        // these four exact spellings switch the caption, so "/Uwp" does not.
                        if ((args.Length > 1) && ((args[1].Equals("/UWP")) || (args[1].Equals("/uwp")) ||
                            (args[1].Equals("-UWP")) || (args[1].Equals("-uwp"))))
                        {
                            strMessage = "Updating package to UWP Bridge package. Please wait...";
                        }
                    }
                    pbw = new ProgressBarWindow(strMessage);
                    // Start the thread once pbw is set, so OnWorkerMethodComplete can close it.
                    thread.Start();
                    // ShowDialog keeps this thread in a nested message loop until
                    // OnWorkerMethodComplete closes the window.
                    pbw.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnWorkerMethodComplete(String message)
        {
            try
            {
                // _message is stored before the close runs, so it is already set when ShowDialog
                // returns in OnProgressBarStart; Invoke runs Close on the progress window's own
                // dispatcher thread, as WPF requires.
                _message = message;
                pbw.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    pbw.Close();
                }));
            }
            catch (Exception)
            {
            }
        }
    }
}
