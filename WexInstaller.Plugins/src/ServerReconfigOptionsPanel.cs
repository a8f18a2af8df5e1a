namespace WexInstaller.Plugins
{
    /// <summary>
    /// Reconfiguration page: the root password the upgrade tool connects with.
    /// </summary>
    public class ServerReconfigOptionsPanel : ServerConfigPanel
    {
        public ServerReconfigOptionsPanel(ServerConfigurationController controller)
            : base(controller, "Upgrade Options")
        {
            AddText("Root password (the server upgrade tool runs only when it is given)", controller.RootPassword, v => controller.RootPassword = v, true);
        }
    }
}
