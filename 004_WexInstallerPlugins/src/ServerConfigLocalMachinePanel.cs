using System;
using System.Windows.Forms;
using WexInstaller.Core;
using WexInstaller.Plugins.Properties;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// New configuration page: machine type, networking and the advanced options switch.
    /// </summary>
    public class ServerConfigLocalMachinePanel : InstallerPanel
    {
        private ServerConfigurationController controller;
        private Label pageNumberLabel;

        public ServerConfigLocalMachinePanel(ServerConfigurationController controller)
        {
            this.controller = controller;
            FlowLayoutPanel flow = PanelControls.Create(this, "Type and Networking", out pageNumberLabel);

            flow.Controls.Add(new Label { Text = "Config type", AutoSize = true });
            ComboBox type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
            type.Items.AddRange(new object[] { Resources.ConfigMachineTypeDeveloper, Resources.ConfigMachineTypeServer, Resources.ConfigMachineTypeDedicated });
            type.SelectedIndex = (int)controller.ServerInstallType;
            type.SelectedIndexChanged += (s, e) => controller.ServerInstallType = (ServerInstallationType)type.SelectedIndex;
            flow.Controls.Add(type);

            PanelControls.AddCheck(flow, "Enable TCP/IP networking", controller.EnableTCPIP, v => controller.EnableTCPIP = v);
            PanelControls.AddText(flow, "Port number", controller.Port.ToString(), v =>
            {
                int port;
                if (int.TryParse(v, out port))
                {
                    controller.Port = port;
                }
            });
            PanelControls.AddCheck(flow, "Open the firewall port for network access", controller.OpenFirewall, v => controller.OpenFirewall = v);
            PanelControls.AddCheck(flow, "Show advanced options", controller.OptionalPages.Contains(OptionalPage.Logs),
                v => controller.SetOptionalPages(OptionalPage.Logs, v)).Name = "advancedCheckBox";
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
