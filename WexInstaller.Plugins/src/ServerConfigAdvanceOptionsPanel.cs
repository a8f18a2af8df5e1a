/*
 * Builds the optional Logs page. Each row is seeded from the controller's current value and writes
 * edits back through its setter lambda, so the controller holds all the state and the page keeps
 * none. Unlike the other pages, this one passes OptionalPage.Logs to the base class. That ties it
 * to the "Show advanced options" check box, which adds or removes Logs from the controller's
 * optional pages.
 */
namespace WexInstaller.Plugins
{
    /// <summary>
    /// Optional Logs page: the error, general, slow query and binary logs.
    /// </summary>
    public class ServerConfigAdvanceOptionsPanel : ServerConfigPanel
    {
        public ServerConfigAdvanceOptionsPanel(ServerConfigurationController controller)
            : base(controller, "Logging Options", OptionalPage.Logs)
        {
            AddText("Error log", controller.ErrorLogFileName, v => controller.ErrorLogFileName = v);
            AddCheck("General log", controller.EnableGeneralLog, v => controller.EnableGeneralLog = v);
            AddText("General log file", controller.GeneralQueryLogFileName, v => controller.GeneralQueryLogFileName = v);
            AddCheck("Slow query log", controller.EnableSlowQueryLog, v => controller.EnableSlowQueryLog = v);
            AddText("Slow query log file", controller.SlowQueryLogFileName, v => controller.SlowQueryLogFileName = v);
            // The slow query time is the only numeric row on this page; the others are check boxes
            // or text.
            AddNumber("Slow query time (seconds)", controller.SlowQueryTime, v => controller.SlowQueryTime = v);
            AddCheck("Binary log", controller.EnableBinLog, v => controller.EnableBinLog = v);
            AddText("Binary log file base", controller.BinLogFileNameBase, v => controller.BinLogFileNameBase = v);
        }
    }
}
