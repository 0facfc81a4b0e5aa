/*
 * Tests drive Installer1 through Program.Main: one points windir at a new temp folder and waits
 * for DPINST.LOG to name the chosen inf, the other passes an empty folder and expects a
 * SystemException naming the missing executable.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace InstallUsbDrivers
{
    /// <summary>
    /// Set folds major and minor into one number: version 6.3 gives 603, which is in the list, so
    /// Win8; version 6.1 gives 601, so Win7.
    /// </summary>
    public class Installer1Tests
    {
        // The driver set that Installer1 picks for this OS: under Mono, OSVersion is the kernel's.
        private static readonly string Set = Array.IndexOf(new[] { 602, 603, 1000 },
            Environment.OSVersion.Version.Major * 100 + Environment.OSVersion.Version.Minor) >= 0 ? "Win8" : "Win7";

        private static string NewFolder()
        {
            // The trailing slash lets callers append file names by plain concatenation, as with
            // DPINST.LOG.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void CommitStartsDpinstOfTheSetForThisOS()
        {
            string windir = NewFolder();
            Environment.SetEnvironmentVariable("windir", windir);
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/"));

            Program.Main(new[] { stubs });

            string log = windir + "DPINST.LOG";
            // The log may appear only after Main returns, so this polls up to 50 times at 100 ms,
            // about five seconds, until the log exists and is non-empty.
            for (int i = 0; i < 50 && (!File.Exists(log) || new FileInfo(log).Length == 0); i++) Thread.Sleep(100);
            Assert.Equal("installed " + stubs + "Driver/" + Set + "/x64/usbdriver.inf\n", File.ReadAllText(log));
        }

        [Fact]
        public void CommitWithoutDriversNamesTheMissingProgram()
        {
            string folder = NewFolder();
            var ex = Assert.Throws<SystemException>(() => Program.Main(new[] { folder }));
            Assert.Contains("file=\"" + folder + "Driver\\" + Set + "\\x64\\dpinst_amd64.exe\"", ex.Message);
            Assert.Contains("Current Dir=" + Environment.CurrentDirectory + ";", ex.Message);
        }
    }
}
