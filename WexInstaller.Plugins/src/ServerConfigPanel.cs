/*
 * Base for wizard pages that stack captioned rows in one top-down column, under a page-number
 * label and a title. Each row's change event passes its new value to a callback, which the
 * subclass uses to write into the shared controller. Each time the page is shown, it asks the
 * controller to refresh its tab count and then rebuilds the page-number label.
 */
using System;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// A page of the plug-in's wizard: each row writes its value back to the controller as it
    /// changes, and the page-number label is brought up to date whenever the page is shown.
    /// </summary>
    public abstract class ServerConfigPanel : InstallerPanel
    {
        protected readonly ServerConfigurationController controller;
        protected readonly FlowLayoutPanel flow;
        private readonly Label pageNumberLabel;
        /// <summary>
        /// Null for pages with no OptionalPage value; it is passed unchanged to GetPageNumberLabel.
        /// </summary>
        private readonly OptionalPage? optionalPage;

        protected ServerConfigPanel(ServerConfigurationController controller, string title, OptionalPage? optionalPage = null)
        {
            this.controller = controller;
            this.optionalPage = optionalPage;
            flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            pageNumberLabel = new Label { Name = "pageNumberLabel", AutoSize = true };
            // Added first, so it sits above the title in the single column kept by WrapContents
            // false.
            flow.Controls.Add(pageNumberLabel);
            flow.Controls.Add(new Label { Text = title, AutoSize = true });
            Controls.Add(flow);
        }

        protected TextBox AddText(string caption, string value, Action<string> changed, bool password = false)
        {
            flow.Controls.Add(new Label { Text = caption, AutoSize = true });
            TextBox box = new TextBox { Text = value ?? String.Empty, Width = 300, UseSystemPasswordChar = password };
            // Text is set in the initializer before this handler is attached, so the starting
            // value does not fire changed.
            box.TextChanged += (s, e) => changed(box.Text);
            flow.Controls.Add(box);
            return box;
        }

        /// <summary>A text row whose value is written back only while it reads as a whole number.</summary>
        protected void AddNumber(string caption, int value, Action<int> changed)
        {
            AddText(caption, value.ToString(), v =>
            {
                int number;
                // Text that does not parse leaves the last number in place: typing 8080 reports 8,
                // 80, 808 and 8080, and deleting back to empty leaves 8.
                if (int.TryParse(v, out number))
                {
                    changed(number);
                }
            });
        }

        protected CheckBox AddCheck(string caption, bool value, Action<bool> changed)
        {
            CheckBox check = new CheckBox { Text = caption, Checked = value, AutoSize = true };
            check.CheckedChanged += (s, e) => changed(check.Checked);
            flow.Controls.Add(check);
            return check;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // Runs each time the page becomes visible, so the label is recomputed on every
                // showing; hiding does nothing.
                controller.UpdateTabCount();
                pageNumberLabel.Text = controller.GetPageNumberLabel(this, optionalPage);
            }
        }
    }
}
