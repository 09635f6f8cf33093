using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.ServiceProcess;

namespace ZenvoRioLibrary
{
    /// <summary>
    /// Wraps the ZenvoRioLib32 exports for one run. The constructor picks the task from the command
    /// line, and WorkerMethod runs it and raises OnWorkerComplete with null on success or with a
    /// message text otherwise.
    /// </summary>
    public class ZenvoRioLib
    {
        private const string _ServiceName = "ZenvoRioSvc";

        private const string _ZenvoRioLibFile = "ZenvoRioLib32.dll";

        /// <summary>
        /// Only 1 counts as success anywhere below; DoStartApp also answers with 1 or 3.
        /// </summary>
        private const uint RETURN_CODE_SUCCESS = 1;
        private const uint RETURN_CODE_SUCCESS_ALREADY_INSTALLED = 2;
        private const uint RETURN_CODE_ERROR = 3;
        private const uint RETURN_CODE_ERROR_SERVICE_NOT_RUNNING = 4;
        private const uint RETURN_CODE_ERROR_HW_NOT_SUPPORTED = 5;
        private const uint RETURN_CODE_ERROR_PREINSTALL = 6;
        /// <summary>
        /// Set by the Call* wrappers when the call throws; WorkerMethod shows it as 0x0016
        /// whichever branch produced it.
        /// </summary>
        private const uint RETURN_CODE_ERROR_DLLEXPORT_FAIL = 11;

        // Supported ZenvoRioLib Task 
        private const uint CXUIULIB_TASK_PREINSTALL = 1;
        private const uint CXUIULIB_TASK_INSTALL = 2;
        private const uint CXUIULIB_TASK_UNINSTALL = 3;
        /// <summary>
        /// Invokes CxPreInstall() export API from ZenvoRioLib32.dll.
        /// </summary>
        /// <param name="InstalledPath"></param>
        /// <returns></returns>
        [DllImport("ZenvoRioLib32.dll", EntryPoint = "CxPreInstall")]
        private static extern uint CxPreInstall(string InstalledPath);

        /// <summary>
        /// Invokes CxInstall() export API from ZenvoRioLib32.dll.
        /// </summary>
        /// <param name="InstalledPath"></param>
        /// <returns></returns>
        [DllImport("ZenvoRioLib32.dll", EntryPoint = "CxInstall")]
        private static extern uint CxInstall(string InstalledPath);

        /// <summary>
        /// Invokes CxUninstall() export API from ZenvoRioLib32.dll.
        /// </summary>
        /// <param name="InstalledPath"></param>
        /// <returns></returns>
        [DllImport("ZenvoRioLib32.dll", EntryPoint = "CxUninstall")]
        private static extern uint CxUninstall(string InstalledPath);

        /// <summary>
        /// Invokes GetDeviceID() export API from ZenvoRioLib32.dll.
        /// </summary>
        /// <returns></returns>
        [DllImport("ZenvoRioLib32.dll", EntryPoint = "GetDeviceID")]
        private static extern uint GetDeviceID(ref string ssid);

        /// <summary>
        /// Invokes GetSupportedSSIDs() export API from ZenvoRioLib32.dll.
        /// </summary>
        /// <param name="InstalledPath"></param>
        /// <param name="SupportedSSIDs"></param>
        /// <param name="bufSize"></param>
        /// <returns></returns>
        [DllImport("ZenvoRioLib32.dll", EntryPoint = "GetSupportedSSIDs")]
        private static extern uint GetSupportedSSIDs(string InstalledPath, ref byte SupportedSSIDs, ref int bufSize);

        /// <summary>
        /// Invokes VerifyDevicePresent() export API from ZenvoRioLib32.dll.
        /// </summary>
        /// <param name="InstalledPath"></param>
        /// <returns></returns>
        [DllImport("ZenvoRioLib32.dll", EntryPoint = "VerifyDevicePresent")]
        private static extern uint VerifyDevicePresent(string InstalledPath);

        /// <summary>
        /// Invokes Wow64DisableWow64FsRedirection() api from kernel32.dll.
        /// </summary>
        /// <param name="ptr"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);

        /// <summary>
        /// Invokes Wow64RevertWow64FsRedirection() api from kernel32.dll.
        /// </summary>
        /// <param name="ptr"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

        /// <summary>
        /// Invokes memset() api from msvcrt.dll.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="c"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport("msvcrt.dll", EntryPoint = "memset", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr MemSet(IntPtr dest, int c, int count);

        /// <summary>
        /// declaring event to be called when WorkerMethod() process is complete.
        /// </summary>
        /// <param name="message"></param>
        public delegate void OnWorkerMethodCompleteDelegate(string message);
        /// <summary>
        /// Raised once at the end of WorkerMethod on the calling thread; a handler must be attached
        /// first because WorkerMethod invokes it directly.
        /// </summary>
        public event OnWorkerMethodCompleteDelegate OnWorkerComplete;

        /// <summary>
        /// WorkerMethod and the Call* methods read these public fields, so setting them after
        /// construction points the run at another folder.
        /// </summary>
        public string _InstalledPath = "";
        public string _ZenvoRioLibINI = "";
        public bool _isZenvoRioLibFileExist = false;
        public bool _isInstalledFlagFileExist = false;

        // by default it uses CXUIULIB_TASK_INSTALL, unless option passed to arugument with "/d" will use CXUIULIB_TASK_UNINSTALL.
        public uint _ZenvoRioLibTask = CXUIULIB_TASK_INSTALL;

        /// <summary>
        /// Stays null until CallGetSupportedSSIDs runs, which WorkerMethod does only after a failed
        /// run.
        /// </summary>
        public string _SupportedSSIDs = null;

        /// <summary>
        /// ZenvoRioLibrary Constructor, get installed path and verfiy if "ZenvoRioLib32.dll"
        /// exists, if not exists, do not invokes ZenvoRioLib APIs to install.
        /// </summary>
        public ZenvoRioLib()
        {
            // Any exception leaves the defaults: the library counts as absent (0x0020) and the
            // task stays install.
            try
            {
                string ZenvoRioLibFileName = "";
                string FlagFileName = "";

                // This is the entry program's folder, not this assembly's, so ZenvoRioLib32.dll,
                // the ini and the flag file must sit beside the executable.
                _InstalledPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                _ZenvoRioLibINI = _InstalledPath + "\\ZenvoRioLib.ini";
                ZenvoRioLibFileName = _InstalledPath + "\\" + _ZenvoRioLibFile;
                // check if "ZenvoRioLib32.dll" file exists in same bin path of ZenvoRioInstall process
                _isZenvoRioLibFileExist = File.Exists(ZenvoRioLibFileName);

                string[] CmdArgs = Environment.GetCommandLineArgs();
                // Only the first argument is looked at; further arguments are ignored.
                if ((CmdArgs != null) && (CmdArgs.Length > 1))
                {
                    // Only these exact spellings match; mixed case such as "/Uwp" leaves the
                    // default install task.
                    if ((CmdArgs[1].Equals("/D")) || (CmdArgs[1].Equals("/d")) ||
                        (CmdArgs[1].Equals("-D")) || (CmdArgs[1].Equals("-d")))
                    {
                        _ZenvoRioLibTask = CXUIULIB_TASK_UNINSTALL;
                    }
                    // convert current win32 offline package to UWP offline pacakge, like no need to
                    // call VerifyDevicePresent().
                    if ((CmdArgs[1].Equals("/UWP")) || (CmdArgs[1].Equals("/uwp")) ||
                        (CmdArgs[1].Equals("-UWP")) || (CmdArgs[1].Equals("-uwp")))
                    {
                        // Preinstall bypasses the flag-file, device and service checks in
                        // WorkerMethod.
                        _ZenvoRioLibTask = CXUIULIB_TASK_PREINSTALL;
                    }
                }             

                // With this file present, an install run starts the ini's apps instead of calling
                // CxInstall.
                FlagFileName = _InstalledPath + "\\INSTALLED_FLAG_FILE.TXT";
                _isInstalledFlagFileExist = File.Exists(FlagFileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// check if ZenvoRioSvc service is running, only when current device is support,
        /// ZenvoRioSvc service status will be running.
        /// </summary>
        /// <returns></returns>
        private static bool IsZenvoRioSvcRunning()
        {
            try
            {
               // Status throws when no such service is installed; the catch turns that into false.
               ServiceController sc= new ServiceController();
               sc.ServiceName=_ServiceName;
               return sc.Status==ServiceControllerStatus.Running;
            }
            catch (Exception){ }
            return false;
        }

        /// <summary>
        /// call dll export API-> CxPreInstall() to install platform specific driver, when install
        /// platform driver success, CxPreInstall() return 1, otherwise return other values.
        /// </summary>
        /// <returns></returns>
        public uint CallCxPreInstall() 
        {
            uint ret;
            // Returns 11 when the call throws, for example when the DLL or its export cannot be
            // loaded; otherwise the export's own code passes through.
            ret = RETURN_CODE_ERROR_DLLEXPORT_FAIL;//in case invalid memory access;
            try
            {
                ret = CxPreInstall(_InstalledPath);
            }
            catch (Exception)
            {
                return RETURN_CODE_ERROR_DLLEXPORT_FAIL;//in case invalid memory access;
            }

            return ret;
        }

        /// <summary>
        /// call dll export API-> CxInstall to install platform specific driver, when install
        /// platform driver success, CxInstall() return 1, otherwise return other values.
        /// </summary>
        /// <returns></returns>
        public uint CallCxInstall()
        {
            uint ret;
            ret = RETURN_CODE_ERROR_DLLEXPORT_FAIL;//in case invalid memory access;
            try
            {
                ret = CxInstall(_InstalledPath);
            }
            catch (Exception)
            {
                return RETURN_CODE_ERROR_DLLEXPORT_FAIL;//in case invalid memory access;
            }

            return ret;
        }

        /// <summary>
        /// uninstall platform specific driver.
        /// This function recovers the system state before the driver was installed.
        /// </summary>
        /// <returns></returns>
        public uint CallCxUninstall()
        {
            uint ret;
            ret = RETURN_CODE_ERROR_DLLEXPORT_FAIL;//in case invalid memory access;
            try
            {
                ret = CxUninstall(_InstalledPath);
            }
            catch (Exception)
            {
                return RETURN_CODE_ERROR_DLLEXPORT_FAIL;//in case invalid memory access;
            }

            return ret;
        }

        /// <summary>
        /// CallGetSupportedSSIDs.
        /// </summary>
        /// <returns></returns>
        public uint CallGetSupportedSSIDs()
        {
            uint ret;

            ret = RETURN_CODE_ERROR_DLLEXPORT_FAIL;// in case invalid memory access;
            try
            {
                int iBufferSize;
                // Fixed 10000-byte buffer, cleared before the call; the export reports the length
                // it wrote through iBufferSize, which starts at 0.
                byte[] SupportedSSIDs = new byte[10000];
                MemSet(GCHandle.Alloc(SupportedSSIDs,
                    GCHandleType.Pinned).AddrOfPinnedObject(), 0, SupportedSSIDs.Length);
                iBufferSize = 0;

                ret = GetSupportedSSIDs(_InstalledPath, ref SupportedSSIDs[0], ref iBufferSize);

                // Only iBufferSize bytes are decoded, so 0 yields an empty string; a length past
                // 10000 throws and the method returns 11.
                _SupportedSSIDs = Encoding.ASCII.GetString(SupportedSSIDs, 0, iBufferSize);
            }
            catch(Exception)
            {
                return RETURN_CODE_ERROR_DLLEXPORT_FAIL;//in case invalid memory access;
            }

            return ret;
        }

        /// <summary>
        /// Verify ZenvoRioSvc.exe reported driver object exist, only return whether reported
        /// driver object exist or not.
        /// </summary>
        /// <returns></returns>
        public uint CallVerifyDevicePresent()
        {
            uint ret;

            // by default return RETURN_CODE_SUCCESS for old driver
            ret = RETURN_CODE_SUCCESS;
            try
            {
                // Any result other than 1, or an exception, collapses to 5, so callers see a
                // single hardware-not-supported code.
                ret = VerifyDevicePresent(_InstalledPath);
                if (ret != RETURN_CODE_SUCCESS)
                {
                    // when driver not reporting proper driver id.
                    ret = RETURN_CODE_ERROR_HW_NOT_SUPPORTED;
                }
            }
            catch (Exception)
            {
                // in case CallVerifyDevicePresent() invalid memory access.
                return RETURN_CODE_ERROR_HW_NOT_SUPPORTED;
            }

            return ret;
        }

        /// <summary>
        /// get application to start up from "ZenvoRioLib.ini" file.
        /// </summary>
        /// <param name="AppsToStart"></param>
        /// <returns></returns>
        private bool GetAppToStart(ref string [] AppsToStart)
        {
            // Counts the apps written into AppsToStart; the method returns true only when it ends
            // above zero.
            int i = 0;
            int iPos;
            IntPtr ptr = IntPtr.Zero;
            bool exist = false;
            string FullAppPath = null;
            string folder = null;
            string FullAppName = String.Empty;
            string FullAppName64 = String.Empty;
            string APPKeyword = "START_APP";
            string APP64Keyword = "START_APP64";
            string [] contents;
            string StartAppExec = null;
            string[] Apps = null;
            try
            {
                ptr = IntPtr.Zero;
                // Turns off WOW64 file-system redirection so a 32-bit process checks the real
                // System32 path rather than SysWOW64; it is undone with the saved ptr after the
                // scan.
                Wow64DisableWow64FsRedirection(ref ptr);

                // Check whether "ZenvoRioLib.ini" exist.
                if (File.Exists(_ZenvoRioLibINI))
                {
                    // "ZenvoRioLib.ini" exist, check whether it contain application to start.
                    contents = File.ReadAllLines(_ZenvoRioLibINI);
                    foreach (string content in contents)
                    {
                        // Keeps the first line holding the keyword and an '='. The value is the
                        // text after '=', cut at ';' and trimmed, e.g. "START_APP = a.exe b.exe ;
                        // x" gives "a.exe b.exe". A line without '=' lets a later line fill it.
                        if (((iPos = content.IndexOf(APPKeyword)) != -1) && (String.IsNullOrEmpty(FullAppName)))
                        {
                            if ((iPos=content.IndexOf("="))!=-1)
                            {
                                FullAppName = content.Substring(iPos + 1);
                                if ((iPos = FullAppName.IndexOf(";")) != -1)
                                {
                                    FullAppName = FullAppName.Substring(0, iPos);
                                }
                                FullAppName = FullAppName.Trim();
                            }
                        }
                        if (((iPos = content.IndexOf(APP64Keyword)) != -1) && (String.IsNullOrEmpty(FullAppName64)))
                        {
                            if ((iPos = content.IndexOf("=")) != -1)
                            {
                                FullAppName64 = content.Substring(iPos + 1);
                                if ((iPos = FullAppName64.IndexOf(";")) != -1)
                                {
                                    FullAppName64 = FullAppName64.Substring(0, iPos);
                                }
                                FullAppName64 = FullAppName64.Trim();
                            }
                        }
                    }
                    // ProgramFiles(x86) is defined only on 64-bit Windows, so a non-empty
                    // START_APP64 wins there; otherwise START_APP is used.
                    if ((!String.IsNullOrEmpty(FullAppName64)) && (Environment.GetEnvironmentVariable("ProgramFiles(x86)") != null))
                    {
                        StartAppExec = FullAppName64;
                    }
                    else
                    {
                        StartAppExec = FullAppName;
                    }
                    if (!String.IsNullOrEmpty(StartAppExec))
                    {
                        FullAppPath = null;
                        // Names are separated by single spaces, so a path containing spaces cannot
                        // be listed; empty pieces from repeated spaces are skipped.
                        Apps = StartAppExec.Split(new char[] { ' ' });
                        foreach (string App in Apps)
                        {
                            FullAppName = App.Trim();
                            if (!String.IsNullOrEmpty(FullAppName))
                            {
                                // The tray app is looked up in the system folder; every other name
                                // is taken relative to the install folder.
                                if ((FullAppName.IndexOf("MicTray64.exe") != -1) || (FullAppName.IndexOf("MicTray.exe") != -1))
                                {
                                    folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + "\\";
                                }
                                else
                                {
                                    folder = _InstalledPath + "\\";
                                }
                                FullAppPath = folder + FullAppName;
                                try
                                {
                                    // A name that is not an existing file is dropped without
                                    // failing the rest of the list.
                                    exist = File.Exists(FullAppPath);
                                }
                                catch (Exception)
                                {
                                    exist = false;
                                }
                                if (exist)
                                {
                                    AppsToStart[i++] = FullAppPath;
                                }
                            }
                        }
                    }
                }
                Wow64RevertWow64FsRedirection(ptr);
                // False when nothing existed, including a missing ini or no START_APP line.
                if (i <= 0)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// once installation is complete this routine will start the applications listed in the ini file
        /// </summary>
        /// <returns></returns>
        public uint DoStartApp()
        {
            IntPtr ptr = IntPtr.Zero;
            // Ten slots; GetAppToStart fills them from index 0, and unused slots stay null and are
            // skipped below.
            string [] AppsToStart = new string[10];
            uint rc;
            rc = RETURN_CODE_ERROR;
            try
            {
                if (GetAppToStart(ref AppsToStart))
                {
                    ptr = IntPtr.Zero;
                    Wow64DisableWow64FsRedirection(ref ptr);
                    foreach (string App in AppsToStart)
                    {
                        // One started app is enough for success; apps are launched and not waited
                        // for.
                        if ((!String.IsNullOrEmpty(App)) && (Process.Start(App) != null))
                        {
                            rc = RETURN_CODE_SUCCESS;
                        }
                    }
                    Wow64RevertWow64FsRedirection(ptr);
                }
            }
            catch (Exception)
            {
            }
            // Stays 3 when no app was found or launched, or on an exception.
            return rc;
        }

        /// <summary>
        /// the working method that takes care of task.
        /// </summary>
        public void WorkerMethod()
        {
            // Shown when a branch fails without setting its own code, e.g. CxPreInstall returning
            // 3 gives "(0x0010)".
            string resCodeHex = "0x0010";
            uint ret = RETURN_CODE_ERROR;
            string final_msgText = null;
            // Branch order matters: preinstall first, then the flag-file app start, then
            // uninstall; only a plain install reaches the device check, the service check and
            // CxInstall.
            try
            {
                // check whether ZenvoRioLib32.dll exist before to invoke ZenvoRioLib interface to install.
                if (_isZenvoRioLibFileExist)
                {
                    // execute PreInstall Code path
                    if (_ZenvoRioLibTask == CXUIULIB_TASK_PREINSTALL)
                    {
                        ret = CallCxPreInstall();
                    }
                    else if(_isInstalledFlagFileExist&&(_ZenvoRioLibTask== CXUIULIB_TASK_INSTALL))
                    {
                        ret = DoStartApp();
                        if (ret != RETURN_CODE_SUCCESS)
                        {
                            resCodeHex = "0x0011";// Failed to start Apps
                        }
                    }
                    else if( _ZenvoRioLibTask == CXUIULIB_TASK_UNINSTALL )
                    {
                        ret = CallCxUninstall();
                        if (ret != RETURN_CODE_SUCCESS)
                        {
                            resCodeHex = "0x0013"; // Uninstall Audio UWP failed
                        }
                    }
                    // only verify the device is present or not by device ID.
                    else if(CallVerifyDevicePresent() != RETURN_CODE_SUCCESS)
                    {
                        ret = RETURN_CODE_ERROR_HW_NOT_SUPPORTED;
                        resCodeHex = "0x0014"; // HW Not Supported
                    }
                    // verify that ZenvoRioSvc service started.
                    else if (!IsZenvoRioSvcRunning())
                    {
                        ret = RETURN_CODE_ERROR_SERVICE_NOT_RUNNING;
                        resCodeHex = "0x0012";// Service & Driver not Installed
                    }
                    else
                    {
                        ret = CallCxInstall();
                        if (ret != RETURN_CODE_SUCCESS)
                        {
                            resCodeHex = "0x0015"; // Install Audio UWP failed
                        }
                    }

                    // 11 from any branch replaces that branch's own code with 0x0016.
                    if (ret == RETURN_CODE_ERROR_DLLEXPORT_FAIL)
                    {
                        resCodeHex = "0x0016"; // Dll Export Failure
                    }
                }
                else
                {
                    resCodeHex = "0x0020"; // Driver files not find
                }

                // 6 from any export shows this text instead of a hex code, and 1 leaves
                // final_msgText null, which handlers take as success; every other code also
                // fetches the supported SSID list.
                if (ret == RETURN_CODE_ERROR_PREINSTALL)
                {
                    final_msgText = "Failed to convert current package to UWP package";
                }
                else if(ret != RETURN_CODE_SUCCESS)
                {
                    // If any failure, show error code;
                    final_msgText = "(" + resCodeHex + ")";
                    // Get Supported device ssid when error happen.
                    CallGetSupportedSSIDs();
                }
            }
            catch (Exception)
            {
                 // An exception anywhere above reports 0xFFFF.
                 final_msgText = "(0xFFFF)";
            }
            if (final_msgText != null)
            {
                // The one-second pause happens only when there is a message to show.
                Thread.Sleep(1000);
            }
            OnWorkerComplete(final_msgText);
        }
    }
}
