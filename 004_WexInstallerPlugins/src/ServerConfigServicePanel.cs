using System;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// New configuration page: the service name, start at startup and the service account.
    /// </summary>
    public class ServerConfigServicePanel : InstallerPanel
    {
        private ServerConfigurationController controller;
        private Label pageNumberLabel;

        public ServerConfigServicePanel(ServerConfigurationController controller)
        {
            this.controller = controller;
            FlowLayoutPanel flow = PanelControls.Create(this, "Service", out pageNumberLabel);

            PanelControls.AddText(flow, "Service name", controller.ServiceName, v => controller.ServiceName = v);
            PanelControls.AddCheck(flow, "Start the service at system startup", controller.StartAtStartup, v => controller.StartAtStartup = v);
            PanelControls.AddText(flow, "Service account user (empty for Network Service)", controller.ServiceAccountUsername, v => controller.ServiceAccountUsername = v);
            PanelControls.AddText(flow, "Service account password", controller.ServiceAccountPassword, v => controller.ServiceAccountPassword = v, true);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                controller.UpdateTabCount();
                pageNumberLabel.Text = controller.GetPageNumberLabel(this);
            }
        }
    }
}
