/*
 * Fixed English strings for the server configuration plug-in: the three machine-type names shown
 * on the Type and Networking page, then the status messages for each configuration step, mostly
 * grouped as Info, Success and Error for a step. Strings with {0} or {1} are composite format
 * strings, so callers must format them with the matching number of arguments. The strings are
 * returned directly rather than looked up, so every value here is the same on every call.
 */
namespace WexInstaller.Plugins.Properties
{
    /// <summary>
    /// The plug-in's status and page strings.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// These three strings are listed in this order in the config type combo box, whose
        /// selected index is cast straight to ServerInstallationType. Index 0, 1 and 2 must
        /// therefore match that enum's value order, or picking "Server Machine" would store a
        /// different type.
        /// </summary>
        internal static string ConfigMachineTypeDeveloper { get { return "Developer Machine"; } }
        internal static string ConfigMachineTypeServer { get { return "Server Machine"; } }
        internal static string ConfigMachineTypeDedicated { get { return "Dedicated Machine"; } }

        internal static string ServerConfigEventValidTemplateInfo { get { return "Checking the server configuration template."; } }
        internal static string ServerConfigEventValidTemplateSuccess { get { return "The server configuration template is valid."; } }
        internal static string ServerConfigEventProcessTemplateInfo { get { return "Writing the server configuration file."; } }
        internal static string ServerConfigEventProcessTemplateSuccess { get { return "The server configuration file was written."; } }
        /// <summary>
        /// This is the error for the template step as a whole, and the wording says no
        /// configuration file was written.
        /// </summary>
        internal static string ServerConfigEventProcessTemplateError { get { return "The server configuration template is not valid; no configuration file was written."; } }

        internal static string ServerConfigEventConfigureServiceInfo { get { return "Configuring the server service."; } }
        internal static string ServerConfigEventConfigureServiceSuccess { get { return "The server service is configured."; } }
        /// <summary>
        /// A single error string covers both configuring and starting the service. StartService has
        /// Info and Success strings but no Error string of its own.
        /// </summary>
        internal static string ServerConfigEventConfigureServiceError { get { return "The server service could not be configured or started."; } }
        internal static string ServerConfigEventStartServiceInfo { get { return "Starting the server service."; } }
        internal static string ServerConfigEventStartServiceSuccess { get { return "The server service is running."; } }

        /// <summary>
        /// Takes two arguments: {0} is the service name and {1} is the port number.
        /// </summary>
        internal static string ServerConfigEventFirewallSettingInfo { get { return "Adding a firewall rule for service {0} on port {1}."; } }
        internal static string ServerConfigEventFirewallSettingSucceeded { get { return "The firewall rule was added."; } }
        internal static string ServerConfigEventFirewallSettingFailed { get { return "The firewall rule could not be added."; } }
        /// <summary>
        /// {0} follows "netsh.exe" with no space, so the argument text passed in must start with
        /// its own separator.
        /// </summary>
        internal static string ServerConfigEventFirewallSettingNetshCmd { get { return "Running netsh.exe{0}"; } }
        /// <summary>
        /// {0} receives the text netsh.exe answered with.
        /// </summary>
        internal static string ServerConfigEventFirewallSettingNetshCmdResults { get { return "netsh.exe answered: {0}"; } }
        internal static string ServerConfigEventFirewallSettingsTip { get { return "Open the server's TCP port in the firewall by hand to allow remote connections."; } }

        internal static string ServerConfigEventSecuritySettingsInfo { get { return "Setting the root password."; } }
        internal static string ServerConfigEventSecuritySettingsSuccess { get { return "The root password was set."; } }
        /// <summary>
        /// {0} carries the failure detail. The Error strings for adding users and setting the root
        /// password are the only ones here that take one.
        /// </summary>
        internal static string ServerConfigEventSecuritySettingsError { get { return "The root password could not be set: {0}"; } }

        internal static string ServerConfigEventShortcutInfo { get { return "Updating the start menu link."; } }
        internal static string ServerConfigEventShortcutSucceeded { get { return "The start menu link uses the new configuration file."; } }
        internal static string ServerConfigEventShortcutError { get { return "The start menu link could not be updated."; } }

        internal static string ServerConfigEventAddNewUsersInfo { get { return "Adding the new server users."; } }
        internal static string ServerConfigEventAddNewUsersSuccess { get { return "The new server users were added."; } }
        internal static string ServerConfigEventAddNewUsersError { get { return "The new server users could not be added: {0}"; } }

        internal static string ServerConfigEventMySQLUpgradeInfo { get { return "Running the server upgrade tool."; } }
        internal static string ServerConfigEventMySQLUpgradeSuccess { get { return "The server upgrade tool finished."; } }
        internal static string ServerConfigEventMySQLUpgradeError { get { return "The server upgrade tool failed."; } }
    }
}
