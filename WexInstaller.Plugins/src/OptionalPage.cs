namespace WexInstaller.Plugins
{
    /// <summary>
    /// Wizard pages the user can add to a new configuration.
    /// </summary>
    public enum OptionalPage
    {
        Logs
    }
}
