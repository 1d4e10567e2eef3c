using System;
using System.Diagnostics;
using System.IO;
using Ixledor.Library;
using Xunit;

namespace Ixledor.Tests.Plugins
{
    /// <summary>
    /// The service stand-in as its start command runs it, with the plug-ins installed as the README
    /// says: 003's build output (with 011 and the libraries) in Plugins/s1249669089/ and the
    /// dashboard's page in Plugins/s1249652415/web/ of its own IXLEDOR_HOME.
    /// </summary>
    public sealed class PluginServiceFixture : IDisposable
    {
        public const string Ethernet = "{11111111-2222-3333-4444-555555555555}", EthernetGateway = "aa:bb:cc:dd:ee:01";

        public readonly string Home = ProgramRunner.NewTempFolder();
        private readonly Process process;

        public PluginServiceFixture()
        {
            Install(Path.Combine(Home, "Plugins", TrayFolder), Path.Combine(Home, "Plugins", "s1249652415"));
            string clients = Path.Combine(Home, "clients.txt"), adapters = Path.Combine(Home, "adapters.txt");
            File.WriteAllText(clients, "");
            File.WriteAllLines(adapters, new[]
            {
                Ethernet + "\tEthernet\tWan\t1\t00:11:22:33:44:55\t192.168.1.20\t" + EthernetGateway,
                "{66666666-7777-8888-9999-000000000000}\tWi-Fi\tWiFi\t0\t00:11:22:33:44:66\t10.0.0.5\taa:bb:cc:dd:ee:02",
            });
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + ProgramRunner.Exe("stubs/IxledorService", "IxledorService.exe") + "\" \"" + clients + "\" \"" + adapters + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables[Directories.BaseVariable] = Home;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = ProgramRunner.RegistryPath;
            process = Process.Start(start);
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            Assert.Equal("ready", process.StandardOutput.ReadLine());
        }

        /// <summary>The tray program's plug-in folder (StringLookup 1249669089), which the stand-in loads too.</summary>
        public const string TrayFolder = "s1249669089";

        /// <summary>Copies 003's build output into the plug-in folder and its web page into web/ of the other.</summary>
        public static void Install(string plugins, string product)
        {
            string output = Path.GetDirectoryName(ProgramRunner.Exe("003_Ixledor", "Ixledor.Dispatch.dll"));
            Directory.CreateDirectory(plugins);
            foreach (string file in Directory.GetFiles(output))
            {
                if (file.EndsWith(".dll") || file.EndsWith(".exe"))
                {
                    File.Copy(file, Path.Combine(plugins, Path.GetFileName(file)), true);
                }
            }
            Directory.CreateDirectory(Path.Combine(product, "web"));
            File.Copy(Path.Combine(output, "web", "index.html"), Path.Combine(product, "web", "index.html"), true);
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
