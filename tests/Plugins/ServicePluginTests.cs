using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Ixledor.Dispatch;
using Ixledor.Tests.Cli;
using Xunit;

namespace Ixledor.Tests.Plugins
{
    /// <summary>The service side of 003 and 011, hosted by the service stand-in on http://127.0.0.1:9330/.</summary>
    public class ServicePluginTests : IClassFixture<PluginServiceFixture>
    {
        private const string StartSharing = "s2140607890", StopSharing = "s2140608266";
        private readonly PluginServiceFixture service;

        public ServicePluginTests(PluginServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void InterfacePluginLogsInWhenSharingStartsAndOutWhenItStops()
        {
            Assert.Equal(0, CommandLineRunnerTests.Run(StartSharing).Code);
            Assert.Equal(2, SwitchdOps.getState());
            Assert.Equal("hub", SwitchdOps.getRole());
            Assert.True(SwitchdOps.getInternetConnected());
            Assert.Equal(0, CommandLineRunnerTests.Run(StopSharing).Code);
            Assert.Equal(0, SwitchdOps.getState());
        }

        [Fact]
        public void SwitchdOpsReachTheDaemon()
        {
            SwitchdOps.setUser("ann");
            SwitchdOps.setServer("switch.example", 5222);
            Assert.Equal("ann@switch.example", SwitchdOps.getUser() + "@" + SwitchdOps.getDomain());
            SwitchdOps.restart();
            Assert.Equal(2, SwitchdOps.getState());
            SwitchdOps.connect("hub1");
            Assert.Equal(new[] { "hub1" }, SwitchdOps.getCurrentConnections());
            Assert.Equal("hub1", SwitchdOps.getTunnelConnections().Single()["hub"]);
            SwitchdOps.exit();
            Assert.Equal(0, SwitchdOps.getState());
            Assert.Empty(SwitchdOps.getRoster());
            // Dispatch answers that it dispatches nothing: no licence lets it start.
            Assert.False(Switchboard.DispatchProxy.IsActive());
        }

        [Fact]
        public void DispatchAnswersItsCallsAndRefusesTheLicensedOnes()
        {
            IDispatchCallsProxy dispatch = Ixledor.Plugin.Comms.Proxy.GetProxyFor<IDispatchCallsProxy>("dispatch");
            TimestampedInterfaceData adapters = dispatch.GetAdapters(0);
            Assert.Equal(new[] { "Ethernet", "Wi-Fi" }, adapters.adapters.Select(a => a.Name));
            Assert.Equal(PluginServiceFixture.EthernetGateway, adapters.adapters[0].GwMac);
            Assert.Null(dispatch.GetAdapters(adapters.timeStamp).adapters);
            Assert.Equal(new[] { PluginServiceFixture.Ethernet }, dispatch.GetAdaptersActive());

            Assert.Equal("You do not have access to multiple connection feature.", dispatch.EnableClientAggregation());
            dispatch.SetMetricLatencyEnabled(false);
            Assert.True(dispatch.GetAllMetricSettings().metricLatencyEnabled);
            Assert.False(dispatch.SetUserDefinedUsageLimit(PluginServiceFixture.Ethernet, PluginServiceFixture.EthernetGateway, 500, 1));
            Assert.Empty(dispatch.GetUserDefinedUsageLimits());
            dispatch.AddApplicationFilter("/usr/bin/app", Ixledor.NAT.DispatchControl.PathSelector.PATHONLY, PluginServiceFixture.Ethernet);
            Assert.Empty(dispatch.GetDispatchApplicationData());
            DispatchInfo info = dispatch.GetAllDispatchInfo();
            Assert.Equal("0", info.LicenseState);
            Assert.Empty(info.Allowed);

            // Settings without a licence feature are kept and saved.
            dispatch.SetStartupResume(StartupMode.ALWAYS);
            Assert.Equal(StartupMode.ALWAYS, dispatch.StartupResume());
            Assert.Contains("<startupResumePolicy>2</startupResumePolicy>", File.ReadAllText(Path.Combine(service.Home, "Settings", "s1249652415", "Dispatch.xml")));

            // A gateway MAC that is not six hex fields fails the call.
            Assert.Throws<Exception>(() => dispatch.GetDispatchInterfaceState(PluginServiceFixture.Ethernet, "aa:bb"));

            // Analytics events go to 001's report queue in the cache folder.
            dispatch.reportDispatchEvent("Dashboard", "opened", 3);
            string queue = Path.Combine(service.Home, "Cache", "s1249652398", "fb");
            Stopwatch watch = Stopwatch.StartNew();
            while (!(File.Exists(queue) && File.ReadAllText(queue).Contains("Dashboard")) && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(100);
            }
            Assert.Contains("opened", File.ReadAllText(queue));
        }

        [Fact]
        public void ServesTheDashboardAndTheOAuthCallbacks()
        {
            using (WebClient web = new WebClient())
            {
                Assert.Contains("dispatch.GetAllInfo", web.DownloadString("http://127.0.0.1:9330/DispatchWebServer/"));
                Assert.Equal("text/html", web.ResponseHeaders["Content-Type"]);
                Assert.Contains("unable to link", web.DownloadString("http://127.0.0.1:9330/FacebookAuth?code=abc"));
                Assert.Contains("unable to link", web.DownloadString("http://127.0.0.1:9330/TwitterAuth?oauth_token=t&oauth_verifier=v"));
                WebException missing = Assert.Throws<WebException>(() => web.DownloadString("http://127.0.0.1:9330/DispatchWebServer/missing.html"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
                missing = Assert.Throws<WebException>(() => web.DownloadString("http://127.0.0.1:9330/nothing"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
            }
        }
    }
}
