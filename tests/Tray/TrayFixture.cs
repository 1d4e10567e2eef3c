using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.Tests.Cli;
using Xunit;

namespace Ixledor.Tests.Tray
{
    /// <summary>
    /// For a test class: the service stand-in, with a hosted Wi-Fi adapter that can share, and
    /// Debian's trayer as the tray of the test's X display. Each test starts Ixledor.exe with a
    /// folder of its own and drives it with xdotool; windows and controls are found by their
    /// text, which Mono gives their X windows as names.
    /// </summary>
    public sealed class TrayFixture : IDisposable
    {
        public const string WindowName = "^Ixledor Hotspot$";

        private readonly ServiceFixture service = new ServiceFixture("{77777777-7777-8888-9999-000000000000}\tHosted Wi-Fi\tWifiSharing\t0\t02:00:00:00:00:07\t192.168.137.1\t00:00:00:00:00:00\tConfigBand");
        private readonly Process trayer = StartTrayer();

        // Windows that other tests of this run left on the display (in-process forms): Find skips them.
        private static HashSet<string> Earlier = new HashSet<string>();

        public TrayFixture()
        {
            SkipShownWindows();
        }

        /// <summary>From now on Find skips the windows that are on the display now.</summary>
        public static void SkipShownWindows()
        {
            Earlier = new HashSet<string>(Xdo("search", "--name", ".").Split('\n'));
        }

        public void Dispose()
        {
            try
            {
                StopTrayer(trayer);
            }
            finally
            {
                service.Dispose();
            }
        }

        /// <summary>Starts trayer, again when it could not open the display (it was seen to fail so once).</summary>
        internal static Process StartTrayer()
        {
            for (int attempt = 1; ; attempt++)
            {
                Process trayer = Process.Start(new ProcessStartInfo("trayer", "--edge top --align right --widthtype pixel --width 100 --height 24 --transparent false") { UseShellExecute = false });
                if (!trayer.WaitForExit(1000) || attempt == 3)
                {
                    return trayer;
                }
            }
        }

        internal static void StopTrayer(Process trayer)
        {
            if (!trayer.HasExited)
            {
                trayer.Kill();
            }
            trayer.WaitForExit();
        }

        /// <summary>Asks the service stand-in directly.</summary>
        public static T Ask<T>(Func<IxledorWCF, T> call)
        {
            // Mono's service host now and then drops a connection that comes while a killed
            // program's connections close (the caller would wait for ever), and a first use can
            // meet one of its WCF races: a call that has no answer in 30 s, or fails so, is made
            // again on a new connection.
            for (int attempt = 1; ; attempt++)
            {
                ChannelFactory<IxledorWCF> factory = new ChannelFactory<IxledorWCF>(new NetTcpBinding(), "net.tcp://127.0.0.1:8737/IxledorWCF");
                Task<T> answer = Task.Run(() => call(factory.CreateChannel()));
                if (Task.WhenAny(answer, Task.Delay(30000)).Result != answer && attempt < 3)
                {
                    factory.Abort();
                    continue;
                }
                try
                {
                    using (factory)
                    {
                        return answer.GetAwaiter().GetResult();
                    }
                }
                catch (Exception e) when (attempt < 3 && (e is CommunicationException || e is TimeoutException))
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>Starts Ixledor.exe in the folder home and waits until its window knows the service's state.</summary>
        public static Process StartProgram(string home, params string[] args)
        {
            Process program = StartOnce(home, args);
            Assert.True(WaitFor(() => Find("^Start Hotspot$", false) != null), "the settings tab shows the stopped hotspot");
            return program;
        }

        /// <summary>Starts Ixledor.exe in the folder home, runs the job on it, then stops it.</summary>
        public static void RunProgram(string home, Action<Process> job)
        {
            Process program = StartProgram(home);
            try
            {
                job(program);
            }
            finally
            {
                Stop(program);
            }
        }

        public static Process StartOnce(string home, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + ProgramRunner.Exe("002_Ixledor", "Ixledor.exe") + "\" " + string.Join(" ", args)) { UseShellExecute = false };
            start.EnvironmentVariables["IXLEDOR_HOME"] = home;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = ProgramRunner.RegistryPath;
            return Process.Start(start);
        }

        public static void Stop(Process program)
        {
            if (!program.HasExited)
            {
                program.Kill();
            }
            program.WaitForExit();
        }

        public static string Xdo(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("xdotool", string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""))) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>The first window whose name matches the pattern (mapped ones only when visible), or null.</summary>
        public static string Find(string pattern, bool visible = true)
        {
            List<string> args = new List<string> { "search" };
            if (visible)
            {
                args.Add("--onlyvisible");
            }
            args.AddRange(new[] { "--name", pattern });
            foreach (string id in Xdo(args.ToArray()).Split('\n'))
            {
                if (id.Length > 0 && !Earlier.Contains(id))
                {
                    return id;
                }
            }
            return null;
        }

        /// <summary>Clicks the shown window of that name, at a place inside it (or below it, for a box under its caption).</summary>
        public static void Click(string pattern, int x = 8, int y = 8)
        {
            string window = null;
            Assert.True(WaitFor(() => (window = Find(pattern)) != null), "shown: " + pattern);
            Xdo("mousemove", "--window", window, x.ToString(), y.ToString(), "click", "1");
            Thread.Sleep(500);
        }

        /// <summary>Right-clicks the tray icon (the rightmost place of the tray at the top right) and presses the keys in its menu.</summary>
        public static void TrayMenu(params string[] keys)
        {
            string width = Xdo("getdisplaygeometry").Split(' ')[0];
            Xdo("mousemove", (int.Parse(width) - 12).ToString(), "12", "click", "3");
            Thread.Sleep(1500);
            foreach (string key in keys)
            {
                Xdo("key", key);
                Thread.Sleep(500);
            }
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            for (int i = 0; i < seconds * 4; i++)
            {
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(250);
            }
            return false;
        }
    }
}
