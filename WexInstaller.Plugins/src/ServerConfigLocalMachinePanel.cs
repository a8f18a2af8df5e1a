/*
 * Builds the Type and Networking page. Each control is seeded from the controller and pushes every
 * change straight back to it. The machine-type combo box maps its selected index to
 * ServerInstallationType by a plain cast. The last check box adds or removes the optional Logs
 * page from the controller's set.
 */
using System.Windows.Forms;
using WexInstaller.Core;
using WexInstaller.Plugins.Properties;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// New configuration page: machine type, networking and the advanced options switch.
    /// </summary>
    public class ServerConfigLocalMachinePanel : ServerConfigPanel
    {
        public ServerConfigLocalMachinePanel(ServerConfigurationController controller)
            : base(controller, "Type and Networking")
        {
            flow.Controls.Add(new Label { Text = "Config type", AutoSize = true });
            ComboBox type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
            type.Items.AddRange(new object[] { Resources.ConfigMachineTypeDeveloper, Resources.ConfigMachineTypeServer, Resources.ConfigMachineTypeDedicated });
            // Casting assumes ServerInstallationType values run 0, 1, 2 in the same order as the
            // three items. For example, a stored value of 2 selects "Dedicated Machine".
            type.SelectedIndex = (int)controller.ServerInstallType;
            // The handler is attached after the initial index is set, so seeding the combo box
            // does not write back to the controller.
            type.SelectedIndexChanged += (s, e) => controller.ServerInstallType = (ServerInstallationType)type.SelectedIndex;
            flow.Controls.Add(type);

            AddCheck("Enable TCP/IP networking", controller.EnableTCPIP, v => controller.EnableTCPIP = v);
            AddNumber("Port number", controller.Port, v => controller.Port = v);
            AddCheck("Open the firewall port for network access", controller.OpenFirewall, v => controller.OpenFirewall = v);
            // The check box starts ticked only if Logs is already among the controller's optional
            // pages. Toggling it calls SetOptionalPages with the new state. AddCheck returns the
            // created control, which is given a fixed Name here.
            AddCheck("Show advanced options", controller.OptionalPages.Contains(OptionalPage.Logs),
                v => controller.SetOptionalPages(OptionalPage.Logs, v)).Name = "advancedCheckBox";
        }
    }
}
