using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Ixledor.Library;
using Ixledor.Plugin;
using Ixledor.Plugin.License;
using Ixledor.Plugin.UI;
using Ixledor.Tests.Core;
using Xunit;

namespace Ixledor.Tests.Plugins
{
    /// <summary>
    /// The tray side of 003 and 011, loaded by 002's PluginHost through the SDK's loader over the
    /// tray's plug-in folder (StringLookup 1249669089); the licence plug-in, which the tray does
    /// not load, with a small host of the test's own.
    /// </summary>
    public class TrayPluginTests
    {
        private sealed class TrayHost : IClientPluginHost
        {
            public void LogDebug(IPlugin plugin, string str) { }

            public void LogError(IPlugin plugin, string str) { }

            public void LogError(IPlugin plugin, string str, Exception ex) { }
        }

        private static AvailablePlugins Load(Type type)
        {
            // The two plug-in dlls; the tray program brings the libraries they use.
            string folder = Directories.Plugins(PluginServiceFixture.TrayFolder);
            Directory.CreateDirectory(folder);
            foreach (string name in new[] { "Ixledor.Dispatch.dll", "Ixledor.Switchboard.dll" })
            {
                File.Copy(ProgramRunner.Exe("003_Ixledor", name), folder + name, true);
            }
            return PluginLoader.LoadPluginsOfType(new TrayHost(), PluginServiceFixture.TrayFolder, type);
        }

        /// <summary>The tray program's own host, loading what lies in its plug-in folder.</summary>
        private static PluginHost LoadInTray()
        {
            Load(typeof(IClientPlugin));
            PluginHost.GetInstance().LoadPlugins();
            return PluginHost.GetInstance();
        }

        public TrayPluginTests()
        {
            Assert.NotNull(CoreHome.Folder);
        }

        [Fact]
        public void LoadsBothPluginsWithTheirDeviceIcons()
        {
            AvailablePlugins plugins = LoadInTray().DeviceIconPlugins();
            Assert.Equal(new[] { "Ixledor.Dispatch.MainPlugin", "Ixledor.Switchboard.DeviceIcon" }, plugins.Select(p => p.Instance.GetType().FullName).OrderBy(n => n));
            // Dispatch's icon (a blank placeholder); this machine has no Switchboard adapter.
            Tuple<string, Image> icon = Assert.Single(plugins.Select(p => p.Instance).OfType<IDeviceIconPlugin>().SelectMany(p => p.DeviceIcons()));
            Assert.Equal(Dispatch.Dispatch.DEVICE_IMAGE_GUID.ToString(), icon.Item1);
            Assert.Equal(new Size(32, 32), icon.Item2.Size);
        }

        [Fact]
        public void MainPluginNamesItselfAndAppliesTheLicenceOnInitialize()
        {
            ProductCatalog catalog = ProductCatalog.LoadFromResource();
            catalog.IsChecked = false;
            IPluginBase main = Load(typeof(IClientPlugin)).Find("410c9063-4710-406f-9259-953eced792d8").Instance;
            Assert.Equal(new[] { "s1035174343", "s1035174231", "s1035174173", "s1035174273" }, new[] { main.Name, main.Description, main.Author, main.Version });
            // Initialize checked the stored serial (none here), which no key verifies.
            Assert.True(catalog.IsChecked);
            Assert.Equal(2u, catalog.GetVersionCode());
            Assert.False(LicenseManager2.validationPassed);
        }

        [Fact]
        public void LicenseInfoListsItsLicenceCredits()
        {
            ILicensePlugin info = (ILicensePlugin)Assert.Single(Load(typeof(ILicensePlugin))).Instance;
            LicenseInformation credit = Assert.Single(info.GetLicenses());
            Assert.Equal(new[] { "Ixledor Dispatch", "Apache License 2.0", "Ixledor" }, new[] { credit.product, credit.licenseName, info.Author });
        }
    }
}
