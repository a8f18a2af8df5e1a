using System;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// Reconfiguration page: the root password the upgrade tool connects with.
    /// </summary>
    public class ServerReconfigOptionsPanel : InstallerPanel
    {
        private ServerConfigurationController controller;
        private Label pageNumberLabel;

        public ServerReconfigOptionsPanel(ServerConfigurationController controller)
        {
            this.controller = controller;
            FlowLayoutPanel flow = PanelControls.Create(this, "Upgrade Options", out pageNumberLabel);

            PanelControls.AddText(flow, "Root password (the server upgrade tool runs only when it is given)", controller.RootPassword, v => controller.RootPassword = v, true);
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
