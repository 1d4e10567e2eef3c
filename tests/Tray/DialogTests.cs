using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ixledor.LibTongue;
using Ixledor.LibTongue.Properties;
using Ixledor.Tests.Cli;
using Ixledor.Tests.Core;
using Xunit;

namespace Ixledor.Tests.Tray
{
    /// <summary>
    /// The tray program's dialogs in-process, with its TrayApplication and window, in a process
    /// that has the program's configuration (its service endpoint), against the service stand-in.
    /// </summary>
    public class DialogTests : IClassFixture<ServiceFixture>
    {
        [Fact]
        public void TheDhcpRangeChooserBehindTheLicenceGateSetsTheRangeTheServiceTakes()
        {
            // A bad range shows the service's refusal and the chooser stays open; a good one is set.
            Assert.Equal("Error: Not an IPv4 address: 300.1.1.1|192.168.50.1|192.168.50.1", InProgram.Run("DhcpRange"));
            Assert.Equal("192.168.50.1", TrayFixture.Ask(service => service.GetIPRange()));
        }

        [Fact]
        public void ChoosingALanguageRebuildsTheMenusInItOnTheWindowsThread()
        {
            Assert.Equal("en-US|True|False", InProgram.Run("Language"));
        }

        [Fact]
        public void AnErrorOnAWorkerThreadIsShownOnTheWindowsThread()
        {
            Assert.Equal("Window Error: Could not refresh the window.", InProgram.Run("WorkerError"));
        }
    }

    /// <summary>
    /// Runs one job with the program's tray and window, in a process of its own (tests/TrayHost,
    /// which has the program's configuration), and describes what came back.
    /// </summary>
    public sealed class InProgram
    {
        private const string Serial = "ABCDEFGHIJKLMNOPQRSTUVW-AAAAAAA";

        public static string Run(string job)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + ProgramRunner.Exe("tests/TrayHost", "TrayHost.exe") + "\" " + job) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = ProgramRunner.RegistryPath;
            using (Process host = Process.Start(start))
            {
                Task<string> output = host.StandardOutput.ReadToEndAsync();
                if (!host.WaitForExit(90000))
                {
                    host.Kill();
                    host.WaitForExit();
                }
                return output.Result.Trim();
            }
        }

        public string Do(string job)
        {
            Assert.NotNull(CoreHome.Folder);
            Ixledor.Branding.ThemeFactory.SetDefaultThemeArray(new[] { typeof(IxledorTheme.HotspotTheme.Theme) });
            TrayApplication tray = new TrayApplication();
            MainForm window = TrayApplication.MainWindow;
            try
            {
                return (string)typeof(InProgram).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            }
            finally
            {
                LicenseManager2.validationPassed = false;
                MainForm.PollingEnabled = false;
                tray.Dispose();
                window.Dispose();
                CoreHome.ForgetTrays();
            }
        }

        private static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            return items.OfType<ToolStripMenuItem>().First(item => item.Text.StartsWith(text));
        }

        private static ToolStripMenuItem SettingsItem(string text)
        {
            return Item(Item(MainMenuBuilder.GetInstance().GetContextMenuStrip().Items, Resources.MainMenu_ConstructSettingsMenu_Settings).DropDownItems, text);
        }

        /// <summary>Pumps the window's messages until the condition holds (at most 20 s).</summary>
        private static bool Pump(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return condition();
        }

        /// <summary>The message box shown now (a form that is no window of the program), or null.</summary>
        private static Form MessageBoxShown()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name.Contains("MessageBox"));
        }

        /// <summary>The message box's title and the texts it holds (Mono keeps its message in a field).</summary>
        private static string Describe(Form box)
        {
            IEnumerable<string> texts = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(field => field.GetValue(box) as string).Where(text => !string.IsNullOrEmpty(text));
            return box.Text + ": " + texts.FirstOrDefault(text => text.Contains(Environment.NewLine));
        }

        private string DhcpRange()
        {
            // The state an accepted serial leaves, set here behind the check.
            ProductCatalog.LoadFromResource().BuildRecord(Serial, "owner");
            LicenseManager2.validationPassed = true;
            MainMenuBuilder.GetInstance().RebuildMenus();
            ToolStripMenuItem dhcpRange = Item(SettingsItem(Resources.MainMenu_ConstructSettingsMenu_NAT_Options).DropDownItems, Resources.MainMenu_ConstructSettingsMenu_Set_DHCP_Range);
            Assert.True(dhcpRange.Enabled);
            Assert.True(Pump(() => MainForm.GetInstance().GetServiceState() == MainForm.ServiceState.Stopped));
            List<string> seen = new List<string>();
            Queue<string> ranges = new Queue<string>(new[] { "300.1.1.1", "192.168.50.1" });
            // The item opens the chooser as a modal dialog; the person types in it and clicks OK.
            using (Person(seen, delegate
            {
                IpRangeChooserForm chooser = Application.OpenForms.OfType<IpRangeChooserForm>().FirstOrDefault();
                if (chooser != null && chooser.Visible && ranges.Count > 0)
                {
                    chooser.Controls[0].Controls.OfType<TextBox>().Single().Text = ranges.Dequeue();
                    // Clicked once this tick has ended, so the person goes on while the click waits.
                    chooser.BeginInvoke(new MethodInvoker(((Button)chooser.AcceptButton).PerformClick));
                }
            }))
            {
                dhcpRange.PerformClick();
            }
            seen.Add(TrayFixture.Ask(service => service.GetIPRange()));
            seen.Add(MainForm.GetInstance().GetLastKnownName());
            return string.Join("|", seen);
        }

        private string Language()
        {
            int windowThread = Thread.CurrentThread.ManagedThreadId;
            bool elsewhere = false;
            MainMenuBuilder.GetInstance().GetContextMenuStrip().ItemAdded += (sender, e) => elsewhere |= Thread.CurrentThread.ManagedThreadId != windowThread;
            Item(SettingsItem(Resources.MainMenu_Languages).DropDownItems, new System.Globalization.CultureInfo("en-US").NativeName).PerformClick();
            // The rebuilt menu has a new Languages item, with English (United States) checked.
            ToolStripMenuItem languages = SettingsItem(Resources.MainMenu_Languages);
            Assert.True(Pump(() => SettingsItem(Resources.MainMenu_Languages) != languages));
            ToolStripMenuItem english = Item(SettingsItem(Resources.MainMenu_Languages).DropDownItems, new System.Globalization.CultureInfo("en-US").NativeName);
            return Tongue.GetChosenCultureString() + "|" + english.Checked + "|" + elsewhere;
        }

        private string WorkerError()
        {
            List<string> seen = new List<string>();
            // As the window's refresh thread reports a failed refresh.
            Thread worker = new Thread(() => ErrorReporter.ShowErrorForException(new Errors { errorText = Resources.NewUI_RefreshError_Title, errorCode = 3473969154u }, Resources.Resources_NewUI_UIError_Title, null, new Exception("refresh"), null));
            worker.IsBackground = true;
            using (Person(seen, delegate { }))
            {
                worker.Start();
                Assert.True(Pump(() => !worker.IsAlive));
            }
            return string.Join("|", seen);
        }

        /// <summary>
        /// A timer on this thread that acts as a person: it closes each message box shown, noting its
        /// title and first line (and whether it was made on another thread), else takes the next step
        /// each second; after 40 s it closes every dialog.
        /// </summary>
        private static System.Windows.Forms.Timer Person(List<string> seen, Action step)
        {
            int ticks = 0;
            System.Windows.Forms.Timer person = new System.Windows.Forms.Timer { Interval = 250 };
            person.Tick += delegate
            {
                Form box = MessageBoxShown();
                if (++ticks > 160)
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        dialog.Close();
                    }
                }
                else if (box != null && box.Visible)
                {
                    seen.Add(Describe(box).Split(new[] { Environment.NewLine }, StringSplitOptions.None)[0] + (box.InvokeRequired ? " (made elsewhere)" : string.Empty));
                    box.Close();
                }
                else if (ticks % 4 == 0)
                {
                    step();
                }
            };
            person.Start();
            return person;
        }
    }
}
