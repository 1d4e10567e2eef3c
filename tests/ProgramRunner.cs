using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Ixledor.Tests
{
    /// <summary>Runs a built program under Mono the way the README's start command does.</summary>
    internal static class ProgramRunner
    {
        private static readonly string TestFolder = Path.GetDirectoryName(typeof(ProgramRunner).Assembly.Location);

        public static readonly string Root = FindRoot();

        // The configuration the tests were built in, e.g. bin/Debug/net48.
        private static readonly string OutputFolder = Path.Combine("bin", new DirectoryInfo(TestFolder).Parent.Name, "net48");

        /// <summary>A temporary registry for this test run, shared with the programs it starts.</summary>
        public static readonly string RegistryPath = NewTempFolder();

        static ProgramRunner()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegistryPath);
        }

        public static string NewTempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ixledor-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Exe(string part, string name)
        {
            return Path.Combine(Root, part, OutputFolder, name);
        }

        public static (int Code, string Output) Run(string exe, IDictionary<string, string> env, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Join(" ", new[] { exe }.Concat(args).Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = RegistryPath;
            foreach (KeyValuePair<string, string> pair in env ?? new Dictionary<string, string>())
            {
                start.EnvironmentVariables[pair.Key] = pair.Value;
            }
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output.Replace("\r\n", "\n"));
            }
        }

        private static string FindRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(TestFolder);
            while (!File.Exists(Path.Combine(dir.FullName, "Ixledor.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
