// Stand-in for the installer host's configuration controller base (WexInstaller.Core): the
// settings the host hands a server plug-in, the virtual members it overrides, and the status and
// UI change events the host listens to. Configure runs BackgroundConfigure on a BackgroundWorker.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WexInstaller.Core
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ProductConfigurationAttribute : Attribute
    {
        public ProductConfigurationAttribute(string productName, int version)
        {
            ProductName = productName;
            Version = version;
        }

        public string ProductName { get; private set; }

        public int Version { get; private set; }
    }

    public enum ConfigState { Reset, ConfigurationComplete, ConfigurationError, AbortRequested }

    public enum ConfigurationEventType { Info, Success, Warning, Error }

    public class ConfigurationStatusEventArgs : EventArgs
    {
        public ConfigurationEventType EventType { get; set; }

        public string Message { get; set; }

        public int Percent { get; set; }
    }

    public class ProductConfigurationUIChangeArgs : EventArgs
    {
        public ProductConfigurationUIChangeArgs(UserControl page)
        {
            Page = page;
        }

        public UserControl Page { get; private set; }

        public bool Show { get; set; }
    }

    public abstract class ServerProductConfigurationController
    {
        public event EventHandler<ConfigurationStatusEventArgs> ConfigurationStatusChanged;

        public event EventHandler<ProductConfigurationUIChangeArgs> UIChangeRequested;

        public event EventHandler ConfigurationEnded;

        private int lastPercent;

        public ProductElement Owner { get; set; }

        public ConfigState CurrentState { get; set; }

        public int Port { get; set; }

        public bool EnableTCPIP { get; set; }

        public string RootPassword { get; set; }

        public bool RemoveDataDirectory { get; set; }

        public abstract int NumPages { get; }

        public abstract UserControl[] Pages { get; }

        public abstract string ConfigurationOption { get; }

        public abstract bool IsRunning { get; }

        public abstract string DataDir { get; set; }

        public abstract void Initialize(bool afterInstallation);

        public virtual void PreAction()
        {
        }

        public virtual void PostAction()
        {
        }

        public virtual bool AddUser(String[] userArray)
        {
            return false;
        }

        public virtual bool SetConfigurationValue(String[] pair)
        {
            if (pair == null || pair.Length == 0)
            {
                return false;
            }
            string val = (pair.Length < 2) ? "" : pair[1];
            bool b;
            int i;
            switch (pair[0].ToLowerInvariant())
            {
                case "port":
                    if (!int.TryParse(val, out i))
                    {
                        return false;
                    }
                    Port = i;
                    return true;
                case "enabletcpip":
                    if (!bool.TryParse(val, out b))
                    {
                        return false;
                    }
                    EnableTCPIP = b;
                    return true;
                case "passwd":
                    RootPassword = val;
                    return true;
                case "removedatadir":
                    if (!bool.TryParse(val, out b))
                    {
                        return false;
                    }
                    RemoveDataDirectory = b;
                    return true;
            }
            return false;
        }

        /// <summary>Runs BackgroundConfigure on a worker thread; ConfigurationEnded is raised when it is done.</summary>
        public void Configure()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += BackgroundConfigure;
            worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    Logger.LogException(e.Error);
                    CurrentState = ConfigState.ConfigurationError;
                }
                else if (CurrentState != ConfigState.ConfigurationError && CurrentState != ConfigState.AbortRequested)
                {
                    CurrentState = ConfigState.ConfigurationComplete;
                }
                ConfigurationEnded?.Invoke(this, EventArgs.Empty);
            };
            worker.RunWorkerAsync();
        }

        protected abstract void BackgroundConfigure(object sender, DoWorkEventArgs e);

        protected void ReportStatus(ConfigurationEventType type, string message, int percent)
        {
            lastPercent = percent;
            Logger.LogInformation(String.Format("{0} {1}% {2}", type, percent, message));
            ConfigurationStatusChanged?.Invoke(this, new ConfigurationStatusEventArgs { EventType = type, Message = message, Percent = percent });
        }

        protected void ReportError(string message)
        {
            CurrentState = ConfigState.ConfigurationError;
            Logger.LogError(message);
            ConfigurationStatusChanged?.Invoke(this, new ConfigurationStatusEventArgs { EventType = ConfigurationEventType.Error, Message = message, Percent = lastPercent });
        }

        protected void MakeUIChangeRequest(ProductConfigurationUIChangeArgs args, bool show)
        {
            args.Show = show;
            UIChangeRequested?.Invoke(this, args);
        }
    }
}
