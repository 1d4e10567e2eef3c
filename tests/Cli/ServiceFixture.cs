using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Ixledor.Tests.Cli
{
    /// <summary>The service stand-in, started once for a test class with the clients and adapters it writes.</summary>
    public sealed class ServiceFixture : IDisposable
    {
        public const string EthernetGuid = "{11111111-2222-3333-4444-555555555555}", WifiGuid = "{66666666-7777-8888-9999-000000000000}";

        private readonly Process process;

        public ServiceFixture() : this(new string[0])
        {
        }

        /// <summary>With more adapters after the two above, one line each as the stand-in reads them.</summary>
        internal ServiceFixture(params string[] moreAdapters)
        {
            string folder = ProgramRunner.NewTempFolder();
            string clients = Path.Combine(folder, "clients.txt"), adapters = Path.Combine(folder, "adapters.txt");
            File.WriteAllLines(clients, new[]
            {
                "aa:bb:cc:00:00:01\t192.168.137.10\tlaptop\tCONNECTED",
                "aa:bb:cc:00:00:02\t192.168.137.11\tphone\tDISCONNECTED",
                "aa:bb:cc:00:00:03\t192.168.137.12\ttablet\tCONNECTED",
            });
            File.WriteAllLines(adapters, new[] { EthernetGuid + "\tEthernet\tWan\t1\t00:11:22:33:44:55\t192.168.1.20", WifiGuid + "\tWi-Fi\tWiFi\t0" }.Concat(moreAdapters));
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + ProgramRunner.Exe("stubs/IxledorService", "IxledorService.exe") + "\" \"" + clients + "\" \"" + adapters + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = folder;
            process = Process.Start(start);
            Assert.Equal("ready", process.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
