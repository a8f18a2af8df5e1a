// Stand-in for the installer host's server settings template writer (WexInstaller.Core): reads a
// my.ini template, and ProcessTemplate writes ConfigurationFile with the values set on it. Known keys
// get the set value (commented out when it is empty), flags such as skip-networking are written
// bare when on and commented out when off; other lines are copied as they are.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace WexInstaller.Core
{
    public enum IniServerType { Developer, Server, Dedicated }

    public class IniTemplate
    {
        public IniTemplate(string baseDir, string dataDir, string templateFile, string outputDir)
        {
            BaseDir = baseDir;
            DataDir = dataDir;
            TemplateFile = templateFile;
            ConfigurationFile = Path.Combine(outputDir, "my.ini");
            // An existing settings file is read back; otherwise the template gives the defaults.
            Dictionary<string, string> current = Read(File.Exists(ConfigurationFile) ? ConfigurationFile : templateFile);
            string port;
            Port = current.TryGetValue("port", out port) ? port : String.Empty;
            EnableNetworking = !current.ContainsKey("skip-networking");
        }

        public string BaseDir { get; set; }

        public string DataDir { get; set; }

        public string TemplateFile { get; private set; }

        public string ConfigurationFile { get; private set; }

        public bool FoundExistingDataDir { get; set; }

        public bool EnableNetworking { get; set; }

        public string Port { get; set; }

        public IniServerType ServerType { get; set; }

        public double MyisamUsage { get; set; }

        public double InnoDBBPSUsage { get; set; }

        public bool SkipInnodb { get; set; }

        public string DefaultStorageEngine { get; set; }

        public string DefaultCharacterSet { get; set; }

        public int NumberConnections { get; set; }

        public int UseQueryCache { get; set; }

        public bool EnableWindowsAuth { get; set; }

        public string LogError { get; set; }

        public string GeneralLog { get; set; }

        public string GeneralLogFile { get; set; }

        public string SlowQueryLog { get; set; }

        public string SlowQueryLogFile { get; set; }

        public string LongQueryTime { get; set; }

        public string LogOutput { get; set; }

        public string LogBin { get; set; }

        public bool IsValid
        {
            get { return File.Exists(TemplateFile) && File.ReadAllText(TemplateFile).Contains("[mysqld]"); }
        }

        public void ProcessTemplate()
        {
            string dataDir = DataDir.Replace('\\', '/');
            Dictionary<string, string> values = new Dictionary<string, string>
            {
                { "port", EnableNetworking ? Port : "" },
                { "basedir", Quote(BaseDir) },
                { "datadir", Quote(dataDir) },
                // A Unix server also needs its own socket file; it is kept in the data directory.
                { "socket", Quote(Path.Combine(dataDir, "mysql.sock")) },
                { "default-storage-engine", DefaultStorageEngine },
                { "character-set-server", DefaultCharacterSet },
                { "max_connections", NumberConnections.ToString() },
                { "query_cache_size", UseQueryCache.ToString() },
                { "log-error", LogError },
                { "general_log", GeneralLog },
                { "general_log_file", GeneralLogFile },
                { "slow_query_log", SlowQueryLog },
                { "slow_query_log_file", SlowQueryLogFile },
                { "long_query_time", LongQueryTime },
                { "log_output", LogOutput },
                { "log-bin", LogBin },
            };
            Dictionary<string, bool> flags = new Dictionary<string, bool>
            {
                { "skip-networking", !EnableNetworking },
                { "skip-innodb", SkipInnodb },
            };

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(String.Format(CultureInfo.InvariantCulture,
                "# Written for a {0} machine: MyISAM share {1}, InnoDB buffer pool share {2}, Windows authentication {3}.",
                ServerType, MyisamUsage, InnoDBBPSUsage, EnableWindowsAuth ? "on" : "off"));
            foreach (string line in File.ReadAllLines(TemplateFile))
            {
                string key = line.TrimStart('#', ' ').Split('=')[0].Trim();
                string value;
                bool on;
                if (values.TryGetValue(key, out value))
                {
                    sb.AppendLine(String.IsNullOrEmpty(value) ? "# " + key + "=" : key + "=" + value);
                }
                else if (flags.TryGetValue(key, out on))
                {
                    sb.AppendLine(on ? key : "# " + key);
                }
                else
                {
                    sb.AppendLine(line);
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigurationFile));
            File.WriteAllText(ConfigurationFile, sb.ToString());
        }

        private static string Quote(string path)
        {
            return String.Format("\"{0}\"", path.Replace('\\', '/'));
        }

        /// <summary>The active (not commented) keys of the [mysqld] section.</summary>
        internal static Dictionary<string, string> Read(string file)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            if (!File.Exists(file))
            {
                return keys;
            }
            string section = "";
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    section = line;
                }
                else if (section == "[mysqld]" && line.Length > 0 && !line.StartsWith("#"))
                {
                    int eq = line.IndexOf('=');
                    keys[eq < 0 ? line : line.Substring(0, eq).Trim()] = eq < 0 ? "" : line.Substring(eq + 1).Trim().Trim('"');
                }
            }
            return keys;
        }
    }
}
