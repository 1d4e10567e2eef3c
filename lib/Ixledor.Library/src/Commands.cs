using System;
using System.Diagnostics;

namespace Ixledor.Library
{
    /// <summary>
    /// Starts programs and documents. ExecuteCommand waits for the program (at most timeout ms,
    /// 0 for no limit) and returns its exit code, or -1 when it cannot start or runs too long.
    /// </summary>
    public static class Commands
    {
        public static int ExecuteCommand(string command, string arguments, int timeout, bool noWindow)
        {
            string output = null;
            return Execute(command, arguments, null, timeout, noWindow, false, ref output);
        }

        public static int ExecuteCommand(string command, ref string output, string workingDirectory, int timeout, bool noWindow)
        {
            return Execute(command, null, workingDirectory, timeout, noWindow, true, ref output);
        }

        /// <summary>Opens a file, program or document without waiting; failures throw.</summary>
        public static void Start(string fileName, string arguments, string workingDirectory)
        {
            ProcessStartInfo start = new ProcessStartInfo(fileName, arguments ?? string.Empty);
            if (!string.IsNullOrEmpty(workingDirectory))
            {
                start.WorkingDirectory = workingDirectory;
            }
            Process.Start(start);
        }

        /// <summary>Opens the URL in the browser; false when that fails.</summary>
        public static bool LaunchUrl(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static int Execute(string command, string arguments, string workingDirectory, int timeout, bool noWindow, bool capture, ref string output)
        {
            ProcessStartInfo start = new ProcessStartInfo(command, arguments ?? string.Empty)
            {
                UseShellExecute = false,
                CreateNoWindow = noWindow,
                RedirectStandardOutput = capture,
            };
            if (!string.IsNullOrEmpty(workingDirectory))
            {
                start.WorkingDirectory = workingDirectory;
            }
            try
            {
                using (Process process = Process.Start(start))
                {
                    if (capture)
                    {
                        output = process.StandardOutput.ReadToEnd();
                    }
                    if (!process.WaitForExit(timeout > 0 ? timeout : -1))
                    {
                        process.Kill();
                        return -1;
                    }
                    return process.ExitCode;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
