/*
 * Runs one command line through the platform shell and blocks until it exits, returning the exit
 * code. The command goes through cmd.exe on Windows and /bin/sh on other systems. The working
 * directory falls back to the current directory when the given one does not exist.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace MELBEVEL
{
    /// <summary>
    /// 通过系统命令行执行命令
    /// </summary>
    public static class Cmd
    {
        /// <summary>
        /// 在工作目录下执行命令行（含 &gt; 与 &lt; 重定向）并等待结束；工作目录不存在时从当前目录执行，程序从PATH中查找
        /// </summary>
        /// <param name="workingDirectory">工作目录</param>
        /// <param name="command">命令行</param>
        /// <returns>命令的退出码，0 为成功</returns>
        public static int StartCmd(string workingDirectory, string command)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                info.FileName = "cmd.exe";
                info.Arguments = "/c " + command;
            }
            else
            {
                info.FileName = "/bin/sh";
                // Backslashes are doubled and double quotes are escaped before the command is
                // wrapped in quotes, so that it stays one argument after -c. For example, echo "a
                // b" becomes -c "echo \"a b\"".
                info.Arguments = "-c \"" + command.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            }
            info.WorkingDirectory = Directory.Exists(workingDirectory) ? workingDirectory : Environment.CurrentDirectory;
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            using (Process p = Process.Start(info))
            {
                // There is no timeout, so a command that never ends blocks the caller.
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
