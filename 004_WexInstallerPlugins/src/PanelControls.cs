using System;
using System.Windows.Forms;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// Builds the rows of the plug-in's wizard pages; each control writes its value back as it changes.
    /// </summary>
    internal static class PanelControls
    {
        internal static FlowLayoutPanel Create(UserControl panel, string title, out Label pageNumberLabel)
        {
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            pageNumberLabel = new Label { Name = "pageNumberLabel", AutoSize = true };
            flow.Controls.Add(pageNumberLabel);
            flow.Controls.Add(new Label { Text = title, AutoSize = true });
            panel.Controls.Add(flow);
            return flow;
        }

        internal static TextBox AddText(FlowLayoutPanel flow, string caption, string value, Action<string> changed, bool password = false)
        {
            flow.Controls.Add(new Label { Text = caption, AutoSize = true });
            TextBox box = new TextBox { Text = value ?? String.Empty, Width = 300, UseSystemPasswordChar = password };
            box.TextChanged += (s, e) => changed(box.Text);
            flow.Controls.Add(box);
            return box;
        }

        internal static CheckBox AddCheck(FlowLayoutPanel flow, string caption, bool value, Action<bool> changed)
        {
            CheckBox check = new CheckBox { Text = caption, Checked = value, AutoSize = true };
            check.CheckedChanged += (s, e) => changed(check.Checked);
            flow.Controls.Add(check);
            return check;
        }
    }
}
