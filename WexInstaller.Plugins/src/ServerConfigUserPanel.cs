/*
 * Builds the Accounts and Roles page. The root password fields bind to the controller. New users
 * are entered in fields that are not bound; their values are read only when "Add User" is clicked,
 * packed into a string array and passed to controller.AddUser. Only if that call returns true does
 * the list box show the user, which it takes as the controller's last entry.
 */
using System;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// New configuration page: root password and the new server users.
    /// </summary>
    public class ServerConfigUserPanel : ServerConfigPanel
    {
        public ServerConfigUserPanel(ServerConfigurationController controller)
            : base(controller, "Accounts and Roles")
        {
            AddText("Root password", controller.RootPassword, v => controller.RootPassword = v, true);
            AddText("Current root password (existing data only)", controller.ExistingRootPassword, v => controller.ExistingRootPassword = v, true);

            ListBox users = new ListBox { Width = 300 };
            // The list starts from the users the controller already holds, so reopening the page
            // shows earlier additions.
            foreach (ServerUser u in controller.NewServerUsers)
            {
                users.Items.Add(UserText(u));
            }
            flow.Controls.Add(new Label { Text = "New server users", AutoSize = true });
            flow.Controls.Add(users);

            ComboBox role = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
            if (controller.RolesDefined != null)
            {
                foreach (Role r in controller.RolesDefined.Roles)
                {
                    role.Items.Add(r.ID);
                }
            }
            flow.Controls.Add(role);
            // The setters do nothing because these fields are read on the Add click, not bound to
            // the controller.
            TextBox name = AddText("User name", "", v => { });
            TextBox host = AddText("Host", "localhost", v => { });
            TextBox password = AddText("Password", "", v => { }, true);
            Button add = new Button { Text = "Add User", AutoSize = true };
            add.Click += (s, e) =>
            {
                // AddUser receives the fields in a fixed order: role, auth type (always Password
                // here), user name, host, password.
                if (controller.AddUser(new string[] { Convert.ToString(role.SelectedItem), ServerAuthType.Password.ToString(), name.Text, host.Text, password.Text }))
                {
                    // This relies on AddUser appending the accepted user at the end of
                    // NewServerUsers; a rejected user leaves the list box unchanged.
                    users.Items.Add(UserText(controller.NewServerUsers[controller.NewServerUsers.Count - 1]));
                }
            };
            flow.Controls.Add(add);
        }

        private static string UserText(ServerUser u)
        {
            // Formats as "name@host (role)", for example "app@localhost (Admin)"; a user with no
            // role shows empty parentheses.
            return String.Format("{0}@{1} ({2})", u.Username, u.Host, u.UserRole == null ? "" : u.UserRole.ID);
        }
    }
}
