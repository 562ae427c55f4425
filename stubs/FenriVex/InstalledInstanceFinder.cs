// Stands in for FenriVex's installed-instance finder (COM class QBInstanceFinder.InstalledInstanceFinder):
// answers from the products declared in the registry by Installation.Declare.
using Microsoft.Win32;

namespace QBInstanceFinder
{
    public class InstalledInstanceFinder
    {
        public IInstalledInstanceInfo GetInstallation(string flavor, FLAVORMATCHTYPE flavorMatch, short majorVersion, VERSIONMATCHTYPE versionMatch, VERSIONTYPE versionType)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(FenriVex.Installation.KeyPath(majorVersion, flavor)))
            {
                if (key == null || key.GetValue("ExePath") == null)
                    return null;
                return new InstalledInstance(flavor, majorVersion, (string)key.GetValue("Stratum", ""), (string)key.GetValue("ExePath"));
            }
        }
    }

    class InstalledInstance : IInstalledInstanceInfo
    {
        public InstalledInstance(string flavor, short majorVersion, string stratum, string exePath)
        {
            this.flavor = flavor; this.majorVersion = majorVersion; this.stratum = stratum; this.exePath = exePath;
        }
        public string flavor { get; private set; }
        public short majorVersion { get; private set; }
        public string stratum { get; private set; }
        public string exePath { get; private set; }

        // The registered instance is the one the automation object and the request processor stand for.
        public void RegisterAsServer()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(FenriVex.Installation.Root))
                key.SetValue("Server", FenriVex.Installation.KeyPath(majorVersion, flavor));
        }
    }
}
