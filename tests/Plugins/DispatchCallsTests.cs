using System;
using System.IO;
using System.Linq;
using Ixledor.Dispatch;
using Ixledor.Library;
using Ixledor.NAT;
using Ixledor.Tests.Core;
using Xunit;
using static Ixledor.NAT.DispatchControl;

namespace Ixledor.Tests.Plugins
{
    /// <summary>003's dispatch handler in-process, behind the licence: its state is set in the tests' own calls.</summary>
    public class DispatchCallsTests : IDisposable
    {
        private const string Adapter = "{11111111-2222-3333-4444-555555555555}", Gateway = "aa:bb:cc:dd:ee:01";

        public DispatchCallsTests()
        {
            Assert.NotNull(CoreHome.Folder);
            CoreHome.Delete(SettingsStore.FilePath);
            Interfaces.SetInterfaceList(new[] { new Interfaces.InterfaceData { Guid = Adapter, Name = "Ethernet", GwMac = Gateway, hasInternet = true } });
        }

        /// <summary>The state an accepted serial leaves (no key verifies here).</summary>
        private static void Licensed(bool accepted)
        {
            ProductCatalog.LoadFromResource().IsChecked = accepted;
            LicenseManager2.validationPassed = accepted;
        }

        public void Dispose()
        {
            Licensed(false);
        }

        [Fact]
        public void LicensedSettingsChangeDispatchAndComeBackOnlyWhileLicensed()
        {
            Licensed(true);
            DispatchCalls calls = new DispatchCalls();
            Assert.Equal("", calls.EnableClientAggregation());
            Assert.True(calls.IsDispatchingClient());
            calls.SetMetricLatencyEnabled(false);
            Assert.False(calls.GetAllMetricSettings().metricLatencyEnabled);
            Assert.True(calls.SetDispatchInterfaceState(Adapter, Gateway, DispatchConfigState.NEVER));
            Assert.Empty(calls.GetAdaptersActive());
            calls.SetStartupResume(StartupMode.ALWAYS);

            // A new handler loads the saved file back into the driver.
            DispatchControl.SetMetricLatencyEnabled(true);
            calls = new DispatchCalls();
            Assert.False(calls.GetMetricLatencyEnabled());
            Assert.Equal(DispatchConfigState.NEVER, calls.GetDispatchInterfaceState(Adapter, Gateway));

            // Unlicensed, the licensed features' settings start from their defaults.
            Licensed(false);
            calls = new DispatchCalls();
            Assert.True(calls.GetMetricLatencyEnabled());
            Assert.False(calls.ShouldDispatchClient());
            Assert.Equal(StartupMode.ALWAYS, calls.StartupResume());
        }

        [Fact]
        public void DashboardInfoHoldsTheStateTheLicenceAndTheAutoOffLimit()
        {
            string repository = Directories.Settings("SettingsRepository");
            Directory.CreateDirectory(repository);
            File.WriteAllLines(repository + "settings.ini", new[] { "[Other]", "AutoOffLimit=1", "[Dispatch]", "AutoOffLimit=30" });
            Licensed(true);
            DispatchCalls calls = new DispatchCalls();
            calls.EnableAutoAggregation();
            DispatchInfo info = calls.GetAllDispatchInfo();
            Assert.Equal((true, true, false), (info.ShouldDispatchAuto, info.IsDispatchingLocal, info.ShouldDispatchLocal));
            Assert.Equal(new[] { 2, 3, 4, 5, 7, 8, 9, 10 }, info.Allowed.Where(feature => feature <= 10));
            Assert.Equal(30u, info.AutoOffLimit);
            // Client aggregation is refused while automatic dispatch is selected.
            Assert.NotEqual("", calls.EnableClientAggregation());
            Assert.False(calls.ShouldDispatchClient());
            calls.DisableAutoAggregation();
        }

        [Fact]
        public void ApplicationFiltersLeaveOutTheProductsOwnFolders()
        {
            Licensed(true);
            DispatchCalls calls = new DispatchCalls();
            calls.AddApplicationFilter("/opt/game/run", PathSelector.NOTPATH, Adapter);
            calls.AddApplicationFilter(Directories.Install("Dispatch") + "helper.exe", PathSelector.BLACKLIST, Adapter);
            dispatchApplicationExtended app = Assert.Single(calls.GetDispatchApplicationData());
            Assert.Equal(("/opt/game/run", PathSelector.NOTPATH), (app.appName, app.selectionMode));
        }
    }
}
