// Stand-in for the installer host's product element (WexInstaller.Core): the product being
// installed, upgraded or removed, with the registry values the host recorded for its installed copy.
using System.Collections.Generic;

namespace WexInstaller.Core
{
    public enum ProductState { Installed, UpgradeConfigure, Uninstall }

    public enum ServerInstallationType { Developer, Server, Dedicated }

    public class ProductElement
    {
        public ProductElement()
        {
            RegistryValues = new Dictionary<string, string>();
        }

        public string Name { get; set; }

        public string Version { get; set; }

        public bool Installed { get; set; }

        public bool IsUpgrade { get; set; }

        public bool IsServerProduct { get; set; }

        public ProductState CurrentState { get; set; }

        public string InstallationPath { get; set; }

        public string ProductSubPath { get; set; }

        /// <summary>Values under the installed product's registry key (Location, DataLocation, Version, ...).</summary>
        public Dictionary<string, string> RegistryValues { get; private set; }

        public string GetInstalledProductRegistryKey(string name)
        {
            string value;
            return RegistryValues.TryGetValue(name, out value) ? value : string.Empty;
        }
    }
}
