using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;

namespace InstallUsbDrivers
{
    [System.ComponentModel.RunInstaller(true)]
    public class Installer1 : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Each value is the major version times 100 plus the minor version, so Windows 8.1
        /// (version 6.3) maps to 603.
        /// </summary>
        private enum OSver
        {
            Win95_NT4 = 4 * 100 + 0,
            Win98 = 4 * 100 + 10,
            WinMe = 4 * 100 + 90,
            Win2000 = 5 * 100 + 0,
            WinXP = 5 * 100 + 1,
            Win2003 = 5 * 100 + 2,
            WinVista_2008 = 6 * 100 + 0,
            Win7_2008R2 = 6 * 100 + 1,
            Win8 = 6 * 100 + 2,
            Win8_1 = 6 * 100 + 3,
            Win10 = 10 * 100 + 0

        }

        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public Installer1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs after the base commit completes. Picks a driver folder based on the Windows version
        /// and whether the OS is 64-bit, then starts the matching dpinst installer.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            var os = System.Environment.OSVersion;
            // For example, version 6.1 gives 601, which is Win7_2008R2. Any code not in the enum
            // matches no case, so win8 stays false.
            OSver osCode = (OSver)(os.Version.Major * 100 + os.Version.Minor);
            bool win8 = false;
            switch (osCode)
            {
                case OSver.Win95_NT4: win8 = false; break;
                case OSver.Win98: win8 = false; break;
                case OSver.WinMe: win8 = false; break;
                case OSver.Win2000: win8 = false; break;
                case OSver.WinXP: win8 = false; break;
                case OSver.Win2003: win8 = false; break;
                case OSver.WinVista_2008: win8 = false; break;
                case OSver.Win7_2008R2: win8 = false; break;
                case OSver.Win8: win8 = true; break;
                case OSver.Win8_1: win8 = true; break;
                case OSver.Win10: win8 = true; break;
            }

            // targetdir is joined directly to "Driver", so it must already end with a backslash.
            // The leading quote keeps a path containing spaces together.
            string driverPath = "\"" + Context.Parameters["targetdir"] + "Driver\\Win7";
            if (win8) driverPath = "\"" + Context.Parameters["targetdir"] + "Driver\\Win8";
            // Both driverProg and hw end with the closing quote for the one opened in driverPath.
            string driverProg = "\\x86\\dpinst_x86.exe\"";
            string hw = "\\x86\"";
            if (System.Environment.Is64BitOperatingSystem)
            {
                driverProg = "\\x64\\dpinst_amd64.exe\"";
                hw = "\\x64\"";
            }
            try
            {
                // Trim removes both quotes from the executable path, while the argument keeps
                // them, giving /q /path "...\Driver\Win8\x64". Process.Start returns without
                // waiting for the installer to exit.
                System.Diagnostics.Process.Start((driverPath + driverProg).Trim('"'), "/q /path " + driverPath + hw);
            }
            catch (Exception ex)
            {
                // The message includes the attempted executable path and the current directory to
                // help trace a failed launch.
                throw new SystemException("Fishspy driver installation error file=" + driverPath + driverProg + "; Current Dir=" + System.Environment.CurrentDirectory + "; " + ex.Message);
            }

        }
    }
}
