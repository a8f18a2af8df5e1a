/*
 * Configures a MySQL server on Windows for the installer, taking settings from wizard pages or
 * from command-line name/value pairs and applying them on a background worker. Initialize reads
 * the owning product's registry values to set the version, service name and data directory, and it
 * builds the ini Template; BackgroundConfigure calls it first when Template is still null. A new
 * configuration fills and writes the template, creates or updates and starts the Windows service,
 * may open a firewall port, sets the root password, repoints the command line client shortcut and
 * creates the requested users. A reconfiguration after an upgrade only makes sure the service runs
 * and may launch mysql_upgrade. Progress reports share one step counter, which CurrentPercent
 * advances against the step total of whichever path is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using WexInstaller.Core;
using WexInstaller.Plugins.Properties;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// Binds this controller to the product keyed "mysql-server"; Port, RootPassword, EnableTCPIP,
    /// CurrentState, Owner, ReportStatus and ReportError used below are inherited from
    /// ServerProductConfigurationController.
    /// </summary>
    [ProductConfigurationAttribute("mysql-server", 1)]
    public class ServerConfigurationController : ServerProductConfigurationController
    {
        #region Private Members
        /// <summary>
        /// Built once by GetPages and then cached, so its length follows the Reconfigure value at
        /// the first read of Pages.
        /// </summary>
        private UserControl[] pages;
        /// <summary>
        /// ProcessTemplate, ProcessService and ProcessSecuritySettings each store their latest
        /// outcome here and return it.
        /// </summary>
        private bool processedTemplate;
        private bool processedService;
        private bool processedSecuritySettings;
        /// <summary>
        /// Backing field for DataDir, filled from the registry value DataLocation or by
        /// SetDefaultDataDir.
        /// </summary>
        private string dataDirectory;
        /// <summary>
        /// Whether a data directory already existed before configuration; when Initialize runs with
        /// afterInstallation true it keeps the value found by the earlier pass instead of rereading
        /// the registry.
        /// </summary>
        private bool foundDataDir;

        /// <summary>
        /// The step total is set per path (16 or 2), and _currentStep is reset to 0 by
        /// BackgroundConfigure and advanced by CurrentPercent(0).
        /// </summary>
        private int _totalSteps;
        private int _currentStep;
        #endregion

        #region Public Properties
        /// <summary>
        /// Created by Initialize only when both the install location and the data directory are
        /// known, otherwise null; every Process step of a new configuration dereferences it.
        /// </summary>
        public IniTemplate Template { get; set; }

        /// <summary>
        /// Initialize creates one only when none has been assigned, so a caller may supply its own
        /// before that.
        /// </summary>
        public MySQLServiceControlManager ScManager { get; set; }

        /// <summary>
        /// Deserialized by the constructor through LoadRoles and left null when that fails.
        /// </summary>
        public RoleDefinitions RolesDefined { get; private set; }

        /// <summary>
        /// Taken from the registry Version of an installed product, or from Owner.Version
        /// otherwise; it drives the default service name, data directory and template file name.
        /// </summary>
        public Version ServerVersion { get; private set; }

        public ServerInstallationType ServerInstallType { get; set; }

        /// <summary>
        /// Set by Initialize to Owner.IsUpgrade &amp;&amp; Owner.Installed; it picks both the page
        /// set and the configuration path.
        /// </summary>
        public bool Reconfigure { get; set; }

        public string ServiceName { get; set; }

        public bool StartAtStartup { get; set; }

        /// <summary>
        /// When set, it is used to log in as root and it also stops ProcessSecuritySettings from
        /// deleting anonymous accounts.
        /// </summary>
        public string ExistingRootPassword { get; set; }

        /// <summary>
        /// Full path parsed out of the existing service's --defaults-file argument during
        /// Initialize.
        /// </summary>
        public string ExistingConfigFile { get; set; }

        /// <summary>
        /// Kept by SetOptionalPages; the order of entries decides the numbers shown after the fixed
        /// pages.
        /// </summary>
        public List<OptionalPage> OptionalPages { get; set; }

        public int TotalVisiblePages { get; set; }

        #region Networking
        /// <summary>
        /// Acted on only when the template also has networking enabled.
        /// </summary>
        public bool OpenFirewall { get; set; }

        #endregion

        #region Service Account
        /// <summary>
        /// When both the username and the password are empty, ProcessService substitutes the
        /// Network Service account.
        /// </summary>
        public string ServiceAccountUsername { get; set; }

        public string ServiceAccountPassword { get; set; }

        #endregion

        #region Server Users
        /// <summary>
        /// Filled by AddUser; a single Windows-authenticated entry is enough to switch on Windows
        /// authentication in the template.
        /// </summary>
        public List<ServerUser> NewServerUsers { get; set; }

        #endregion

        #region Logging
        public bool EnableGeneralLog { get; set; }

        public bool EnableSlowQueryLog { get; set; }

        public bool EnableBinLog { get; set; }

        /// <summary>
        /// The names are stored without quotes; ProcessTemplate quotes them and turns backslashes
        /// into forward slashes.
        /// </summary>
        public string ErrorLogFileName { get; set; }

        public string GeneralQueryLogFileName { get; set; }

        public string SlowQueryLogFileName { get; set; }

        public string BinLogFileNameBase { get; set; }

        /// <summary>
        /// Seconds, written as text to the template's LongQueryTime.
        /// </summary>
        public int SlowQueryTime { get; set; }
        #endregion
        #endregion

        #region ProductConfigurationController Methods/Props
        /// <summary>
        /// Sets the defaults that SetConfigurationValue, AddUser or the wizard pages may later
        /// override before configuration runs.
        /// </summary>
        public ServerConfigurationController() :
            base()
        {

            CurrentState = ConfigState.Reset;

            Logger.LogInformation("Product configuration controller created.");

            foundDataDir = false;
            processedTemplate = false;
            processedService = false;
            processedSecuritySettings = false;

            _currentStep = 0;

            // 3306 is the usual MySQL port; Initialize replaces it with the template's port when
            // that parses as an integer.
            Port = 3306;
            StartAtStartup = true;

            // A failed role load is only logged, and construction goes on with RolesDefined set to
            // null.
            if (!LoadRoles())
            {
                RolesDefined = null;
                Logger.LogError("Cannot load role definitions.  Unable to configure.");
            }

            ServiceAccountUsername = String.Empty;
            ServiceAccountPassword = String.Empty;

            NewServerUsers = new List<ServerUser>();

            // For a machine named DBHOST these defaults become DBHOST.err, DBHOST.log,
            // DBHOST-slow.log and the binary log base DBHOST-bin.
            ErrorLogFileName = String.Format("{0}.err", System.Environment.MachineName);
            GeneralQueryLogFileName = String.Format("{0}.log", System.Environment.MachineName);
            SlowQueryLogFileName = String.Format("{0}-slow.log", System.Environment.MachineName);
            BinLogFileNameBase = String.Format("{0}-bin", System.Environment.MachineName);

            SlowQueryTime = 10;
            EnableBinLog = false;
            EnableGeneralLog = false;
            EnableSlowQueryLog = false;

            RemoveDataDirectory = false;

            OptionalPages = new List<OptionalPage>();
        }

        #region Props
        /// <summary>
        /// One reconfiguration options panel, or three panels for a new installation, matching what
        /// GetPages builds.
        /// </summary>
        public override int NumPages
        {
            get
            {
                return Reconfigure ? 1 : 3;

            }
        }

        public override System.Windows.Forms.UserControl[] Pages
        {
            get
            {

                // Builds the panels on the first read; later reads return the cached array.
                GetPages();
                return pages;
            }
        }
        #endregion

        /// <summary>
        /// Runs as a DoWork handler on the worker thread; Initialize(true) rereads the registry
        /// written by the installation when no template exists yet.
        /// </summary>
        protected override void BackgroundConfigure(object sender, DoWorkEventArgs e)
        {
            if (Template == null)
            {
                Initialize(true);
            }

            Logger.LogInformation("Beginning product configuration.");

            // Resetting the counter lets the percentages start over on each run.
            _currentStep = 0;
            if (Reconfigure)
            {
                DoReconfiguration();

            }
            else
            {
                DoNewConfiguration();
            }
        }

        private void DoNewConfiguration()
        {
            // 16 is the number of CurrentPercent(0) calls when every step runs and one shortcut is
            // updated: template 4, service 4, firewall 2, security 2, shortcut 2, users 2.
            _totalSteps = 16;

            // The && stops the service step when the template fails, and every later step is
            // skipped when either of the two fails.
            if (ProcessTemplate() && ProcessService())
            {
                if (Template.EnableNetworking && OpenFirewall)
                {
                    CreateFirewallRule();
                }
                // Its result is not checked, so the shortcut and user steps run even after a
                // failed password change.
                ProcessSecuritySettings();

                ProcessStartMenuLink();
                ProccessNewUsers();
            }
        }

        private void DoReconfiguration()
        {
            // Two counts cover the info report and the success or warning report of
            // ProcessMySQLUpgradeTool.
            _totalSteps = 2;
            // An abort requested through UserRequestedAbort is honoured here, before the service
            // is touched.
            if (CurrentState == ConfigState.AbortRequested)
            {
                return;
            }
            // mysql_upgrade connects over TCP to the running server, so a stopped service is
            // started first.
            if (ScManager.GetServiceStatus(ServiceName) != ServiceControllerStatus.Running)
            {
                ScManager.Start(ServiceName);
            }
            // The upgrade tool is launched only when a root password was given.
            if (!String.IsNullOrEmpty(RootPassword))
            {
                ProcessMySQLUpgradeTool();
            }
        }

        public override void Initialize(bool afterInstallation)
        {
            Logger.LogInformation("Product configuration controller initialization started.");

            if (ScManager == null)
            {
                ScManager = new MySQLServiceControlManager();
            }

            string installLocation = string.Empty;
            if (Owner != null)
            {
                if (Owner.Installed)
                {
                    Logger.LogInformation(string.Format("Product configuration controller found {0} installed.", Owner.Name));

                    installLocation = Owner.GetInstalledProductRegistryKey("Location");
                    dataDirectory = Owner.GetInstalledProductRegistryKey("DataLocation");

                    // After installation the flag found during the earlier pass is kept rather
                    // than reread from the registry.
                    if (!afterInstallation)
                    {
                        foundDataDir = Owner.GetInstalledProductRegistryKey("FoundExistingDataDir") == "1";
                    }

                    string version = Owner.GetInstalledProductRegistryKey("Version");
                    if (!string.IsNullOrEmpty(version))
                    {
                        ServerVersion = new Version(version);
                    }

                    if (!string.IsNullOrEmpty(installLocation))
                    {
                        // The service is looked up by its install location first.
                        ServiceName = ScManager.FindServiceName(installLocation);

                    }
                    // Fallback name built from the version, for example 5.6.10 gives MySQL56.
                    if (string.IsNullOrEmpty(ServiceName) &&
                        ServerVersion != null)
                    {
                        ServiceName = string.Format("MySQL{0}{1}", ServerVersion.Major, ServerVersion.Minor);
                    }

                }
                else
                {
                    // For a product that is not yet installed, installLocation stays empty, so no
                    // Template is built further down.
                    ServerVersion = new Version(Owner.Version);
                    if (string.IsNullOrEmpty(dataDirectory))
                    {
                        // A data directory chosen before Initialize runs is kept; only an empty
                        // one gets the default.
                        SetDefaultDataDir();
                    }
                    ServiceName = "MySQL" + ServerVersion.Major + ServerVersion.Minor;

                }
                // When no earlier answer exists, whether the directory is on disk decides the
                // flag.
                if (!afterInstallation && !foundDataDir)
                {
                    foundDataDir = Directory.Exists(dataDirectory);
                }
                Reconfigure = Owner.IsUpgrade && Owner.Installed;

                if (Reconfigure)
                {
                    // Expects the service command line built by ProcessService, where a space
                    // follows the quoted path; for example "...\mysqld"
                    // --defaults-file="C:\data\my.ini" MySQL56 yields C:\data\my.ini.
                    Regex rx = new Regex(" --defaults-file=\"(?<iniLocation>.+)?\" ");
                    Match m = rx.Match(ScManager.BinaryPath(ServiceName));
                    if (m.Success)
                    {
                        ExistingConfigFile = Path.GetFullPath(m.Groups["iniLocation"].Value);
                        // A copy of the old config file goes into the data directory under the
                        // same file name; File.Copy does not overwrite, and any failure is
                        // ignored.
                        string possibleBackup = Path.Combine(dataDirectory, Path.GetFileName(ExistingConfigFile));
                        try
                        {
                            File.Copy(ExistingConfigFile, possibleBackup);
                        }
                        catch
                        {
                            // no biggie
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(installLocation) &&
                !String.IsNullOrEmpty(dataDirectory))
            {
                Logger.LogInformation("Product configuration controller creating new template instance.");
                // A version-specific template such as the one suffixed "-5.6" is tried first, then
                // the name with an empty suffix.
                string tmpl = string.Format(InstallerConfiguration.TemplateBaseName, string.Format("-{0}.{1}", ServerVersion.Major, ServerVersion.Minor));
                if (!File.Exists(tmpl))
                {
                    tmpl = string.Format(InstallerConfiguration.TemplateBaseName, string.Empty);
                }
                Template = new IniTemplate(installLocation,
                    dataDirectory,
                    tmpl,
                    dataDirectory);

                Template.FoundExistingDataDir = foundDataDir;

                // EnableTCPIP and Port take the template's values, so later processing starts from
                // the existing settings.
                EnableTCPIP = Template.EnableNetworking;
                int testPort = 0;
                if (int.TryParse(Template.Port, out testPort))
                {
                    Port = testPort;
                }
            }
            else
            {
                Logger.LogInformation("Product not currently installed.");
                Template = null;
            }
        }

        /// <summary>
        /// For version 5.6 this gives MySQL\MySQL Server 5.6\ under the common application data
        /// folder; ServerVersion must already be set.
        /// </summary>
        private void SetDefaultDataDir()
        {
            dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
                string.Format("MySQL\\MySQL Server {0}.{1}\\", ServerVersion.Major, ServerVersion.Minor));
        }

        /// <summary>
        /// Runs before the owner product's action; for uninstall and for upgrade configuration, a
        /// running service is stopped.
        /// </summary>
        public override void PreAction()
        {
            switch (Owner.CurrentState)
            {
                case ProductState.Uninstall:

                    // Uses the current Port, which is the default unless Initialize read another
                    // one from the template.
                    RemoveFirewallRule();
                    if (ServiceName != null &&
                        ScManager.GetServiceStatus(ServiceName) == ServiceControllerStatus.Running)
                    {
                        ScManager.Stop(ServiceName);
                    }
                    break;
                case ProductState.UpgradeConfigure:
                    if (ServiceName != null &&
                        ScManager.GetServiceStatus(ServiceName) == ServiceControllerStatus.Running)
                    {
                        ScManager.Stop(ServiceName);
                    }
                    break;
            }
        }

        public override void PostAction()
        {
            // Rereads the registry now that the product action has finished.
            Initialize(true);

            if (Owner.IsUpgrade && Owner.IsServerProduct)
            {
                // Updates the shortcut without progress reports, because writeLogs is false.
                ProcessStartMenuLink(false);

                // The service is restarted only when it is stopped and configuration has not
                // reported an error.
                if (ScManager.GetServiceStatus(ServiceName) == ServiceControllerStatus.Stopped &&
                    CurrentState != ConfigState.ConfigurationError)
                {
                    ScManager.Start(ServiceName);
                }
            }
        }

        /// <summary>
        /// Help text for command-line options; the port, service name and log name defaults are
        /// inserted from the current values.
        /// </summary>
        public override string ConfigurationOption
        {
            get
            {
                StringBuilder s = new StringBuilder();
                s.AppendLine("servertype     - Config type [developer|server|dedicated] Default developer.");
                s.AppendLine("enabletcpip    - Use TCP/IP. Possible values [true | false] Default true.");
                s.Append("port           - Port MySQL Server will use for communication. Default ");
                s.AppendLine(this.Port.ToString());
                s.AppendLine("openfirewall   - Create a rule in the Windows firewall for the specified port.");
                s.AppendLine("passwd         - The default root password. Required.");
                s.AppendLine("existingpasswd - Existing instances require the current password.");
                s.Append("servicename    - The Service Name. Default ");
                s.AppendLine(this.ServiceName);
                s.AppendLine("sauser         - If satype == predefined, this must be a valid username.");
                s.AppendLine("sapass         - If satype == predefined, this must be the password for sauser.");
                s.AppendLine("autostart      - Autmatically start the service at system startup? Default true.");
                s.AppendLine("generallog     - Enable General Log [true|false]. Default false");
                s.Append("generallogname - General Log path/filename. Default ");
                s.AppendLine(GeneralQueryLogFileName);
                s.AppendLine("slowlog        - Enable Slow Query Log [true|false] Default false");
                s.Append("slowlogname    - Slow Query Log path/filename. Default ");
                s.AppendLine(SlowQueryLogFileName);
                s.Append("slowtime       - Time threshold for slow query log in seconds. Default ");
                s.AppendLine(SlowQueryTime.ToString());
                s.AppendLine("binlog         - Enable Bin Log [true|false] Default false");
                s.Append("binlogname     - Bin Log path/filename base. Default ");
                s.AppendLine(BinLogFileNameBase);
                s.Append("errorlogname   - Error Log path/filename. Default. ");
                s.AppendLine(ErrorLogFileName);
                s.AppendLine("removedatadir  - [true|false]. Default false. Only valid for remove action.");
                return s.ToString();
            }
        }


        /// <summary>
        /// The base class gets each pair first; the keys here are checked only when the base does
        /// not recognize the pair.
        /// </summary>
        public override bool SetConfigurationValue(String[] pair)
        {
            bool foundValue = base.SetConfigurationValue(pair);
            bool checkedValue = true;

            // Returns true only when a key is recognized and its value is accepted, so a known key
            // with a bad value returns false.
            if (!foundValue &&
                pair.Length > 0)
            {
                // A pair with no value is treated as an empty string, so "sauser" alone sets an
                // empty username.
                String val = (pair.Length < 2) ? "" : pair[1];
                switch (pair[0].ToLowerInvariant())
                {
                    case "servicename":
                        // At least one word character anywhere is required: "My Service!" is
                        // accepted and "!!" is not.
                        if (Regex.IsMatch(val, @"[\w]"))
                        {
                            ServiceName = val;
                            foundValue = true;
                        }
                        break;
                    case "servertype":
                        ServerInstallationType tmpType;
                        // Case-insensitive, so "dedicated" and "Dedicated" both parse.
                        if (Enum.TryParse<ServerInstallationType>(val, true, out tmpType))
                        {
                            ServerInstallType = tmpType;
                            foundValue = true;
                        }
                        break;
                    case "sauser":
                        ServiceAccountUsername = val;
                        foundValue = true;
                        break;
                    case "sapass":
                        ServiceAccountPassword = val;
                        foundValue = true;
                        break;
                    case "existingrootpasswd":
                    case "existingpasswd":
                        // Any non-ASCII character rejects the value, and at least four characters
                        // are needed: "abc" fails and "abcd" passes.
                        if (!Regex.IsMatch(val, @"[^\u0000-\u007F]") &&
                            val.Length > 3)
                        {
                            ExistingRootPassword = val;
                            foundValue = true;
                        }
                        break;
                    case "autostart":
                    case "autostartservice":
                        // bool.TryParse accepts only "true" or "false" in any case; "1" or "yes"
                        // is refused.
                        if (bool.TryParse(val, out checkedValue))
                        {
                            StartAtStartup = checkedValue;
                            foundValue = true;
                        }
                        break;
                    case "openfirewall":
                        if (bool.TryParse(val, out checkedValue))
                        {
                            OpenFirewall = checkedValue;
                            foundValue = true;
                        }
                        break;
                    case "generallog":
                        if (bool.TryParse(val, out checkedValue))
                        {
                            EnableGeneralLog = checkedValue;
                            foundValue = true;
                        }
                        break;
                    case "generallogname":
                        GeneralQueryLogFileName = val;
                        foundValue = true;
                        break;
                    case "slowlog":
                        if (bool.TryParse(val, out checkedValue))
                        {
                            EnableSlowQueryLog = checkedValue;
                            foundValue = true;
                        }
                        break;
                    case "slowlogname":
                        SlowQueryLogFileName = val;
                        foundValue = true;
                        break;
                    case "slowtime":
                        int result = 0;
                        if (int.TryParse(val, out result))
                        {
                            SlowQueryTime = result;
                            foundValue = true;
                        }
                        break;
                    case "binlog":
                        if (bool.TryParse(val, out checkedValue))
                        {
                            EnableBinLog = checkedValue;
                            foundValue = true;
                        }
                        break;
                    case "binlogname":
                        BinLogFileNameBase = val;
                        foundValue = true;
                        break;
                    case "errorlogname":
                        ErrorLogFileName = val;
                        foundValue = true;
                        break;
                }
            }
            return foundValue;
        }

        /// <summary>
        /// Expects exactly five entries: role id, auth type, username, host, and then the password
        /// or Windows token list, for example {"DBAdmin", "Password", "app", "%", "pw"}.
        /// </summary>
        public override bool AddUser(String[] userArray)
        {
            bool ret = false;
            if (userArray != null &&
                userArray.Length == 5)
            {
                // The role id is matched case-insensitively; when nothing matches, UserRole is
                // null but the user is still added.
                Role r = RolesDefined.Roles.Find(role => { return role.ID.ToLower() == userArray[0].ToLower(); });
                ServerAuthType t;
                // An auth type that does not parse rejects the whole entry and returns false.
                if (Enum.TryParse<ServerAuthType>(userArray[1], true, out t))
                {
                    ServerUser u = new ServerUser();
                    u.UserRole = r;
                    u.AuthType = t;
                    u.Username = userArray[2];
                    u.Host = userArray[3];
                    // Auth types other than Password and Windows get neither a password nor a
                    // token list.
                    if (t == ServerAuthType.Password)
                    {
                        u.Password = userArray[4];
                    }
                    else if (t == ServerAuthType.Windows)
                    {
                        u.WindowsSecurityTokenList = userArray[4];
                    }
                    NewServerUsers.Add(u);
                    ret = true;
                }

            }
            return ret;
        }

        /// <summary>
        /// Compares running processes against &lt;Location&gt;\bin\mysqld.exe, where Location comes
        /// from the product's registry values.
        /// </summary>
        public override bool IsRunning
        {
            get
            {
                string location = Owner.GetInstalledProductRegistryKey("Location");
                string binaryPath = Path.Combine(location, "bin", "mysqld.exe");

                return IsProcessRunning(binaryPath);
            }
        }

        /// <summary>
        /// The comparison ignores case on the full path, and the cheap process name filter runs
        /// before MainModule is read.
        /// </summary>
        private bool IsProcessRunning(string binaryPath)
        {
            string lowPath = binaryPath.ToLowerInvariant();

            foreach (Process p in Process.GetProcesses())
            {
                // ProcessName and MainModule throw for a process that has exited during the scan,
                // and MainModule for processes of other users or 64-bit processes; such a process
                // is skipped.
                try
                {
                    if (p.ProcessName.Contains("mysqld") &&
                        p.MainModule.FileName.ToLowerInvariant() == lowPath)
                    {
                        return true;
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        public override string DataDir
        {
            get
            {
                return dataDirectory;
            }
            // Keeps an existing Template in step; before a Template exists, the value is stored
            // for Initialize to use.
            set
            {
                dataDirectory = value;
                if (Template != null)
                {
                    Template.DataDir = dataDirectory;
                }
            }
        }
        #endregion

        /// <summary>
        /// In this class only DoReconfiguration checks this state, and only at its start.
        /// </summary>
        public void UserRequestedAbort()
        {
            CurrentState = ConfigState.AbortRequested;
        }

        #region Privates
        /// <summary>
        /// Returns false when the role definitions file is missing or fails to deserialize; the
        /// reader is closed either way.
        /// </summary>
        private bool LoadRoles()
        {
            bool ret = false;

            if (File.Exists(InstallerConfiguration.RoleDefinitions))
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "RoleDefinitions";
                XmlSerializer s = new XmlSerializer(typeof(RoleDefinitions));
                TextReader textReader = new StreamReader(InstallerConfiguration.RoleDefinitions);
                try
                {
                    RolesDefined = (RoleDefinitions)s.Deserialize(textReader);
                    ret = true;
                }
                catch (Exception e)
                {
                    Logger.LogError(String.Format("Error during XML parsing of file {0}. The error was:\n\t{1}", InstallerConfiguration.RoleDefinitions, e.ToString()));
                }
                finally
                {
                    textReader.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Passing 0 advances the shared counter and uses it; passing a number reports that step
        /// without advancing.
        /// </summary>
        private int CurrentPercent(int step)
        {
            if (step == 0)
            {
                _currentStep += 1;
                step = _currentStep;
            }
            // The Math.Min caps the result at 100 once more calls are made than _totalSteps allows.
            double p = Math.Round((double)(step * 100) / _totalSteps);
            return Math.Min((int)p, 100);
        }

        /// <summary>
        /// Template must be non-null; the fixed tuning values are set, the logging settings are
        /// copied in, and then the file is written.
        /// </summary>
        private bool ProcessTemplate()
        {
            base.ReportStatus(ConfigurationEventType.Info,
                Resources.ServerConfigEventValidTemplateInfo,
                CurrentPercent(0));
            if (Template.IsValid)
            {
                base.ReportStatus(ConfigurationEventType.Success,
                    Resources.ServerConfigEventValidTemplateSuccess,
                    CurrentPercent(0));

                // Any value outside the three cases leaves Template.ServerType as it was.
                switch (ServerInstallType)
                {
                    case ServerInstallationType.Dedicated:
                        Template.ServerType = IniServerType.Dedicated;
                        break;
                    case ServerInstallationType.Developer:
                        Template.ServerType = IniServerType.Developer;
                        break;
                    case ServerInstallationType.Server:
                        Template.ServerType = IniServerType.Server;
                        break;
                }
                Template.MyisamUsage = 0.05;
                Template.SkipInnodb = false;
                Template.DefaultStorageEngine = "INNODB";
                Template.DefaultCharacterSet = "utf8";
                Template.NumberConnections = 20;

                Template.UseQueryCache = 0;
                Template.InnoDBBPSUsage = 0.50;
                Template.EnableNetworking = EnableTCPIP;
                // With TCP/IP off the template keeps its own port, which ProcessSecuritySettings
                // and ProccessNewUsers still use to connect.
                if (EnableTCPIP)
                {
                    Template.Port = Port.ToString();
                }
                Template.EnableWindowsAuth = NewServerUsers.Find(su => { return su.AuthType == ServerAuthType.Windows; }) != null;

                // For example C:\logs\h.err becomes "C:/logs/h.err", quoted and with forward
                // slashes.
                Template.LogError = String.Format("\"{0}\"", ErrorLogFileName.Replace('\\', '/'));
                Template.GeneralLogFile = String.Format("\"{0}\"", GeneralQueryLogFileName.Replace('\\', '/'));
                Template.SlowQueryLogFile = String.Format("\"{0}\"", SlowQueryLogFileName.Replace('\\', '/'));
                Template.LongQueryTime = SlowQueryTime.ToString();
                Template.LogOutput = (EnableGeneralLog || EnableSlowQueryLog) ? "FILE" : "NONE";
                Template.GeneralLog = (EnableGeneralLog) ? "1" : "0";
                Template.SlowQueryLog = (EnableSlowQueryLog) ? "1" : "0";
                // An empty LogBin stands for binary logging turned off.
                Template.LogBin = (EnableBinLog) ? String.Format("\"{0}\"", BinLogFileNameBase.Replace('\\', '/')) : "";


                base.ReportStatus(ConfigurationEventType.Info,
                    Resources.ServerConfigEventProcessTemplateInfo,
                    CurrentPercent(0));
                // The success flag is set only after the file has been written.
                Template.ProcessTemplate();
                base.ReportStatus(ConfigurationEventType.Success,
                    Resources.ServerConfigEventProcessTemplateSuccess,
                    CurrentPercent(0));
                processedTemplate = true;
            }
            else
            {
                base.ReportError(Resources.ServerConfigEventProcessTemplateError);
                processedTemplate = false;
            }
            return processedTemplate;
        }

        private bool ProcessService()
        {
            processedService = false;
            try
            {
                // An existing service is updated and restarted, and a missing one is added and
                // started.
                bool updateService = ScManager.ServiceExists(ServiceName);
                if (ServiceAccountUsername == String.Empty &&
                    ServiceAccountPassword == String.Empty)
                {
                    // This assignment persists, so a later run sees a username with an empty
                    // password and skips this block.
                    ServiceAccountUsername = @"NT AUTHORITY\NetworkService";

                    Logger.LogInformation("Attempting to grant Network Service require filesystem permissions.");
                    try
                    {
                        // A failure to grant Full Control on the data directory is only logged,
                        // and the service step goes on.
                        DirectoryServicesWrapper.GrantUserPermissionToDirectory(Template.DataDir, ServiceAccountUsername, FileSystemRights.FullControl, AccessControlType.Allow);
                        Logger.LogInformation("Granted permissions.");
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformation("Failed to grant file permissions to Network Service");
                        Logger.LogException(e);
                    }

                }

                base.ReportStatus(ConfigurationEventType.Info,
                    Resources.ServerConfigEventConfigureServiceInfo,
                    CurrentPercent(0));


                if (updateService)
                {
                    // Template.BaseDir must end with a backslash, since "bin" is appended
                    // directly; the space and service name after the quoted file path are what
                    // Initialize's pattern later relies on.
                    ScManager.Update(ServiceName,
                        String.Format("\"{0}bin\\mysqld\" --defaults-file=\"{1}\" {2}", Template.BaseDir, Template.ConfigurationFile, ServiceName),
                        ServiceAccountUsername,
                        ServiceAccountPassword,
                        StartAtStartup);
                }
                else
                {
                    ScManager.Add(ServiceName,
                        ServiceName,
                        String.Format("\"{0}bin\\mysqld\" --defaults-file=\"{1}\" {2}", Template.BaseDir, Template.ConfigurationFile, ServiceName),
                        ServiceAccountUsername,
                        ServiceAccountPassword,
                        StartAtStartup);
                }

                base.ReportStatus(ConfigurationEventType.Success,
                        Resources.ServerConfigEventConfigureServiceSuccess,
                        CurrentPercent(0));

                base.ReportStatus(ConfigurationEventType.Info,
                    Resources.ServerConfigEventStartServiceInfo,
                    CurrentPercent(0));
                if (updateService)
                {
                    // Restarting makes an existing service load the newly written configuration.
                    ScManager.Restart(ServiceName);
                }
                else
                {
                    ScManager.Start(ServiceName);
                }

                base.ReportStatus(ConfigurationEventType.Success,
                    Resources.ServerConfigEventStartServiceSuccess,
                    CurrentPercent(0));

                processedService = true;
            }
            catch
            {
                base.ReportError(Resources.ServerConfigEventConfigureServiceError);
            }
            return processedService;
        }

        private bool ProcessSecuritySettings()
        {
            MySqlCommand cmd = new MySqlCommand();
            try
            {
                base.ReportStatus(ConfigurationEventType.Info,
                    Resources.ServerConfigEventSecuritySettingsInfo,
                    CurrentPercent(0));

                // Connects as root on localhost at the template's port, with no password on a
                // fresh data directory.
                string connStr = String.Format("server=localhost;user id=root;port={0};database=mysql;", Template.Port);
                if (!string.IsNullOrEmpty(ExistingRootPassword))
                {
                    connStr = new MySqlConnectionStringBuilder(connStr) { Password = ExistingRootPassword }.ConnectionString;
                }
                cmd.Connection = new MySqlConnection(connStr);
                cmd.Connection.Open();
                // Every row for root, whatever its host, gets the new password, passed as a
                // parameter; a null RootPassword becomes an empty one.
                cmd.CommandText = "UPDATE mysql.user SET Password=Password(@rootPassword) WHERE User='root'";
                cmd.Parameters.AddWithValue("@rootPassword", this.RootPassword ?? string.Empty);
                cmd.ExecuteNonQuery();
                if (string.IsNullOrEmpty(ExistingRootPassword))
                {
                    // Anonymous accounts are removed only on a fresh setup; the unqualified table
                    // name works because the connection string selects the mysql database.
                    cmd.CommandText = "DELETE FROM user WHERE User='';";
                    cmd.ExecuteNonQuery();
                }
                // Makes the server reload the grant tables edited directly above.
                cmd.CommandText = "FLUSH PRIVILEGES";
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

                base.ReportStatus(ConfigurationEventType.Success,
                    Resources.ServerConfigEventSecuritySettingsSuccess,
                    CurrentPercent(0));

                processedSecuritySettings = true;
            }
            catch (MySqlException e)
            {
                cmd.Connection.Close();
                base.ReportError(string.Format(Resources.ServerConfigEventSecuritySettingsError, e.Message));
                processedSecuritySettings = false;
            }
            return processedSecuritySettings;
        }

        /// <summary>
        /// PostAction passes false so that an upgrade can fix the shortcut without moving the
        /// progress counter.
        /// </summary>
        private bool ProcessStartMenuLink(bool writeLogs = true)
        {
            bool retVal = true;

            if (writeLogs)
            {
                base.ReportStatus(ConfigurationEventType.Info,
                    Resources.ServerConfigEventShortcutInfo,
                    CurrentPercent(0));
            }
            // Locates the command line client link and points its
            // --defaults-file argument at the new configuration file.

            try
            {
                Shell32.Shell shell = new Shell32.ShellClass();

                // Looks in <common Start Menu>\Programs\MySQL\<ProductSubPath>.
                string startpath = String.Format(@"{0}\Programs\MySQL\{1}", ((Shell32.Folder2)shell.NameSpace(Shell32.ShellSpecialFolderConstants.ssfCOMMONSTARTMENU)).Self.Path, Owner.ProductSubPath);
                Shell32.Folder folder = shell.NameSpace(startpath);

                Shell32.ShellLinkObject linkObj = null;
                foreach (Shell32.FolderItem i in folder.Items())
                {
                    // Every link whose name contains "Command Line Client" is updated, not just
                    // the first.
                    if (i.IsLink &&
                            i.Name.Contains("Command Line Client"))
                    {
                        linkObj = (Shell32.ShellLinkObject)i.GetLink;

                        string arguments = linkObj.Arguments;

                        int sIndex = arguments.IndexOf("defaults-file");
                        if (sIndex >= 0)
                        {
                            // sIndex lands on the final 'e', because NextNonWhitespaceChar
                            // increments before it reads.
                            sIndex += "defaults-file".Length - 1;
                            char c = NextNonWhitespaceChar(arguments, ref sIndex);
                            if (c == '=')
                            {

                                c = NextNonWhitespaceChar(arguments, ref sIndex);
                                int sIndexValue = sIndex;
                                // For --defaults-file="C:\old\my.ini" the value starts after the
                                // quote and ends at the closing quote; for
                                // --defaults-file=C:\old\my.ini" it runs up to the next quote.
                                if (c == '"')
                                {
                                    sIndexValue = sIndex + 1;
                                }
                                int eIndex = arguments.IndexOf("\"", sIndexValue);
                                // With no quote left, the value runs to the end of the arguments.
                                if (eIndex == -1)
                                {
                                    eIndex = arguments.Length;
                                }
                                string current = arguments.Substring(sIndexValue, (eIndex - sIndexValue));

                                if (current != Template.ConfigurationFile)
                                {
                                    // String.Replace changes every occurrence of the old path, and
                                    // the link is saved only when the path differs.
                                    linkObj.Arguments = arguments.Replace(current, Template.ConfigurationFile);
                                    linkObj.Save(i.Path);
                                }


                                if (writeLogs)
                                {
                                    base.ReportStatus(ConfigurationEventType.Info,
                                        Resources.ServerConfigEventShortcutSucceeded,
                                        CurrentPercent(0));
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                retVal = false;
                if (writeLogs)
                {
                    base.ReportStatus(ConfigurationEventType.Info,
                        Resources.ServerConfigEventShortcutError,
                        100);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns true when there are no users to add; otherwise it logs in with the root password
        /// just set by ProcessSecuritySettings.
        /// </summary>
        private bool ProccessNewUsers()
        {
            bool ret = true;
            if (NewServerUsers.Count > 0)
            {
                MySqlCommand cmd = new MySqlCommand();
                try
                {
                    base.ReportStatus(ConfigurationEventType.Info,
                    Resources.ServerConfigEventAddNewUsersInfo,
                    CurrentPercent(0));

                    string connStr = new MySqlConnectionStringBuilder(string.Format("server=localhost;user id=root;port={0};database=mysql", Template.Port)) { Password = RootPassword }.ConnectionString;
                    cmd.Connection = new MySqlConnection(connStr);
                    cmd.Connection.Open();
                    // The server version is passed to RolesDefined before it generates the SQL.
                    RolesDefined.ServerVersion = ServerVersion;
                    foreach (ServerUser u in NewServerUsers)
                    {
                        // Each user is created first, then given the statements produced for its
                        // role.
                        cmd.CommandText = RolesDefined.GetCreateUserSQL(u);
                        cmd.ExecuteNonQuery();
                        List<string> sqlLines = RolesDefined.GetUpdateUserSQL(u);
                        foreach (string sql in sqlLines)
                        {
                            cmd.CommandText = sql;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    cmd.Connection.Close();

                    base.ReportStatus(ConfigurationEventType.Success,
                        Resources.ServerConfigEventAddNewUsersSuccess,
                        CurrentPercent(0));
                }
                catch (MySqlException e)
                {
                    cmd.Connection.Close();
                    base.ReportStatus(ConfigurationEventType.Info,
                        string.Format(Resources.ServerConfigEventAddNewUsersError, e.Message), 100);
                    ret = false;
                }
            }
            return ret;
        }

        private bool ProcessMySQLUpgradeTool()
        {
            bool retval = false;

            base.ReportStatus(ConfigurationEventType.Info,
                Resources.ServerConfigEventMySQLUpgradeInfo,
                CurrentPercent(0));

            try
            {
                ProcessStartInfo procInfo = new ProcessStartInfo();
                procInfo.Arguments = " --force";
                procInfo.Arguments += " --host=localhost";
                procInfo.Arguments += " --port=" + Port.ToString();
                procInfo.Arguments += " --user=root";
                // Embedded quotes are escaped with a backslash: ab"c becomes --password="ab\"c".
                procInfo.Arguments += " --password=\"" + RootPassword.Replace("\"", "\\\"") + "\"";
                procInfo.CreateNoWindow = true;
                // Runs <InstallationPath>\<ProductSubPath>\bin\mysql_upgrade.exe from its own bin
                // directory.
                procInfo.FileName = Path.Combine(Owner.InstallationPath, Owner.ProductSubPath, @"bin\mysql_upgrade.exe");
                procInfo.RedirectStandardError = true;
                procInfo.RedirectStandardOutput = true;
                procInfo.UseShellExecute = false;
                procInfo.WindowStyle = ProcessWindowStyle.Hidden;
                procInfo.WorkingDirectory = Path.Combine(Owner.InstallationPath, Owner.ProductSubPath, @"bin");

                Process process = new Process();

                process.StartInfo = procInfo;
                process.OutputDataReceived += new DataReceivedEventHandler(ProcessMySQLUpgradeTool_OutputReceived);
                process.ErrorDataReceived += new DataReceivedEventHandler(ProcessMySQLUpgradeTool_ErrorReceived);

                process.Start();
                // Asynchronous reads are started before WaitForExit so both pipes drain and each
                // line is forwarded as it arrives.
                process.BeginErrorReadLine();
                process.BeginOutputReadLine();
                process.WaitForExit();

                // Exit code 0 counts as success; a nonzero code or an exception gives a warning,
                // not an error.
                retval = (process.ExitCode == 0);
            }
            catch (Exception e)
            {
                Logger.LogError("mysql_upgrade failed with error messagese:" + Environment.NewLine + e.Message + Environment.NewLine);
            }

            if (retval)
            {
                base.ReportStatus(ConfigurationEventType.Info,
                    Resources.ServerConfigEventMySQLUpgradeSuccess,
                    CurrentPercent(0));
            }
            else
            {
                base.ReportStatus(ConfigurationEventType.Warning,
                    Resources.ServerConfigEventMySQLUpgradeError,
                    CurrentPercent(0));
            }
            return retval;
        }

        /// <summary>
        /// Reports each stdout line without advancing the counter; at the end of the stream, Data
        /// is null and is passed on as it is.
        /// </summary>
        void ProcessMySQLUpgradeTool_OutputReceived(object sender, DataReceivedEventArgs outputLine)
        {
            base.ReportStatus(ConfigurationEventType.Info,
                outputLine.Data,
                CurrentPercent(_currentStep));
        }

        /// <summary>
        /// Standard error lines are reported at Info level as well, also without advancing the
        /// counter.
        /// </summary>
        void ProcessMySQLUpgradeTool_ErrorReceived(object sender, DataReceivedEventArgs errorLine)
        {
            base.ReportStatus(ConfigurationEventType.Info,
                errorLine.Data,
                CurrentPercent(_currentStep));
        }

        /// <summary>
        /// A DWORD 0 under Winlogon\SpecialAccounts\UserList hides the service account from the
        /// Windows logon screen; returns false if the key is missing or the write throws.
        /// </summary>
        private bool AddUserToSpecialUsersRegistryKey()
        {
            bool retVal = false;
            RegistryKey rootKey = Microsoft.Win32.Registry.LocalMachine;
            try
            {
                rootKey = rootKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon\SpecialAccounts\UserList", true);
                if (rootKey != null)
                {
                    rootKey.SetValue(ServiceAccountUsername, 0, RegistryValueKind.DWord);
                    rootKey.Close();
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return retVal;
        }

        /// <summary>
        /// Moves index forward one character at a time and returns the first non-whitespace
        /// character, leaving index on it; past the end, char.IsWhiteSpace throws.
        /// </summary>
        private char NextNonWhitespaceChar(string arguments, ref int index)
        {
            char ret = char.MinValue;

            do
            {
                if (!char.IsWhiteSpace(arguments, ++index))
                {
                    ret = arguments[index];
                    break;
                }

            } while (index < arguments.Length);
          
            return ret;
        }

        private bool RunNetShellProcess(string action, string port, string serviceName)
        {
            bool bRetval = false;
            Process netsh = new Process();
            int iPass = 0;

            //Windows 2003 environment accepts limited netsh/firewall commands. 
            //Microsoft has depricated netsh/firewall commands althgether, however we need
            //to support win2003, so we run a double pass.
            //not a pretty solution, but works.

            string[] arrWin2003Args = { " firewall {0} portopening protocol=TCP port={1} profile=ALL", 
                                        " advfirewall firewall {0} rule name=\"Port {1}\" protocol=TCP localport={1}" };

            // Quotes are stripped from the service name so it stays inside the quoted name
            // argument.
            string[] arrWin2003AddArgs = { String.Format(" name=\"{0}\" mode=ENABLE scope=ALL", (serviceName ?? String.Empty).Replace("\"", String.Empty)), 
                                           " dir=in action=allow" };
            // For add on port 3306, pass 0 is " firewall add portopening protocol=TCP port=3306
            // profile=ALL name=... mode=ENABLE scope=ALL", and pass 1 (run only when pass 0 fails)
            // is " advfirewall firewall add rule name=\"Port 3306\" protocol=TCP localport=3306
            // dir=in action=allow".
            do
            {
                netsh.StartInfo.FileName = "netsh.exe";
                netsh.StartInfo.UseShellExecute = false;
                netsh.StartInfo.CreateNoWindow = true;
                netsh.StartInfo.RedirectStandardOutput = true;
                netsh.StartInfo.Arguments = String.Format(arrWin2003Args[iPass], action, port);
                netsh.StartInfo.Verb = "runas";

                if (action == "add")
                {
                    netsh.StartInfo.Arguments += arrWin2003AddArgs[iPass];
                }

                Logger.LogInformation(String.Format(Resources.ServerConfigEventFirewallSettingNetshCmd, netsh.StartInfo.Arguments));

                netsh.Start();

                // Output is read to the end before WaitForExit, so a full pipe cannot block the
                // child process.
                string cmdResults = netsh.StandardOutput.ReadToEnd();

                netsh.WaitForExit();

                bRetval = (netsh.ExitCode ==0);

                if (!bRetval)
                {
                    Logger.LogInformation(String.Format(Resources.ServerConfigEventFirewallSettingNetshCmdResults, cmdResults));
                }

                iPass ++;
            } while(!bRetval && (iPass <2));

            // The hint is logged only after both command forms have failed.
            if (!bRetval)
            {
                Logger.LogInformation(Resources.ServerConfigEventFirewallSettingsTip);
            }

            return bRetval;
        }

        private void CreateFirewallRule()
        {
            base.ReportStatus(ConfigurationEventType.Info,
                String.Format(Resources.ServerConfigEventFirewallSettingInfo, ServiceName, Port),
                CurrentPercent(0));

            // A failed rule only yields a warning, and configuration carries on.
            if (RunNetShellProcess("add", Port.ToString(), ServiceName))
            {
                base.ReportStatus(ConfigurationEventType.Success,
                    Resources.ServerConfigEventFirewallSettingSucceeded,
                    CurrentPercent(0)); 
            } else 
            {
                base.ReportStatus(ConfigurationEventType.Warning,
                    Resources.ServerConfigEventFirewallSettingFailed,
                    CurrentPercent(0));
            }
        }

        private void RemoveFirewallRule()
        {
            // Delete commands take no extra arguments, so the empty service name goes unused.
            RunNetShellProcess("delete", Port.ToString(), String.Empty);
        }

        private void GetPages()
        {
            if (pages != null)
            {
                return;
            }
            
            // The array is sized by NumPages, so Reconfigure must be final before the first read
            // of Pages.
            pages = new UserControl[NumPages];
            
            if (Reconfigure)
            {
                Logger.LogInformation("Setting up product configuration controller for reconfiguration.");
                pages[0] = new ServerReconfigOptionsPanel(this);
            }
            else
            {
                Logger.LogInformation("Setting up product configuration controller for new installation.");
                pages[0] = new ServerConfigLocalMachinePanel(this);
                pages[1] = new ServerConfigUserPanel(this);
                pages[2] = new ServerConfigServicePanel(this);
            }
        }

        /// <summary>
        /// Any value other than Developer or Server falls through to the Dedicated text.
        /// </summary>
        private string GetServerTypeAsString()
        {
            if (ServerInstallType == ServerInstallationType.Developer)
            {
                return Resources.ConfigMachineTypeDeveloper;
            }
            else if (ServerInstallType == ServerInstallationType.Server)
            {
                return Resources.ConfigMachineTypeServer;
            }
            else
            {
                return Resources.ConfigMachineTypeDedicated;
            }
        }

        private void DisplayOptionalPage(OptionalPage opt, bool show)
        {
            // The count is refreshed first, so it already includes the page just added to or
            // removed from OptionalPages.
            UpdateTabCount();
            switch(opt)
            {
                case OptionalPage.Logs:
                        // Showing the Logs page turns on the slow query log and hiding it turns
                        // the log off; a new panel is created for each request.
                        EnableSlowQueryLog = show;
                        MakeUIChangeRequest(new ProductConfigurationUIChangeArgs(new ServerConfigAdvanceOptionsPanel(this)), show);
                        break;
                default:
                        break;
            };
        }

        /// <summary>
        /// Fixed pages are numbered by their position in Pages, and optional pages after them; for
        /// a new installation with Logs first it gives "4 / 4". Returns an empty string when
        /// nothing matches.
        /// </summary>
        public string GetPageNumberLabel(InstallerPanel panel, OptionalPage? optionalPage = null)
        {
            int step = 1;
            if (!optionalPage.HasValue)
            {
                foreach (UserControl p in Pages)
                {
                    if (panel == p)
                    {
                        return string.Format("{0} / {1}", step, TotalVisiblePages);
                    }
                    step++;
                }
            }
            else
            {
                foreach (OptionalPage o in OptionalPages)
                {
                    if (optionalPage == o)
                    {
                        return string.Format("{0} / {1}", NumPages + step, TotalVisiblePages);
                    }
                    step++;
                }
            }
            return String.Empty;
        }

        internal void SetOptionalPages(OptionalPage opt, bool show)
        {
            // Add does not check for duplicates, and Remove drops only the first match, so showing
            // a page twice counts it twice.
            if (show)
            {
                OptionalPages.Add(opt);
            }
            else
            {
                OptionalPages.Remove(opt);
            }
            DisplayOptionalPage(opt, show);
        }
        internal void UpdateTabCount()
        {
            // The total is the fixed page count plus one for each entry in OptionalPages.
            TotalVisiblePages = NumPages;
            foreach (OptionalPage o in OptionalPages)
            {
                TotalVisiblePages++;
            }
        }
        #endregion
    }
}
