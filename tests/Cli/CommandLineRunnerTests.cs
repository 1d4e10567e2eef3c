using System;
using System.Linq;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixledor.Tests.Cli
{
    /// <summary>The service CLI's jobs, run through its start command against the service stand-in.</summary>
    public class CommandLineRunnerTests : IClassFixture<ServiceFixture>
    {
        // Command and option words are hidden strings, typed as the tokens of the accessor stand-in.
        internal const string Status = "s2140612732", Info = "s2140613162", Adapters = "s2140613182", Settings = "s2140607981", Clients = "s2140612872";
        private const string Start = "s2140607890", Stop = "s2140608266", Range = "s2140613082", Resume = "s2140607685", Dns = "s2140613050";
        private const string LowData = "s2140607769", Ipv6Routing = "s2140607854", Ipv6Bridge = "s2140613343", Stealth = "s2140608260", Client = "s2140614387";
        private const string Yes = "s2140614559", No = "s2140614534", None = "s2140614536", Connected = "s2140613706", Disconnected = "s2140613732";
        private const string Ssid = "s2140611150", Internet = "s2140611168", Adapter = "s2140611073", GamingMode = "s2140611558", Gaming = "s2140611331";
        private const string InternetAccess = "s2140611361", LocalAccess = "s2140611520", StaticIp = "s2140611504";

        internal static (int Code, string Output) Run(params string[] args)
        {
            var result = ProgramRunner.Run(ProgramRunner.Exe("012_part", "CommandLineRunner.exe"), null, args);
            return (result.Code, result.Output.TrimEnd('\n'));
        }

        private static JToken Json(params string[] args)
        {
            return JToken.Parse(Run(args).Output);
        }

        private static void AssertSucceeds(params string[] args)
        {
            Assert.Equal((0, "{\"res\":true,\"err\":null}"), Run(args));
        }

        private static void AssertFails(string errorText, params string[] args)
        {
            var result = Run(args);
            Assert.Equal(1, result.Code);
            Assert.Equal(errorText, (string)JToken.Parse(result.Output)["err"]["errorText"]);
        }

        [Fact]
        public void ShowsInfoAdaptersAndSettings()
        {
            Assert.Equal(System.Net.Dns.GetHostName(), (string)Json(Info)["hostName"]);
            Assert.Equal("Ethernet", (string)Json(Info)["upstreamInterface"]["Name"]);
            Assert.Equal(new[] { "Ethernet", "Wi-Fi" }, Json(Adapters).Select(a => (string)a["Name"]));
            Assert.Equal(ServiceFixture.EthernetGuid, (string)Json(Adapters)[0]["Guid"]);
            Assert.Equal(new[] { "00:11:22:33:44:55", "192.168.1.20" }, new[] { (string)Json(Adapters)[0]["Mac"], (string)Json(Adapters)[0]["Ip"] });
            Assert.NotNull(Json(Settings)["ssid"]);
        }

        [Fact]
        public void ListsClientsFilteredByState()
        {
            Assert.Equal(new[] { "laptop", "phone", "tablet" }, Json(Clients).Select(c => (string)c["hostname"]));
            Assert.Equal(new[] { "laptop", "tablet" }, Json(Clients, Connected).Select(c => (string)c["hostname"]));
            Assert.Equal(new[] { "phone" }, Json(Clients, Disconnected, Disconnected).Select(c => (string)c["hostname"]));
            Assert.Equal(1, Run(Clients, Connected, Disconnected).Code);
        }

        [Fact]
        public void StartAppliesTheSettingsAndWaitsUntilRunningThenStopWaitsUntilStopped()
        {
            AssertSucceeds(Start, Ssid, "TestNet", Adapter, ServiceFixture.WifiGuid.ToUpperInvariant());
            Assert.Equal(SharingStatus.SHARING, Enum.Parse(typeof(SharingStatus), Run(Status).Output));
            Assert.Equal("TestNet", (string)Json(Settings)["ssid"]);
            Assert.Equal(ServiceFixture.WifiGuid, (string)Json(Settings)["currentAPGuid"]);
            AssertSucceeds(Stop);
            Assert.Equal(SharingStatus.STOPPED, Enum.Parse(typeof(SharingStatus), Run(Status).Output));
            // A second stop is refused by the service, and the CLI hands on its answer.
            Assert.Equal(1, Run(Stop).Code);
        }

        [Fact]
        public void StartRejectsSettingsWithoutAValueOrForAnUnknownAdapter()
        {
            AssertFails("s2140611280" + Ssid, Start, Ssid);
            AssertFails("s2140613926{00000000-0000-0000-0000-000000000001}s2140614099", Start, Internet, "{00000000-0000-0000-0000-000000000001}");
            Assert.Equal(SharingStatus.STOPPED, Enum.Parse(typeof(SharingStatus), Run(Status).Output));
        }

        [Fact]
        public void SetsAndClearsTheIpRange()
        {
            AssertSucceeds(Range, "10.1.2.1");
            Assert.Equal("10.1.2.1", Run(Range).Output);
            Assert.Equal(1, Run(Range, "10.1.2").Code);
            Assert.Equal("10.1.2.1", Run(Range).Output);
            AssertSucceeds(Range, None.ToUpperInvariant());
            Assert.Equal(None, Run(Range).Output);
        }

        [Fact]
        public void SetsTheStartupResumeModeByName()
        {
            AssertSucceeds(Resume, "s2140607645");
            Assert.Equal("s2140607645", Run(Resume).Output);
            AssertFails("s2140614006bogus" + "s2140608331", Resume, "bogus");
            Assert.Equal("s2140607645", Run(Resume).Output);
        }

        [Fact]
        public void SetsDnsServersByListOrPresetAndShowsTheirStatus()
        {
            AssertSucceeds(Dns, "1.1.1.1,", "8.8.8.8");
            Assert.Equal("1.1.1.1s21406144158.8.8.8", Run(Dns).Output);
            Assert.Equal("1.1.1.1s21406144158.8.8.8", (string)Json(Dns, Status)["s2140612614"]);
            AssertFails("s21406145131.2.3s2140611112", Dns, "1.2.3");
            AssertSucceeds(Dns, "s2140612805");
            Assert.Equal("s2140612805s2140612725s2140612852s2140633474", Run(Dns).Output);
        }

        [Theory]
        [InlineData(LowData)]
        [InlineData(Stealth)]
        public void TurnsASettingOnAndOffByYesOrNo(string command)
        {
            AssertSucceeds(command, Yes.ToUpperInvariant());
            Assert.Equal(Yes, Run(command).Output);
            AssertFails("s2140614006maybe" + "s2140613374", command, "maybe");
            AssertSucceeds(command, No);
            Assert.Equal(No, Run(command).Output);
        }

        [Fact]
        public void Ipv6RoutingShowsStealthModeOnlyWhileRouted()
        {
            AssertSucceeds(Stealth, Yes);
            AssertSucceeds(Ipv6Routing, No);
            Assert.False((bool)Json(Ipv6Routing)["stealth"]);
            AssertSucceeds(Ipv6Routing, Yes);
            Assert.True((bool)Json(Ipv6Routing)["routed"]);
            Assert.True((bool)Json(Ipv6Routing)["stealth"]);
            AssertSucceeds(Stealth, No);
        }

        [Fact]
        public void TurnsTheIpv6BridgeOnAndOffAndShowsItsStatusWhileSharing()
        {
            AssertSucceeds(Ipv6Bridge, Yes);
            Assert.Equal("on", Run(Ipv6Bridge).Output);
            // While sharing, the bridge's status: its adapter's name and the service's JSON of it.
            AssertSucceeds(Start, Ssid, "TestNet", Adapter, ServiceFixture.WifiGuid);
            try
            {
                Assert.Equal("192.168.1.20", (string)Json(Ipv6Bridge)["settings"]["Ethernet"]["Ip"]);
            }
            finally
            {
                AssertSucceeds(Stop);
            }
            AssertSucceeds(Ipv6Bridge, No);
            Assert.Equal("off", Run(Ipv6Bridge).Output);
        }

        [Fact]
        public void SetsAClientsGamingModeAndAccessAndTheServiceKeepsThem()
        {
            JToken client = Json(Client, "PHONE", GamingMode, Gaming, InternetAccess, No, LocalAccess, No);
            Assert.Equal("aa:bb:cc:00:00:02", (string)client["MacString"]);
            JToken listed = Json(Clients).Single(c => (string)c["hostname"] == "phone");
            Assert.Equal((int)Ixledor.NAT.GamingMode.ActionType.GAMING, (int)listed["GamingModeType"]);
            Assert.False((bool)listed["accessRights"]["Internet"]);
            Assert.False((bool)listed["accessRights"]["Local"]);
        }

        [Fact]
        public void SetsAndClearsAClientsStaticIp()
        {
            Json(Client, "aa:bb:cc:00:00:01", StaticIp, "040");
            JToken listed = Json(Clients).Single(c => (string)c["hostname"] == "laptop");
            Assert.Equal("40", (string)listed["StaticIP"]);
            Assert.Equal("192.168.137.40", (string)listed["IP"]);
            // The service's refusal is handed on with its text.
            Assert.StartsWith("Address 40", (string)Json(Client, "tablet", StaticIp, "40")["err"]["errorText"]);
            Json(Client, "laptop", StaticIp, None);
            Assert.Equal("", (string)Json(Clients).Single(c => (string)c["hostname"] == "laptop")["StaticIP"]);
        }

        [Fact]
        public void RejectsABadClientValueAnUnknownClientOrAMissingClient()
        {
            AssertFails("s2140614006abc" + "s2140614590" + StaticIp + "s2140614573s2140611493", Client, "tablet", StaticIp, "abc");
            AssertFails("s2140612984nobody" + "s2140611112", Client, "nobody", StaticIp, "5");
            var result = Run(Client);
            Assert.Equal(1, result.Code);
            Assert.Contains("s2140612882" + Client + "s2140614374", result.Output);
        }

        [Fact]
        public void UnknownOrMissingCommandsPrintEveryCommandsHelp()
        {
            var unknown = Run("bogus");
            Assert.Equal(1, unknown.Code);
            Assert.Equal(15, unknown.Output.Split('\n').Length);
            Assert.Contains(Range + "s2140613071", unknown.Output.Split('\n'));
            Assert.Equal(unknown, Run());
            // A command given more words than it takes names the first extra one.
            AssertFails("s2140614056extra" + "s2140613701" + Status, Status, "extra");
        }
    }
}
