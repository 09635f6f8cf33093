using System;
using System.IO;
using Xunit;
using ZenvoRioLibrary;

namespace VelleTro.Tests
{
    public class ZenvoRioLibTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "VelleTro.Tests." + Guid.NewGuid().ToString("N"));

        public ZenvoRioLibTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        // Runs the library as MainWindow does: subscribe to OnWorkerComplete, then WorkerMethod.
        private string Run(ZenvoRioLib lib)
        {
            string message = "not reported";
            lib.OnWorkerComplete += m => message = m;
            lib.WorkerMethod();
            return message;
        }

        private ZenvoRioLib LibIn(string folder)
        {
            ZenvoRioLib lib = new ZenvoRioLib();
            lib._InstalledPath = folder;
            lib._ZenvoRioLibINI = folder + "\\ZenvoRioLib.ini";
            lib._isZenvoRioLibFileExist = File.Exists(folder + "\\ZenvoRioLib32.dll");
            lib._isInstalledFlagFileExist = File.Exists(folder + "\\INSTALLED_FLAG_FILE.TXT");
            return lib;
        }

        [Fact]
        public void Install_without_ZenvoRioLib32_reports_0x0020()
        {
            Assert.Equal("(0x0020)", Run(LibIn(_folder)));
        }
    }
}
