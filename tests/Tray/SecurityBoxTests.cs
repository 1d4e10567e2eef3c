using System.Diagnostics;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.Tests.Cli;
using Xunit;

namespace Ixledor.Tests.Tray
{
    /// <summary>The clients tab's security box of Ixledor.exe, started as its start command starts it.</summary>
    public class SecurityBoxTests : IClassFixture<TrayFixture>
    {
        [Fact]
        public void TheSecurityBoxShowsTheAdBlockerAndThatTheSharedConnectionIsNoVpn()
        {
            TrayFixture.Ask(service => { service.SetAdBlocking(true); return 0; });
            TrayFixture.Ask(service => service.StartWith(new HotspotSettings { ssid = "Cafe", password = "password1", internetGuid = ServiceFixture.EthernetGuid, currentAPGuid = string.Empty }));
            Stopwatch started = Stopwatch.StartNew();
            while (TrayFixture.Ask(service => service.GetStatus()) != SharingStatus.SHARING)
            {
                Assert.True(started.Elapsed.TotalSeconds < 30, "the stand-in shares");
                System.Threading.Thread.Sleep(250);
            }
            Process program = TrayFixture.StartOnce(ProgramRunner.NewTempFolder());
            try
            {
                // A running hotspot opens the clients tab; the tray menu's first item shows the window.
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^Stop Hotspot$", false) != null, 60), "the window knows the running hotspot");
                TrayFixture.TrayMenu("Down", "Return");
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^Ad blocker: on$") != null), "the ad blocker is on");
                Assert.NotNull(TrayFixture.Find("^Trackers blocked: 0 \\(all time: 0\\)$"));
                // The shared connection's adapter (the first of this machine's, loopback) is no
                // VPN; the public address lookup's address is hidden, so it fails and shows none.
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^Exposed$") != null), "the privacy status says exposed");
                Assert.NotNull(TrayFixture.Find("^Get secured$"));
                Assert.Null(TrayFixture.Find("^Secure$"));
            }
            finally
            {
                TrayFixture.Stop(program);
                TrayFixture.Ask(service => service.Stop());
            }
        }
    }
}
