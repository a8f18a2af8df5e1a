/*
 * Drives the installer's server configuration controller through a full run on this machine. That
 * run covers parsing console options and users, reading an installed product, writing the
 * configuration file, creating and starting a service, granting users, opening the firewall and
 * making a start-menu link. Each test builds its controllers through the example host's Program,
 * which applies the given arguments, and runs them with Program.Configure. Status events and
 * service names are gathered on the test instance so Dispose can stop the services and remove the
 * temp folder and template files. Upgrade, removal and the wizard pages use the same controller,
 * and the product's state decides what the pre- and post-actions do.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using WexInstaller.Core;
using WexInstaller.Example;
using WexInstaller.Plugins;
using WexInstaller.Plugins.Properties;
using Xunit;

// The start-menu folder, PATH and the service list are machine-wide, as on Windows.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WexInstaller.Plugins.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so every test gets its
    /// own temp root and its own lists.
    /// </summary>
    public class ServerConfigurationControllerTests : IDisposable
    {
        /// <summary>
        /// This is a unique folder under the temp path. It ends in "/" because every path below is
        /// built by appending to it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "wex-test-" + Guid.NewGuid().ToString("N").Substring(0, 8)) + "/";
        private readonly List<ConfigurationStatusEventArgs> events = new List<ConfigurationStatusEventArgs>();
        private readonly List<string> services = new List<string>();
        /// <summary>
        /// Template files go to the shared template location outside root, so they are deleted one
        /// by one.
        /// </summary>
        private readonly List<string> templates = new List<string>();
        private readonly MySQLServiceControlManager scm = new MySQLServiceControlManager();

        public ServerConfigurationControllerTests()
        {
            // The example host puts the netsh.exe stand-in on PATH the same way.
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + ":" + Environment.GetEnvironmentVariable("PATH"));
            // The firewall rule file lies under root, so each test starts without rules and
            // Dispose removes the file.
            Environment.SetEnvironmentVariable("NETSH_RULES", root + "firewall.rules");
        }

        public void Dispose()
        {
            // Only services that exist are stopped, since a name is recorded even for a controller
            // that never created its service.
            services.Where(scm.ServiceExists).ToList().ForEach(scm.Stop);
            templates.ForEach(File.Delete);
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Creates a controller through Program with the given arguments, collects its status
        /// events and records its service name for Dispose.
        /// </summary>
        private ServerConfigurationController Controller(ProductElement product, params string[] args)
        {
            ServerConfigurationController c = Program.NewController(product, args);
            c.ConfigurationStatusChanged += (s, e) => events.Add(e);
            services.Add(c.ServiceName);
            return c;
        }

        /// <summary>An installed product with folders only: no server, no data.</summary>
        private ProductElement EmptyProduct(string version)
        {
            // Location and DataLocation point into root, but only the data folder is created, so
            // configuring this product finds no server to start.
            ProductElement p = new ProductElement { Version = version, Installed = true, InstallationPath = root, ProductSubPath = "server/" };
            Directory.CreateDirectory(root + "data");
            p.RegistryValues["Location"] = root + "server/";
            p.RegistryValues["DataLocation"] = root + "data/";
            p.RegistryValues["Version"] = version;
            return p;
        }

        private void Template(string suffix, string text)
        {
            // The suffix fills in the template base name; for example, "-9.8" names the template
            // picked for a 9.8.x product.
            templates.Add(string.Format(InstallerConfiguration.TemplateBaseName, suffix));
            File.WriteAllText(templates.Last(), text);
        }

        private static string Label(Control page)
        {
            // Finds the page's number label anywhere among its child controls.
            return page.Controls.Find("pageNumberLabel", true)[0].Text;
        }

        // Console options and users as the installer's command line hands them over.
        [Fact]
        public void ConsoleOptionsSetValuesAndAddUsers()
        {
            ServerConfigurationController c = new ServerConfigurationController();
            // The option help lists autostart. The settings below arrive as name/value arrays, as
            // they would from the command line.
            Assert.Contains("autostart      -", c.ConfigurationOption);
            Assert.True(c.SetConfigurationValue(new[] { "servertype", "Dedicated" }));
            Assert.True(c.SetConfigurationValue(new[] { "autostart", "false" }));
            Assert.True(c.SetConfigurationValue(new[] { "port", "3310" }));
            // A user line splits on ';' into role, auth type, name, host and password.
            Assert.True(c.AddUser("dbreader;password;ann;localhost;Secret1!".Split(';')));
            Assert.Equal(ServerInstallationType.Dedicated, c.ServerInstallType);
            Assert.False(c.StartAtStartup);
            Assert.Equal(3310, c.Port);
            // The role given as "dbreader" is stored under the ID "DBReader", so the role is found
            // regardless of case.
            Assert.Equal("DBReader", c.NewServerUsers[0].UserRole.ID);
            Assert.Equal("Secret1!", c.NewServerUsers[0].Password);
        }

        [Fact]
        public void SetConfigurationValueRejectsWhatItsChecksRefuse()
        {
            ServerConfigurationController c = new ServerConfigurationController();
            // Each of these is refused: an unknown server type, a 3-letter password, a password
            // with a non-ASCII letter, a non-boolean autostart, a non-numeric slow time, the name
            // "--" and an unknown key. A 4-letter root password and sauser without a value pass.
            Assert.False(c.SetConfigurationValue(new[] { "servertype", "laptop" }));
            Assert.False(c.SetConfigurationValue(new[] { "existingpasswd", "abc" }));
            Assert.False(c.SetConfigurationValue(new[] { "existingpasswd", "pässword" }));
            Assert.True(c.SetConfigurationValue(new[] { "existingrootpasswd", "abcd" }));
            Assert.False(c.SetConfigurationValue(new[] { "autostartservice", "yes" }));
            Assert.False(c.SetConfigurationValue(new[] { "slowtime", "soon" }));
            Assert.False(c.SetConfigurationValue(new[] { "servicename", "--" }));
            Assert.False(c.SetConfigurationValue(new[] { "colour", "blue" }));
            Assert.True(c.SetConfigurationValue(new[] { "sauser" }));
            // Refused values change nothing: the slow time stays 10 and autostart stays on.
            Assert.Equal("abcd", c.ExistingRootPassword);
            Assert.Equal(10, c.SlowQueryTime);
            Assert.True(c.StartAtStartup);
        }

        [Fact]
        public void AddUserKeepsUnknownRolesAndRefusesBadAuthTypes()
        {
            ServerConfigurationController c = new ServerConfigurationController();
            // An unknown role name is kept as a user with a null role. Windows auth takes the last
            // field as its security token.
            Assert.True(c.AddUser("NoSuchRole;Password;ann;%;pw".Split(';')));
            Assert.True(c.AddUser("DBAdmin;Windows;bob;localhost;S-1-5-32-544".Split(';')));
            // An unknown auth type and a line with only four fields are refused, which leaves two
            // users.
            Assert.False(c.AddUser("DBAdmin;Kerberos;eve;localhost;pw".Split(';')));
            Assert.False(c.AddUser("DBAdmin;Password;eve;localhost".Split(';')));
            Assert.Null(c.NewServerUsers[0].UserRole);
            Assert.Equal("S-1-5-32-544", c.NewServerUsers[1].WindowsSecurityTokenList);
            Assert.Equal(2, c.NewServerUsers.Count);
        }

        // Initialize from the installed product.
        [Fact]
        public void InitializeReadsTheInstalledProduct()
        {
            // The product from Program has a server under root, so the controller reads its
            // settings.
            ProductElement product = Program.CreateProduct(root);
            ServerConfigurationController c = Controller(product);
            // The service name is MySQL plus the major and minor version, as 5.5 gives MySQL55
            // below.
            Assert.Equal("MySQL" + new Version(product.Version).Major + new Version(product.Version).Minor, c.ServiceName);
            Assert.Equal(root + "data/", c.DataDir);
            // With no version template written, the base name with an empty suffix is used.
            Assert.Equal(string.Format(InstallerConfiguration.TemplateBaseName, ""), c.Template.TemplateFile);
            Assert.Equal(3306, c.Port);
            Assert.True(c.EnableTCPIP);
            Assert.True(c.Template.FoundExistingDataDir);
            Assert.False(c.IsRunning);
            // Setting DataDir on the controller passes straight through to its template.
            c.DataDir = root + "other/";
            Assert.Equal(root + "other/", c.Template.DataDir);
        }

        [Fact]
        public void InitializePrefersTheVersionTemplateAndHandlesProductsNotInstalled()
        {
            // A template for 9.8 takes over for product 9.8.1: its port 3399 is read, and
            // skip-networking turns TCP/IP off.
            Template("-9.8", "[mysqld]\nport=3399\nskip-networking\n");
            ServerConfigurationController c = Controller(EmptyProduct("9.8.1"));
            Assert.Equal(3399, c.Port);
            Assert.False(c.EnableTCPIP);

            // A product that is not installed gets no template, the default service name and a
            // default data folder named for its version.
            c = Controller(new ProductElement { Version = "5.5" });
            Assert.Equal("MySQL55", c.ServiceName);
            Assert.Null(c.Template);
            Assert.Contains("MySQL Server 5.5", c.DataDir);
        }

        // A new configuration, run as the installer runs it.
        [Fact]
        public void NewConfigurationStartsAConfiguredServer()
        {
            // The port comes from Program.FreePort and is passed as an option, together with the
            // service name, firewall, slow log and a reader user.
            int port = Program.FreePort();
            ProductElement product = Program.CreateProduct(root);
            ServerConfigurationController c = Controller(product, "port=" + port, "servicename=WexNew", "openfirewall=true",
                "slowlog=true", "slowtime=3", "DBReader;Password;reader;localhost;Secret1!");
            // The option's service name is recorded too, so Dispose stops this service.
            services.Add("WexNew");
            Program.Configure(c);

            // The written ini carries the port, the slow log at 3 seconds with file output, and
            // InnoDB as the default engine.
            string ini = File.ReadAllText(c.Template.ConfigurationFile);
            Assert.Contains("\nport=" + port, ini);
            Assert.Contains("\nslow_query_log=1", ini);
            Assert.Contains("\nlong_query_time=3", ini);
            Assert.Contains("\nlog_output=FILE", ini);
            Assert.Contains("\ndefault-storage-engine=INNODB", ini);
            Assert.Equal(ServiceControllerStatus.Running, scm.GetServiceStatus("WexNew"));
            Assert.True(c.IsRunning);
            // The reader logs in to the new server and holds SELECT and SHOW VIEW.
            Assert.Contains("GRANT SELECT, SHOW VIEW ON *.* TO `reader`@`localhost`", Program.Query(port, "SHOW GRANTS", "reader", "Secret1!"));
            // The firewall rule line starts with the port.
            Assert.StartsWith(port + " ", File.ReadAllText(root + "firewall.rules"));
            // Exactly one shortcut is made, and it starts the server with the written defaults
            // file.
            string link = Directory.GetFiles(root + "startmenu", "*.lnk", SearchOption.AllDirectories).Single();
            Assert.Contains("--defaults-file=\"" + c.Template.ConfigurationFile + "\"", File.ReadAllText(link));
            // MariaDB 10.11 refuses the root password UPDATE (mysql.user is a view); the rest goes on.
            Assert.Contains(events, e => e.EventType == ConfigurationEventType.Error && e.Message.StartsWith("The root password could not be set"));
            // After that error the state stays ConfigurationError, yet the user step still ran and
            // reported last.
            Assert.Equal(ConfigState.ConfigurationError, c.CurrentState);
            Assert.Equal(Resources.ServerConfigEventAddNewUsersSuccess, events.Last().Message);
            // Percents never go down; this run ends at 94, while the upgrade below reaches 100.
            Assert.Equal(events.Select(e => e.Percent).OrderBy(p => p), events.Select(e => e.Percent));
            Assert.Equal(94, events.Last().Percent);

            // Run again with a root password holding ';': both logins pass it to the server whole.
            Program.Query(port, "ALTER USER root@localhost IDENTIFIED BY 'Root;pw1'");
            c = Controller(product, "port=" + port, "servicename=WexNew", "DBAdmin;Password;admin;localhost;Secret1!");
            // Both the existing and the new root password hold ';', and the second run still logs
            // in as root to add an admin.
            c.ExistingRootPassword = c.RootPassword = "Root;pw1";
            events.Clear();
            Program.Configure(c);
            // The text after the colon is the server's own error message.
            Assert.Contains(events, e => e.Message.StartsWith("The root password could not be set: View"));
            Assert.Contains("GRANT ALL PRIVILEGES ON *.* TO `admin`@`localhost`", Program.Query(port, "SHOW GRANTS", "admin", "Secret1!"));
        }

        [Fact]
        public void TemplateFailuresStopTheConfigurationAndServiceFailuresSkipTheLaterSteps()
        {
            // A template with only a [client] section fails processing, and configuration stops
            // before any service exists.
            Template("-9.7", "[client]\n");
            ServerConfigurationController c = Controller(EmptyProduct("9.7"), "servicename=WexBadTemplate");
            Program.Configure(c);
            Assert.Equal(Resources.ServerConfigEventProcessTemplateError, events.Last().Message);
            Assert.False(scm.ServiceExists("WexBadTemplate"));

            events.Clear();
            // The empty product has no server, so the service is created but cannot start; the
            // options still shape the ini before that.
            c = Controller(EmptyProduct("9.6"), "servicename=WexNoServer", "enabletcpip=false", "generallog=true", "binlog=true", "openfirewall=true");
            Program.Configure(c);
            string ini = File.ReadAllText(c.Template.ConfigurationFile);
            // With TCP/IP off, the ini has skip-networking and a commented-out port line. General
            // and binary logs are on, and the binary log is named after the machine.
            Assert.Contains("\nskip-networking", ini);
            Assert.Contains("\n# port=", ini);
            Assert.Contains("\ngeneral_log=1", ini);
            Assert.Contains("\nlog_output=FILE", ini);
            Assert.Contains("\nlog-bin=\"" + Environment.MachineName + "-bin\"", ini);
            // The service error is the last event, so the later steps do not run and the service
            // stays stopped.
            Assert.Equal(Resources.ServerConfigEventConfigureServiceError, events.Last().Message);
            Assert.Equal(ServiceControllerStatus.Stopped, scm.GetServiceStatus("WexNoServer"));
        }

        // Upgrade reconfiguration and the actions around an upgrade and a removal.
        [Fact]
        public void UpgradeReconfiguresTheExistingServiceAndRemovalStopsIt()
        {
            int port = Program.FreePort();
            ProductElement product = Program.CreateProduct(root);
            string location = product.RegistryValues["Location"];
            // Writes an earlier configuration under root/old with the free port, networking on, 20
            // connections and its own error log.
            IniTemplate old = new IniTemplate(location, root + "data/", string.Format(InstallerConfiguration.TemplateBaseName, ""), root + "old")
            {
                Port = port.ToString(), EnableNetworking = true, NumberConnections = 20, LogError = "\"old.err\""
            };
            old.ProcessTemplate();
            services.Add("WexUp");
            // Registers and starts WexUp on that old file, then sets a root password that the
            // upgrade must be given.
            scm.Add("WexUp", "WexUp", string.Format("\"{0}bin\\mysqld\" --defaults-file=\"{1}\" WexUp", location, old.ConfigurationFile), "", "", true);
            scm.Start("WexUp");
            Program.Query(port, "ALTER USER root@localhost IDENTIFIED BY 'pw1'");

            // Marking the product as an upgrade in UpgradeConfigure makes the controller find
            // WexUp and reconfigure it.
            product.IsUpgrade = true;
            product.CurrentState = ProductState.UpgradeConfigure;
            ServerConfigurationController c = Controller(product, "passwd=pw1");
            Assert.Equal("WexUp", c.ServiceName);
            Assert.True(c.Reconfigure);
            Assert.Equal(old.ConfigurationFile, c.ExistingConfigFile);
            // The old file is copied to data/my.ini unchanged, and its port is read back.
            Assert.Equal(File.ReadAllText(old.ConfigurationFile), File.ReadAllText(root + "data/my.ini"));
            Assert.Equal(port, c.Port);

            // Before the upgrade the service is stopped; Configure starts it again and reports
            // upgrade success at 100 percent.
            c.PreAction();
            Assert.Equal(ServiceControllerStatus.Stopped, scm.GetServiceStatus("WexUp"));
            Program.Configure(c);
            Assert.Equal(ServiceControllerStatus.Running, scm.GetServiceStatus("WexUp"));
            Assert.Equal(Resources.ServerConfigEventMySQLUpgradeSuccess, events.Last().Message);
            Assert.Equal(100, events.Last().Percent);

            scm.Stop("WexUp");
            // After the upgrade, PostAction starts the stopped service.
            c.PostAction();
            Assert.Equal(ServiceControllerStatus.Running, scm.GetServiceStatus("WexUp"));

            // A rule line for WexUp is written first; on Uninstall, PreAction stops the service
            // and empties the rule file.
            File.WriteAllText(root + "firewall.rules", port + " \"WexUp\"\n");
            product.CurrentState = ProductState.Uninstall;
            c.PreAction();
            Assert.Equal(ServiceControllerStatus.Stopped, scm.GetServiceStatus("WexUp"));
            Assert.Equal("", File.ReadAllText(root + "firewall.rules"));
        }

        // Wizard pages, their labels, the optional Logs page and abort.
        [Fact]
        public void PagesLabelsTheOptionalLogsPageAndAbort()
        {
            // Configure runs before any form exists: a control's thread takes the worker's completion.
            ServerConfigurationController c = Controller(new ProductElement { Installed = true, IsUpgrade = true });
            // An abort requested before Configure leaves the state at AbortRequested with no
            // events, and an upgrade shows only the reconfigure options page.
            c.UserRequestedAbort();
            Program.Configure(c);
            Assert.Equal(ConfigState.AbortRequested, c.CurrentState);
            Assert.Empty(events);
            Assert.IsType<ServerReconfigOptionsPanel>(c.Pages.Single());

            // A new product gets three pages, numbered 1 / 3 to 3 / 3 once the form shows them.
            c = Controller(new ProductElement { Version = "10.11" });
            ProductConfigurationUIChangeArgs request = null;
            c.UIChangeRequested += (s, e) => request = e;
            using (Form form = new Form())
            {
                form.Controls.AddRange(c.Pages);
                form.Show();
                Assert.Equal(new[] { typeof(ServerConfigLocalMachinePanel), typeof(ServerConfigUserPanel), typeof(ServerConfigServicePanel) }, c.Pages.Select(p => p.GetType()));
                Assert.Equal(new[] { "1 / 3", "2 / 3", "3 / 3" }, c.Pages.Select(Label));

                ((CheckBox)c.Pages[0].Controls.Find("advancedCheckBox", true)[0]).Checked = true;
                // Checking the advanced box turned on the slow query log and asked the host to
                // show an extra page.
                Assert.True(c.EnableSlowQueryLog);
                Assert.True(request.Show);
                // The host adds the requested page hidden and shows it when the user gets to it.
                Assert.IsType<ServerConfigAdvanceOptionsPanel>(request.Page).Hide();
                form.Controls.Add(request.Page);
                request.Page.Show();
                // The added page is numbered 4 / 4.
                Assert.Equal("4 / 4", Label(request.Page));
                // Hiding page 3 and showing it again relabels it with the new total.
                c.Pages[2].Hide();
                c.Pages[2].Show();
                Assert.Equal("3 / 4", Label(c.Pages[2]));
            }
        }
    }
}
