using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.Tests.Cli;
using Ixledor.Tests.Core;
using Ixledor.ui;
using Xunit;

namespace Ixledor.Tests.Tray
{
    /// <summary>
    /// A first run of Ixledor.exe, as its start command runs it, with no service answering at
    /// first: the tutorial over the window, and the service restart window.
    /// </summary>
    public class FirstRunTests : IClassFixture<FirstRunTests.Tray>
    {
        // The program's folder in Install/ and the service program it starts there (hidden names).
        private const string InstallFolder = "s1249652398", ServiceProgram = "s1249670776";

        private const string Welcome = "^Welcome! This short tutorial";

        private readonly string home = ProgramRunner.NewTempFolder();

        /// <summary>Trayer as the display's tray; the service stand-in is left to the tests.</summary>
        public sealed class Tray : IDisposable
        {
            private readonly Process trayer = TrayFixture.StartTrayer();

            public Tray()
            {
                TrayFixture.SkipShownWindows();
            }

            public void Dispose()
            {
                TrayFixture.StopTrayer(trayer);
            }
        }

        private Process StartAndShow()
        {
            Process program = TrayFixture.StartOnce(home);
            Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^Start Service$", false) != null), "the window knows the service is down");
            TrayFixture.TrayMenu("Down", "Return");
            Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find(Welcome) != null), "the tutorial shows over the window");
            return program;
        }

        /// <summary>
        /// Xvfb has no window manager to keep the overlay above the window it belongs to (its
        /// owner), so it is raised as one would, then the control is clicked.
        /// </summary>
        internal static void ClickOnOverlay(string pattern)
        {
            string overlay = null;
            Assert.True(TrayFixture.WaitFor(() => (overlay = TrayFixture.Find("^HotspotTutorial$")) != null));
            TrayFixture.Xdo("windowraise", overlay);
            TrayFixture.Click(pattern);
        }

        private static bool Shown(string pattern)
        {
            return TrayFixture.Find(pattern) != null;
        }

        [Fact]
        public void TheTutorialWalksItsStepsOverTheWindowAndIsKeptAsSeen()
        {
            Process program = StartAndShow();
            try
            {
                ClickOnOverlay("^Start Tutorial$");
                for (int step = 1; step < 9; step++)
                {
                    Assert.True(TrayFixture.WaitFor(() => Shown("^" + step + "/9$")), "step " + step);
                    ClickOnOverlay("^Next$");
                }
                Assert.True(TrayFixture.WaitFor(() => Shown("^9/9$")));
                ClickOnOverlay("^Finish$");
                Assert.True(TrayFixture.WaitFor(() => !Shown("^HotspotTutorial$")));
                Assert.True(Shown(TrayFixture.WindowName));
                // The program keeps its options when it ends (here through its control file).
                File.WriteAllText(Path.Combine(home, "Control", InstallFolder, "s1249662784"), string.Empty);
                string options = Path.Combine(home, "Settings", InstallFolder, "s-671074288" + Environment.UserName + "s-671074296");
                Assert.True(TrayFixture.WaitFor(() => File.Exists(options) && File.ReadAllText(options).Contains("<hasSeenTutorial>true<")));
            }
            finally
            {
                TrayFixture.Stop(program);
            }
        }

        /// <summary>
        /// The restart window's buttons are left to hand runs: under Xvfb, Mono was seen to drop
        /// mouse clicks and keys on this window after the click that opened it had hidden the
        /// main window (README).
        /// </summary>
        [Fact]
        public void TheRestartWindowStartsTheServiceAgainAndWaitsForItsAnswer()
        {
            string install = Path.Combine(home, "Install", InstallFolder), pidFile = Path.Combine(home, "service.pid");
            string folder = ProgramRunner.NewTempFolder(), adapters = Path.Combine(folder, "adapters.txt");
            Directory.CreateDirectory(install);
            File.WriteAllText(Path.Combine(folder, "clients.txt"), string.Empty);
            File.WriteAllText(adapters, ServiceFixture.EthernetGuid + "\tEthernet\tWan\t1\n");
            // The service program: a script that starts the service stand-in.
            Script(Path.Combine(install, ServiceProgram), "MONO_REGISTRY_PATH='" + folder + "' mono '" + ProgramRunner.Exe("stubs/IxledorService", "IxledorService.exe") + "' '" + folder + "/clients.txt' '" + adapters + "' >/dev/null 2>&1 &\necho $! > '" + pidFile + "'");
            Process program = StartAndShow();
            try
            {
                TrayFixture.Click("^Start Service$");
                Assert.True(TrayFixture.WaitFor(() => Shown(" has restarted\\.$"), 90), "the service answered");
                // The main window and its tutorial are hidden while the restart window shows.
                Assert.False(Shown(TrayFixture.WindowName) || Shown(Welcome));
                Assert.Equal(SharingStatus.STOPPED, TrayFixture.Ask(service => service.GetStatus()));
            }
            finally
            {
                TrayFixture.Stop(program);
                if (File.Exists(pidFile))
                {
                    TrayFixture.Stop(Process.GetProcessById(int.Parse(File.ReadAllText(pidFile).Trim())));
                }
            }
        }

        private static void Script(string path, string body)
        {
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            Process.Start(new ProcessStartInfo("chmod", "+x \"" + path + "\"") { UseShellExecute = false }).WaitForExit();
        }
    }

    /// <summary>The main window's news list in-process, as TrayApplication makes the window.</summary>
    public class NewsListTests
    {
        [Fact]
        public void WithItsFeedOutOfReachTheNewsListShowsTheKeptNews()
        {
            Assert.NotNull(CoreHome.Folder);
            Ixledor.Branding.ThemeFactory.SetDefaultThemeArray(new[] { typeof(IxledorTheme.HotspotTheme.Theme) });
            // The kept list: a tagged entry (the hidden tag prefix), which is not shown, and three
            // news of which the first two are shown under the list's header.
            string cache = CoreHome.Cache + "s1249665740";
            Directory.CreateDirectory(CoreHome.Cache);
            List<ListDataWrapper> kept = new List<ListDataWrapper> { new ListDataWrapper { name = "s1249644564offer", data = "x" } };
            foreach (string title in new[] { "First", "Second", "Third" })
            {
                kept.Add(new ListDataWrapper { name = title, data = new ListDataWrapper { name = title + " text", data = "http://news/" + title } });
            }
            using (StreamWriter writer = new StreamWriter(cache))
            {
                new XmlSerializer(typeof(List<ListDataWrapper>)).Serialize(writer, kept);
            }

            TrayApplication tray = new TrayApplication();
            MainForm window = TrayApplication.MainWindow;
            try
            {
                ListView news = (ListView)typeof(MainForm).GetField("newsList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                // The feed's address is hidden, so its download fails at once and the kept list is shown.
                Assert.True(TrayFixture.WaitFor(() =>
                {
                    Application.DoEvents();
                    return news.Items.Count == 3;
                }));
                Assert.Equal(new[] { "s1249665679", "First", "Second" }, news.Items.Cast<ListViewItem>().Select(item => item.Text));
                Assert.Equal("http://news/First", news.Items[1].Tag);
            }
            finally
            {
                MainForm.PollingEnabled = false;
                tray.Dispose();
                // The window holds the menu bar that MainMenuBuilder keeps for the next window.
                MenuStrip menu = MainMenuBuilder.GetInstance().GetMenuStrip();
                menu.Parent.Controls.Remove(menu);
                window.Dispose();
                CoreHome.ForgetTrays();
                CoreHome.Delete(cache);
            }
        }
    }
}
