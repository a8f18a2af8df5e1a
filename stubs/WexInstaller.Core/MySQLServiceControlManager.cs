// Stand-in for the installer host's Windows service manager wrapper (WexInstaller.Core). It keeps
// the services it is given for this process, starts one by running the program its command line
// names with its --defaults-file, and tracks and stops it by process. The command line is in the
// Windows form: backslashes are path separators, "bin\mysqld" may be "bin/mysqld.exe" on disk,
// and the trailing service name is for the Windows service, not for the server.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;

namespace WexInstaller.Core
{
    public class MySQLServiceControlManager
    {
        private class Service
        {
            public string BinaryPath;
            public Process Process;
        }

        private static readonly Dictionary<string, Service> services = new Dictionary<string, Service>(StringComparer.OrdinalIgnoreCase);

        public bool ServiceExists(string name)
        {
            lock (services)
            {
                return name != null && services.ContainsKey(name);
            }
        }

        public void Add(string name, string displayName, string binaryPath, string account, string password, bool autoStart)
        {
            lock (services)
            {
                services[name] = new Service { BinaryPath = binaryPath };
            }
        }

        public void Update(string name, string binaryPath, string account, string password, bool autoStart)
        {
            Service s = Get(name);
            s.BinaryPath = binaryPath;
        }

        public string BinaryPath(string name)
        {
            return ServiceExists(name) ? Get(name).BinaryPath : String.Empty;
        }

        /// <summary>The service whose program lies under the install location, or null.</summary>
        public string FindServiceName(string installLocation)
        {
            lock (services)
            {
                foreach (KeyValuePair<string, Service> s in services)
                {
                    if (s.Value.BinaryPath.TrimStart('"').StartsWith(installLocation, StringComparison.OrdinalIgnoreCase))
                    {
                        return s.Key;
                    }
                }
            }
            return null;
        }

        public ServiceControllerStatus GetServiceStatus(string name)
        {
            Service s = Get(name);
            return s.Process != null && !s.Process.HasExited ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
        }

        /// <summary>Starts the service's program and returns once it takes connections.</summary>
        public void Start(string name)
        {
            if (GetServiceStatus(name) == ServiceControllerStatus.Running)
            {
                return;
            }
            Service s = Get(name);
            Match m = Regex.Match(s.BinaryPath.Replace('\\', '/'), "^\"(?<exe>[^\"]+)\"(?<args>.*?)\\s*" + Regex.Escape(name) + "$");
            if (!m.Success)
            {
                throw new InvalidOperationException("Cannot read the command line of service " + name);
            }
            string exe = m.Groups["exe"].Value;
            if (!File.Exists(exe) && File.Exists(exe + ".exe"))
            {
                exe += ".exe";
            }
            string args = m.Groups["args"].Value.Trim();
            // A server started by root must be told to run as root.
            if (Environment.UserName == "root")
            {
                args += " --user=root";
            }
            ProcessStartInfo info = new ProcessStartInfo(exe, args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            s.Process = Process.Start(info);
            s.Process.BeginOutputReadLine();
            s.Process.BeginErrorReadLine();

            Match file = Regex.Match(args, "--defaults-file=\"?(?<file>[^\"]+)\"?");
            Dictionary<string, string> settings = IniTemplate.Read(file.Groups["file"].Value);
            string socket, port;
            settings.TryGetValue("socket", out socket);
            settings.TryGetValue("port", out port);
            for (int i = 0; i < 600 && !IsReady(socket, port); i++)
            {
                if (s.Process.HasExited)
                {
                    throw new InvalidOperationException(String.Format("Service {0} stopped at start with code {1}", name, s.Process.ExitCode));
                }
                Thread.Sleep(100);
            }
        }

        public void Stop(string name)
        {
            Service s = Get(name);
            if (s.Process == null)
            {
                return;
            }
            if (!s.Process.HasExited)
            {
                // A shutdown request, as the service manager sends one; the server ends cleanly.
                Process.Start("kill", "-TERM " + s.Process.Id).WaitForExit();
                if (!s.Process.WaitForExit(60000))
                {
                    s.Process.Kill();
                }
            }
            s.Process = null;
        }

        public void Restart(string name)
        {
            Stop(name);
            Start(name);
        }

        private static bool IsReady(string socket, string port)
        {
            if (!String.IsNullOrEmpty(socket))
            {
                return File.Exists(socket);
            }
            int p;
            if (!int.TryParse(port, out p))
            {
                return true;
            }
            try
            {
                using (TcpClient c = new TcpClient())
                {
                    c.Connect("127.0.0.1", p);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static Service Get(string name)
        {
            lock (services)
            {
                Service s;
                if (name == null || !services.TryGetValue(name, out s))
                {
                    throw new InvalidOperationException("Service " + name + " was not found on this computer.");
                }
                return s;
            }
        }
    }
}
