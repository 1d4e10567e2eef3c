using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixledor.LibTongue.Properties;
using Ixledor.Plugin;
using Ixledor.Plugin.UI;
using Ixledor.Tests.Core;
using Xunit;

namespace Ixledor.Tests.Tray
{
    /// <summary>
    /// The tray program's menus and window in-process, as TrayApplication joins them. No service
    /// endpoint is configured in the test runner, so the window shows the service down.
    /// </summary>
    public class TrayWindowTests
    {
        private const string Serial = "ABCDEFGHIJKLMNOPQRSTUVW-AAAAAAA";

        public TrayWindowTests()
        {
            Assert.NotNull(CoreHome.Folder);
            LicenseManager2.validationPassed = false;
            // As Main does first; the default theme is the one the unlicensed product shows.
            Ixledor.Branding.ThemeFactory.SetDefaultThemeArray(new[] { typeof(IxledorTheme.HotspotTheme.Theme) });
        }

        private static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            return items.OfType<ToolStripMenuItem>().Single(item => item.Text.StartsWith(text));
        }

        private static ToolStripMenuItem DhcpRange()
        {
            ToolStripMenuItem settings = Item(MainMenuBuilder.GetInstance().GetContextMenuStrip().Items, Resources.MainMenu_ConstructSettingsMenu_Settings);
            return Item(Item(settings.DropDownItems, Resources.MainMenu_ConstructSettingsMenu_NAT_Options).DropDownItems, Resources.MainMenu_ConstructSettingsMenu_Set_DHCP_Range);
        }

        private static bool OffersUpgrade()
        {
            return MainMenuBuilder.GetInstance().GetMenuStrip().Items.OfType<ToolStripItem>().Any(item => item.Text == Resources.MainMenu_flowMenu_Upgrade_Now);
        }

        [Fact]
        public void ItemsTheLicenceGatesStayDisabledUntilASerialIsAccepted()
        {
            MainMenuBuilder.GetInstance().RebuildMenus();
            Assert.False(DhcpRange().Enabled);
            Assert.True(OffersUpgrade());
            try
            {
                // The state an accepted serial leaves, set here behind the check.
                ProductCatalog.LoadFromResource().BuildRecord(Serial, "owner");
                LicenseManager2.validationPassed = true;
                MainMenuBuilder.GetInstance().RebuildMenus();
                // (The Help menu checks the stored licence again, which resets the state for the
                // items built after it, such as Upgrade Now.)
                Assert.True(DhcpRange().Enabled);
            }
            finally
            {
                LicenseManager2.validationPassed = false;
                MainMenuBuilder.GetInstance().RebuildMenus();
            }
        }

        private sealed class MenuPlugin : IMenuPlugin
        {
            public ToolStripMenuItem Menu { get; } = new ToolStripMenuItem("Plug-in", null, new ToolStripMenuItem("Plug-in item"));
            public string Name => "menu";
            public string Description => "";
            public string Author => "";
            public string Version => "";
            public Guid GUID => Guid.Empty;
        }

        [Fact]
        public void AMenuPluginsMenuStandsInTheMenuBarAndInTheTrayMenu()
        {
            AvailablePlugins loaded = PluginHost.GetInstance().MenuPlugins();
            MenuPlugin plugin = new MenuPlugin();
            PluginHost.GetInstance().MenuPlugins(new AvailablePlugins { new AvailablePlugin { Instance = plugin } });
            try
            {
                MainMenuBuilder.GetInstance().RebuildMenus();
                Assert.Same(plugin.Menu, Item(MainMenuBuilder.GetInstance().GetMenuStrip().Items, "Plug-in"));
                Assert.Same(MainMenuBuilder.GetInstance().GetMenuStrip(), plugin.Menu.Owner);
                // The tray's copy opens the same items.
                Assert.Equal("Plug-in item", Item(MainMenuBuilder.GetInstance().GetContextMenuStrip().Items, "Plug-in").DropDownItems[0].Text);
            }
            finally
            {
                PluginHost.GetInstance().MenuPlugins(loaded);
                MainMenuBuilder.GetInstance().RebuildMenus();
            }
        }

        [Fact]
        public void TheWindowShowsItsStatusLineLightOnDarkAndClosingHidesItToTheTrayKeepingItsSize()
        {
            TrayApplication tray = new TrayApplication();
            MainForm window = TrayApplication.MainWindow;
            try
            {
                window.ShowMainWindow();
                // The status line: light text on a dark strip.
                Control strip = Field(window, "statusTable"), text = Field(window, "statusTopLabel");
                Assert.True(strip.BackColor.GetBrightness() < 0.5f, strip.BackColor.ToString());
                Assert.True(text.ForeColor.GetBrightness() > 0.5f, text.ForeColor.ToString());
                window.Height = window.MinimumSize.Height + 40;
                window.Close();
                Application.DoEvents();
                Assert.False(window.Visible);
                Assert.False(window.IsDisposed);
                Assert.Equal(window.MinimumSize.Height + 40, UIOptionsStore.GetOptions().height);
                // The stored size is applied when the window is shown again.
                UIOptionsStore.GetOptions().height = window.MinimumSize.Height + 60;
                window.ShowMainWindow();
                Assert.Equal(window.MinimumSize.Height + 60, window.Height);
            }
            finally
            {
                MainForm.PollingEnabled = false;
                tray.Dispose();
                window.Dispose();
                Ixledor.Tests.Core.CoreHome.ForgetTrays();
            }
        }

        private static Control Field(MainForm window, string name)
        {
            return (Control)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }
    }
}
