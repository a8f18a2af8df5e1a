/*
 * Builds the Service page. Each row binds one controller property, reading it at build time and
 * writing it back on every edit. The account password row passes the extra true argument that
 * every password field in these pages passes.
 */
namespace WexInstaller.Plugins
{
    /// <summary>
    /// New configuration page: the service name, start at startup and the service account.
    /// </summary>
    public class ServerConfigServicePanel : ServerConfigPanel
    {
        public ServerConfigServicePanel(ServerConfigurationController controller)
            : base(controller, "Service")
        {
            AddText("Service name", controller.ServiceName, v => controller.ServiceName = v);
            AddCheck("Start the service at system startup", controller.StartAtStartup, v => controller.StartAtStartup = v);
            // The label states that an empty user name stands for the Network Service account.
            AddText("Service account user (empty for Network Service)", controller.ServiceAccountUsername, v => controller.ServiceAccountUsername = v);
            AddText("Service account password", controller.ServiceAccountPassword, v => controller.ServiceAccountPassword = v, true);
        }
    }
}
