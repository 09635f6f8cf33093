/*
 * Drives ZenvoRioLib end to end against a fresh temporary folder. Before each run the test writes
 * the files the library looks for: ZenvoRioLib32.dll, ZenvoRioLib.ini and result files such as
 * VerifyDevicePresent, CxUninstall and CxPreInstall. Lib sets the library's paths and existence
 * flags by hand. Run subscribes to OnWorkerComplete and calls WorkerMethod, returning the reported
 * message, where null means success. The start-app tests write shell scripts that mark themselves
 * as started and then poll for that mark; Dispose clears the ProgramFiles(x86) override and
 * deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
using ZenvoRioLibrary;

namespace VelleTro.Tests
{
    // ZenvoRioLib runs against the stand-in ZenvoRioLib32 (stubs/), which reads
    // its results from files in the folder the library is pointed at.
    public class ZenvoRioLibTests : IDisposable
    {
        /// <summary>
        /// These are the numeric values written to _ZenvoRioLibTask and compared with the result of
        /// DoStartApp.
        /// </summary>
        private const uint TASK_PREINSTALL = 1;
        private const uint TASK_INSTALL = 2;
        private const uint TASK_UNINSTALL = 3;
        private const uint RETURN_CODE_SUCCESS = 1;
        private const uint RETURN_CODE_ERROR = 3;

        /// <summary>
        /// The GUID gives each test instance its own folder, so tests never see another test's
        /// files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "VelleTro.Tests." + Guid.NewGuid().ToString("N"));

        public ZenvoRioLibTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Setting the variable to null removes it from the process and undoes the override
            // that the START_APP64 test sets. The recursive delete also removes the scripts and
            // their .started marks.
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", null);
            Directory.Delete(_folder, true);
        }

        private void Write(string name, string text)
        {
            File.WriteAllText(Path.Combine(_folder, name), text);
        }

        // Points the library at the test's folder, as its constructor does for the program's folder.
        private ZenvoRioLib Lib()
        {
            ZenvoRioLib lib = new ZenvoRioLib();
            lib._InstalledPath = _folder;
            lib._ZenvoRioLibINI = _folder + "\\ZenvoRioLib.ini";
            // Both existence flags are captured once, here, so any file a test relies on must be
            // written before Lib is called; this is why RunTask writes the dll first.
            lib._isZenvoRioLibFileExist = File.Exists(_folder + "\\ZenvoRioLib32.dll");
            lib._isInstalledFlagFileExist = File.Exists(_folder + "\\INSTALLED_FLAG_FILE.TXT");
            return lib;
        }

        // Runs the library as MainWindow does: subscribe to OnWorkerComplete, then WorkerMethod.
        private string Run(ZenvoRioLib lib)
        {
            // The default stays if the event never fires, which lets a test tell a missing report
            // from a null (successful) one.
            string message = "not reported";
            // WorkerMethod raises the event before it returns, so the handler must be attached
            // first or the message is lost.
            lib.OnWorkerComplete += m => message = m;
            lib.WorkerMethod();
            return message;
        }

        private string RunTask(uint task)
        {
            // An empty file is enough, since only its presence feeds the flag that Lib computes.
            Write("ZenvoRioLib32.dll", "");
            ZenvoRioLib lib = Lib();
            lib._ZenvoRioLibTask = task;
            return Run(lib);
        }

        [Fact]
        public void Install_without_ZenvoRioLib32_reports_0x0020()
        {
            // No dll is written and no task is set, so _isZenvoRioLibFileExist is false.
            Assert.Equal("(0x0020)", Run(Lib()));
        }

        [Fact]
        public void Install_on_unsupported_device_reports_0x0014_and_fetches_the_supported_list()
        {
            // With the device check reading 0, the run takes the unsupported-device path, and
            // _SupportedSSIDs must then hold the text of SupportedSSIDs.txt unchanged.
            Write("VerifyDevicePresent", "0");
            Write("SupportedSSIDs.txt", "SSID_1028_0A1B SSID_103C_8A2F");
            Write("ZenvoRioLib32.dll", "");
            ZenvoRioLib lib = Lib();

            Assert.Equal("(0x0014)", Run(lib));
            Assert.Equal("SSID_1028_0A1B SSID_103C_8A2F", lib._SupportedSSIDs);
        }

        [Fact]
        public void Install_on_supported_device_without_running_service_reports_0x0012()
        {
            Assert.Equal("(0x0012)", RunTask(TASK_INSTALL));
        }

        [Fact]
        public void Uninstall_succeeds_and_its_failure_reports_0x0013()
        {
            Assert.Null(RunTask(TASK_UNINSTALL));

            // The second run reuses the same folder, so the dll is still there and only the
            // CxUninstall result differs.
            Write("CxUninstall", "3");
            Assert.Equal("(0x0013)", RunTask(TASK_UNINSTALL));
        }

        [Fact]
        public void Convert_to_UWP_succeeds_and_its_preinstall_failure_is_reported()
        {
            Assert.Null(RunTask(TASK_PREINSTALL));

            // With CxPreInstall holding 6, the failure is reported as a text message rather than a
            // code in parentheses.
            Write("CxPreInstall", "6");
            Assert.Equal("Failed to convert current package to UWP package", RunTask(TASK_PREINSTALL));
        }

        // An app that leaves a file "<name>.started" beside itself.
        private void WriteApp(string name)
        {
            string path = Path.Combine(_folder, name);
            // $0 is the script's own path, so each app leaves "<path>.started"; chmod +x makes it
            // runnable, which ties these tests to a host with sh and chmod.
            File.WriteAllText(path, "#!/bin/sh\ntouch \"$0.started\"\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        // DoStartApp as MainWindow calls it when the flag file is there.
        private uint StartApps()
        {
            return Lib().DoStartApp();
        }

        private bool Started(string name)
        {
            string path = Path.Combine(_folder, name + ".started");
            // Polls up to 100 times at 100 ms, about ten seconds, because an app may not have run
            // yet when DoStartApp returns.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
            {
                Thread.Sleep(100);
            }
            return File.Exists(path);
        }

        [Fact]
        public void Starts_each_app_that_START_APP_lists()
        {
            WriteApp("a.sh");
            WriteApp("b.sh");
            // Both apps share one START_APP line, separated by a space, and the text after ';'
            // must not be read as a third app.
            Write("ZenvoRioLib.ini", "START_APP = a.sh b.sh ; comment\n");

            Assert.Equal(RETURN_CODE_SUCCESS, StartApps());
            Assert.True(Started("a.sh"));
            Assert.True(Started("b.sh"));
        }

        [Fact]
        public void Takes_START_APP64_on_64_bit_Windows()
        {
            WriteApp("b.sh");
            // a.sh is never written, so success shows that START_APP64 was chosen once
            // ProgramFiles(x86) was set.
            Write("ZenvoRioLib.ini", "START_APP = a.sh\nSTART_APP64 = b.sh\n");
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", "C:\\Program Files (x86)");

            Assert.Equal(RETURN_CODE_SUCCESS, StartApps());
            Assert.True(Started("b.sh"));
        }

        [Fact]
        public void Fails_without_ini_or_without_a_listed_app()
        {
            // The first call has no ini at all; the second has an ini naming a.sh, but that file
            // does not exist.
            Assert.Equal(RETURN_CODE_ERROR, StartApps());

            Write("ZenvoRioLib.ini", "START_APP = a.sh\n");
            Assert.Equal(RETURN_CODE_ERROR, StartApps());
        }
    }
}
