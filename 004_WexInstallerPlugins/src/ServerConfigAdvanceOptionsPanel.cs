using System;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller.Plugins
{
    /// <summary>
    /// Optional Logs page: the error, general, slow query and binary logs.
    /// </summary>
    public class ServerConfigAdvanceOptionsPanel : InstallerPanel
    {
        private ServerConfigurationController controller;
        private Label pageNumberLabel;

        public ServerConfigAdvanceOptionsPanel(ServerConfigurationController controller)
        {
            this.controller = controller;
            FlowLayoutPanel flow = PanelControls.Create(this, "Logging Options", out pageNumberLabel);

            PanelControls.AddText(flow, "Error log", controller.ErrorLogFileName, v => controller.ErrorLogFileName = v);
            PanelControls.AddCheck(flow, "General log", controller.EnableGeneralLog, v => controller.EnableGeneralLog = v);
            PanelControls.AddText(flow, "General log file", controller.GeneralQueryLogFileName, v => controller.GeneralQueryLogFileName = v);
            PanelControls.AddCheck(flow, "Slow query log", controller.EnableSlowQueryLog, v => controller.EnableSlowQueryLog = v);
            PanelControls.AddText(flow, "Slow query log file", controller.SlowQueryLogFileName, v => controller.SlowQueryLogFileName = v);
            PanelControls.AddText(flow, "Slow query time (seconds)", controller.SlowQueryTime.ToString(), v =>
            {
                int seconds;
                if (int.TryParse(v, out seconds))
                {
                    controller.SlowQueryTime = seconds;
                }
            });
            PanelControls.AddCheck(flow, "Binary log", controller.EnableBinLog, v => controller.EnableBinLog = v);
            PanelControls.AddText(flow, "Binary log file base", controller.BinLogFileNameBase, v => controller.BinLogFileNameBase = v);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                controller.UpdateTabCount();
                pageNumberLabel.Text = controller.GetPageNumberLabel(this, OptionalPage.Logs);
            }
        }
    }
}
