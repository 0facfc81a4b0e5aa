// Plays the setup's part: hands Installer1 the target folder as its targetdir parameter, then
// runs Install and Commit as a Windows setup does with its commit custom action.
using System.Collections;
using System.Configuration.Install;

namespace InstallUsbDrivers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var installer = new Installer1();
            installer.Context = new InstallContext();
            installer.Context.Parameters["targetdir"] = args[0];
            var state = new Hashtable();
            installer.Install(state);
            installer.Commit(state);
        }
    }
}
