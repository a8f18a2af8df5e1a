/*
 * Builds an installed server layout in a per-process temp directory from the local MariaDB
 * binaries, then configures it through ServerConfigurationController. Each phase gets a fresh
 * controller from NewController, which feeds it a free port, the key=value options and the user
 * specs. Configure waits on the controller's end event. The upgrade and removal branches change
 * the product's state first, then run the matching PreAction, Configure and PostAction steps. The
 * finally block stops any service that still exists and deletes the whole layout, so nothing
 * outlives the run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using MySql.Data.MySqlClient;
using WexInstaller.Core;
using WexInstaller.Plugins;

namespace WexInstaller.Example
{
    /// <summary>
    /// Does the installer's part for the MySQL server configuration plug-in: lays out an installed
    /// server product from this machine's MariaDB, hands the plug-in its options and users, runs the
    /// configuration and prints each status event. With "upgrade" or "remove" it then runs the
    /// plug-in's actions for that. The configured server is stopped at the end.
    /// Usage: WexInstaller.Example.exe [upgrade|remove] [key=value ...] [role;auth;user;host;password ...]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The process id keeps concurrent runs apart. The trailing "/" lets later string
            // concatenation put files directly inside the directory.
            string root = Path.Combine(Path.GetTempPath(), "wex-example-" + Process.GetCurrentProcess().Id) + "/";
            // The netsh.exe stand-in lies beside this program and keeps its rules in the layout.
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            // Because the rules file lies under root, the finally block deletes it too. The
            // removal branch reads it to look for a rule for the port.
            string rules = root + "firewall.rules";
            Environment.SetEnvironmentVariable("NETSH_RULES", rules);
            // Starting from null lets the finally block tell whether a controller was ever made,
            // for example when CreateProduct throws.
            ServerConfigurationController controller = null;
            try
            {
                ProductElement product = CreateProduct(root);
                // The free port comes first and the raw arguments follow. Words such as "upgrade"
                // contain neither '=' nor ';', so NewController ignores them, and a port=… given
                // by the user is applied after the generated one.
                string[] options = new[] { "port=" + FreePort() }.Concat(args).ToArray();
                controller = NewController(product, options);
                Console.WriteLine("New configuration of service {0}:", controller.ServiceName);
                Configure(controller);
                // Contains matches whole arguments only. If both words are given, "upgrade" wins
                // because of the else-if.
                if (args.Contains("upgrade"))
                {
                    product.IsUpgrade = true;
                    product.CurrentState = ProductState.UpgradeConfigure;
                    // A fresh controller is made for the changed product and given the same
                    // options and users.
                    controller = NewController(product, options);
                    Console.WriteLine("Upgrade: stopping, reconfiguring and restarting {0}:", controller.ServiceName);
                    controller.PreAction();
                    Configure(controller);
                    controller.PostAction();
                }
                else if (args.Contains("remove"))
                {
                    product.CurrentState = ProductState.Uninstall;
                    controller = NewController(product, options);
                    controller.PreAction();
                    // The rule test wants the port followed by a space. For port 3307, "3307 …"
                    // matches but "33070 …" does not. A missing file counts as no rule.
                    Console.WriteLine("Removal: service {0} is {1}; firewall rule for port {2} in the rules file: {3}.", controller.ServiceName,
                        controller.ScManager.GetServiceStatus(controller.ServiceName), controller.Port, File.Exists(rules) && File.ReadLines(rules).Any(l => l.StartsWith(controller.Port + " ")));
                }
                Console.WriteLine("Settings file: {0}", controller.Template.ConfigurationFile);
                // Query is called even when the server is not running, and its text then goes
                // unused because the second format has no placeholder. A connection failure comes
                // back as the exception message.
                Console.WriteLine(controller.IsRunning ? "The server answers on 127.0.0.1:{0}: {1}" : "The server is not running.", controller.Port, Query(controller.Port, "SELECT VERSION()"));
                // Success depends on the mode. Without "remove", the run succeeds if configuration
                // completed or the server runs (false != true gives 0). With "remove", it succeeds
                // only if neither holds (true != false gives 0). A server still running after
                // removal gives 1.
                return args.Contains("remove") != (controller.CurrentState == ConfigState.ConfigurationComplete || controller.IsRunning) ? 0 : 1;
            }
            finally
            {
                // The service is stopped only if it still exists, since removal may already have
                // deleted it. This also runs when configuring threw.
                if (controller != null && controller.ScManager.ServiceExists(controller.ServiceName))
                {
                    controller.ScManager.Stop(controller.ServiceName);
                    Console.WriteLine("Service {0} stopped.", controller.ServiceName);
                }
                // The recursive delete removes the copied binaries, the data directory, the menu
                // links and the rules file.
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Lays out an installed server product under root, as the installer leaves it: its bin holds
        /// this machine's server and upgrade tool under the plug-in's names, a data directory made with
        /// mariadb-install-db, and a start-menu link to the command line client.
        /// </summary>
        public static ProductElement CreateProduct(string root)
        {
            // The version is taken from the "Ver x.y.z" text, so "Ver 1.2.3" gives "1.2.3" and the
            // subpath "MySQL Server 1.2/". With no match, the group is empty and new Version("")
            // throws ArgumentException.
            string version = Regex.Match(Run("/usr/sbin/mariadbd", "--version"), @"Ver (\d+\.\d+\.\d+)").Groups[1].Value;
            Version v = new Version(version);
            ProductElement product = new ProductElement
            {
                Name = "mysql-server",
                Version = version,
                Installed = true,
                IsServerProduct = true,
                CurrentState = ProductState.Installed,
                InstallationPath = root,
                ProductSubPath = String.Format("MySQL Server {0}.{1}/", v.Major, v.Minor),
            };
            // Path.Combine keeps the subpath's trailing "/", so location ends with a separator;
            // the .lnk text below relies on this when it appends my.ini.
            string location = Path.Combine(root, product.ProductSubPath);
            string data = Path.Combine(root, "data/");
            string bin = Path.Combine(location, "bin");
            Directory.CreateDirectory(bin);
            // A copy, not a link, so that the running server's own path is under the product.
            File.Copy("/usr/sbin/mariadbd", Path.Combine(bin, "mysqld.exe"));
            // The Windows tool reaches "localhost" over TCP; the Unix one needs to be told so.
            File.WriteAllText(Path.Combine(bin, "mysql_upgrade.exe"), "#!/bin/sh\nexec /usr/bin/mariadb-upgrade --protocol=tcp \"$@\"\n");
            Run("chmod", "+x \"" + Path.Combine(bin, "mysql_upgrade.exe") + "\"");
            // --no-defaults keeps any option files on the machine from affecting the new data
            // directory, and the normal authentication method gives root a password login instead
            // of socket authentication.
            Run("mariadb-install-db", "--no-defaults --datadir=\"" + data + "\" --auth-root-authentication-method=normal");

            string menu = Path.Combine(root, "startmenu");
            string links = Path.Combine(menu, "Programs", "MySQL", product.ProductSubPath);
            Directory.CreateDirectory(links);
            // The link is written as plain text holding the client's arguments, named after the
            // major and minor version.
            File.WriteAllText(Path.Combine(links, String.Format("MySQL {0}.{1} Command Line Client.lnk", v.Major, v.Minor)),
                String.Format("--defaults-file=\"{0}my.ini\" -uroot -p", location));
            // Sets the static CommonStartMenu to the menu directory, so code that reads it finds
            // the link created above.
            Shell32.ShellClass.CommonStartMenu = menu;

            // These registry values point at the layout just created: the product directory, the
            // data directory and the parsed version.
            product.RegistryValues["Location"] = location;
            product.RegistryValues["DataLocation"] = data;
            product.RegistryValues["Version"] = version;
            return product;
        }

        /// <summary>A controller for the product, initialized and given the key=value options and role;auth;user;host;password users.</summary>
        public static ServerConfigurationController NewController(ProductElement product, string[] args)
        {
            // Owner must be set before Initialize. Initialize(false) runs before any option or
            // user is applied.
            ServerConfigurationController controller = new ServerConfigurationController { Owner = product };
            controller.Initialize(false);
            // An argument containing both '=' and ';' is treated only as a user, so a password
            // with '=' in it still works. Arguments with neither character are skipped.
            foreach (string a in args.Where(a => a.Contains('=') && !a.Contains(';')))
            {
                // The split has a limit of two, so "a=b=c" sets a to "b=c". A rejected option is
                // printed and the run continues.
                if (!controller.SetConfigurationValue(a.Split(new[] { '=' }, 2)))
                {
                    Console.WriteLine("Option not accepted: {0}", a);
                }
            }
            foreach (string a in args.Where(a => a.Contains(';')))
            {
                // Users are split at every ';', so "role;auth;user;host;pw" yields five fields. A
                // rejected user is only reported.
                if (!controller.AddUser(a.Split(';')))
                {
                    Console.WriteLine("User not accepted: {0}", a);
                }
            }
            return controller;
        }

        /// <summary>Runs the configuration, printing each status event, and waits for it to end.</summary>
        public static void Configure(ServerConfigurationController controller)
        {
            using (ManualResetEvent ended = new ManualResetEvent(false))
            {
                // The format right-aligns the percent in three places, so 5 prints as "  5%", and
                // pads the event type to seven characters.
                EventHandler<ConfigurationStatusEventArgs> print = (s, e) => Console.WriteLine("{0,3}% {1,-7} {2}", e.Percent, e.EventType, e.Message);
                EventHandler done = (s, e) => ended.Set();
                // Both handlers are attached before Configure starts, so no early event is missed.
                // Keeping them in locals lets the same delegates be removed afterwards.
                controller.ConfigurationStatusChanged += print;
                controller.ConfigurationEnded += done;
                controller.Configure();
                // A ManualResetEvent stays set, so an end event raised before WaitOne still
                // releases it. There is no timeout.
                ended.WaitOne();
                // Detaching the handlers stops a reused controller from printing twice or setting
                // an event that has already been disposed.
                controller.ConfigurationStatusChanged -= print;
                controller.ConfigurationEnded -= done;
            }
        }

        public static string Query(int port, string sql, string user = "root", string password = "")
        {
            try
            {
                MySqlConnectionStringBuilder cs = new MySqlConnectionStringBuilder { Server = "127.0.0.1", Port = (uint)port, UserID = user, Password = password };
                using (MySqlConnection c = new MySqlConnection(cs.ConnectionString))
                {
                    c.Open();
                    using (MySqlCommand cmd = new MySqlCommand(sql, c))
                    using (MySqlDataReader r = cmd.ExecuteReader())
                    {
                        string rows = "";
                        while (r.Read())
                        {
                            rows += r.GetString(0) + "\n";
                        }
                        return rows.Trim();
                    }
                }
            }
            catch (MySqlException e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Binding port 0 makes the system pick a free loopback port. The port is read and the
        /// listener stopped before it is returned.
        /// </summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Runs a program directly, without a shell, and returns its standard output. A nonzero
        /// exit code becomes an InvalidOperationException that names the file and the code.
        /// </summary>
        private static string Run(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                // Standard error is drained asynchronously and discarded. Otherwise a child that
                // writes a lot to stderr could block while stdout is read to the end.
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    throw new InvalidOperationException(file + " failed with code " + p.ExitCode);
                }
                return output;
            }
        }
    }
}
