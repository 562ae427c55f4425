// Stands in for FenriVex Desktop's installer: declares one installed product in the registry keys that
// CCTNextGen's QBDTCompanyInfo reads (HKLM SOFTWARE\Intuit\FenriVex\N.0\<flavor>, value Product). Under Mono the
// registry is file-backed; MONO_REGISTRY_PATH is pointed at a temporary folder unless already set.
using System;
using System.IO;
using Microsoft.Win32;

namespace FenriVex
{
    public static class Installation
    {
        public const string Root = @"SOFTWARE\Intuit\FenriVex";

        public static string KeyPath(short majorVersion, string flavor)
        {
            return string.Format(@"{0}\{1}.0\{2}", Root, majorVersion, flavor);
        }

        public static void Declare(short majorVersion, string flavor, string product, string exePath)
        {
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "fenrivex-registry"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath(majorVersion, flavor)))
            {
                key.SetValue("Product", product);
                key.SetValue("ExePath", exePath);
                key.SetValue("Stratum", flavor);
            }
        }

        // The flavor of the instance last registered as server (RegisterAsServer), or null.
        public static string ServerFlavor()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Root))
            {
                string server = key == null ? null : (string)key.GetValue("Server");
                return server == null ? null : server.Substring(server.LastIndexOf('\\') + 1);
            }
        }
    }
}
