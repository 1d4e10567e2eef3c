using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixledor.Restoration;
using Ixledor.Tests.Cli;
using Ixledor.Tests.Core;
using Microsoft.Win32;
using Xunit;

namespace Ixledor.Tests.Startup
{
    /// <summary>
    /// 013's startup-options page, in-process under Xvfb, in an application domain that has the
    /// program's configuration (its service endpoint), as HotspotStartupOptions.exe starts it.
    /// </summary>
    public class StartupOptionsTests : IClassFixture<ServiceFixture>
    {
        // The Run key and the tray program's file name are hidden strings, typed as their tokens.
        private const string RunKey = "s1471059282", TrayProgram = "s1471059230";

        [Fact]
        public void InterfaceAtStartupWritesAndRemovesTheRunValue()
        {
            Assert.NotNull(CoreHome.Folder);
            Page.Open(interfaceStartup: true);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RunKey))
            {
                // The page runs from the tests' folder, so that is the install it names.
                Assert.Equal(Ixledor.Library.Directories.Install("net48") + TrayProgram, key.GetValue("Ixledor"));
            }
            Assert.StartsWith("True ", Page.Open());
            Page.Open(interfaceStartup: false);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RunKey))
            {
                Assert.Null(key.GetValue("Ixledor"));
            }
        }

        [Fact]
        public void FunctionalityModeIsTheServicesStartupResume()
        {
            Assert.EndsWith(" Never True ", Page.Open(mode: FunctionalityMode.Always));
            Assert.EndsWith(" Always True ", Page.Open());
            // 012's boot command reads the same value from the service stand-in.
            Assert.Equal("s2140607645", CommandLineRunnerTests.Run("s2140607685").Output);
        }
    }

    public class StartupOptionsServiceDownTests
    {
        [Fact]
        public void WithNoServiceTheModeCantBeChangedAndSaysWhy()
        {
            Assert.EndsWith("  False s1471059452", Page.Open());
        }
    }

    /// <summary>Opens the page, changes what is given as a person would, and describes the page as it opened.</summary>
    public sealed class Page : MarshalByRefObject
    {
        public static string Open(bool? interfaceStartup = null, FunctionalityMode? mode = null)
        {
            Page page = (Page)Domain.Value.CreateInstanceAndUnwrap(typeof(Page).Assembly.FullName, typeof(Page).FullName);
            return page.Show(interfaceStartup, mode);
        }

        // One domain for the run, never unloaded: Mono's WinForms and libgdiplus break for the whole
        // process when a domain that made forms is unloaded (the next form crashed the runner).
        private static readonly Lazy<AppDomain> Domain = new Lazy<AppDomain>(() => AppDomain.CreateDomain("HotspotStartupOptions", null, new AppDomainSetup
        {
            ApplicationBase = Path.GetDirectoryName(typeof(Page).Assembly.Location),
            ConfigurationFile = ProgramRunner.Exe("013_Properties", "HotspotStartupOptions.exe") + ".config",
        }));

        public string Show(bool? interfaceStartup, FunctionalityMode? mode)
        {
            using (HotspotStartupOptions form = new HotspotStartupOptions())
            {
                form.Show();
                Application.DoEvents();
                CheckBox box = (CheckBox)form.Controls.Find("interfaceStartup", true).Single();
                ComboBox modes = (ComboBox)form.Controls.Find("functionalityStartup", true).Single();
                Control error = form.Controls.Find("error", true).Single();
                string opened = box.Checked + " " + modes.SelectedItem + " " + modes.Enabled + " " + error.Text;
                if (interfaceStartup.HasValue)
                {
                    box.Checked = interfaceStartup.Value;
                }
                if (mode.HasValue)
                {
                    modes.SelectedItem = mode.Value;
                }
                if ((interfaceStartup.HasValue || mode.HasValue) && error.Text.Length > 0)
                {
                    throw new InvalidOperationException(error.Text);
                }
                form.Close();
                return opened;
            }
        }
    }
}
