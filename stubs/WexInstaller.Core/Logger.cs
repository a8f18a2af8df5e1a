// Stand-in for the installer host's logger and configuration paths (WexInstaller.Core): log lines
// go to System.Diagnostics.Trace; the template and role definition files sit beside the program.
using System;
using System.Diagnostics;
using System.IO;

namespace WexInstaller.Core
{
    public static class Logger
    {
        public static void LogInformation(string message)
        {
            Trace.WriteLine("INFO: " + message);
        }

        public static void LogError(string message)
        {
            Trace.WriteLine("ERROR: " + message);
        }

        public static void LogException(Exception e)
        {
            Trace.WriteLine("EXCEPTION: " + e);
        }
    }

    public static class InstallerConfiguration
    {
        static InstallerConfiguration()
        {
            TemplateBaseName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "my-template{0}.ini");
            RoleDefinitions = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RoleDefinitions.xml");
        }

        /// <summary>Template path with {0} for a version suffix such as "-5.5".</summary>
        public static string TemplateBaseName { get; set; }

        public static string RoleDefinitions { get; set; }
    }
}
