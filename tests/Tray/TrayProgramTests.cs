using System.Diagnostics;
using System.IO;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Xunit;

namespace Ixledor.Tests.Tray
{
    /// <summary>The tray program's jobs, run as its start command runs it, against the service stand-in.</summary>
    public class TrayProgramTests : IClassFixture<TrayFixture>
    {
        // The show-main argument: the hidden prefix and host, typed as their tokens.
        private const string ShowMain = "s1249659847://s1249659867/", SettingsTab = "s1249659847://s1249659765/Settings/";

        private readonly string home = ProgramRunner.NewTempFolder();

        public TrayProgramTests()
        {
            TrayFixture.Ask(service => service.Stop());
            TrayFixture.Ask(service => service.ReloadWith(new HotspotSettings { ssid = string.Empty, password = string.Empty, internetGuid = string.Empty, currentAPGuid = string.Empty }));
            Assert.True(TrayFixture.WaitFor(() => TrayFixture.Ask(service => service.GetStatus()) == SharingStatus.STOPPED));
        }

        private void Run(System.Action<Process> job)
        {
            TrayFixture.RunProgram(home, job);
        }

        [Fact]
        public void TheTrayMenuShowsTheWindow()
        {
            Run(program =>
            {
                Assert.Null(TrayFixture.Find(TrayFixture.WindowName));
                TrayFixture.TrayMenu("Down", "Return");
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find(TrayFixture.WindowName) != null));
            });
        }

        [Fact]
        public void ASecondStartHandsItsArgumentToTheFirstAndEnds()
        {
            Run(program =>
            {
                Process second = TrayFixture.StartOnce(home, ShowMain);
                Assert.True(second.WaitForExit(20000));
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find(TrayFixture.WindowName) != null));
                Assert.False(program.HasExited);
            });
        }

        [Fact]
        public void WhileTheWindowIsHiddenTheTrayTellsTheProgramRunsThere()
        {
            Run(program => Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^Click to start your hotspot$") != null)));
        }

        [Fact]
        public void AMenuToggleReachesTheService()
        {
            Run(program =>
            {
                // Settings > Advanced > Allow Sleep while Running.
                TrayFixture.TrayMenu("Down", "Down", "Right", "Down", "Down", "Down", "Right", "Return");
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Ask(service => service.GetPowerManagement()) == PowerManagementState.Disabled));
            });
        }

        [Fact]
        public void ExitAsksWhetherToStopTheRunningHotspot()
        {
            Run(program =>
            {
                TrayFixture.Ask(service => service.Start());
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^Stop Hotspot$", false) != null));
                TrayFixture.TrayMenu("Up", "Return");
                TrayFixture.Click("^Yes$");
                Assert.True(program.WaitForExit(20000));
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Ask(service => service.GetStatus()) == SharingStatus.STOPPED));
            });
        }

        [Fact]
        public void TheSettingsTabStartsTheHotspotWithValidSettingsAndStopsIt()
        {
            Run(program =>
            {
                ShowWindow();
                TrayFixture.Click("^Wi-Fi Hotspot$");
                TypeNameAndPassword("Cafe", "short");
                TrayFixture.Click("^Start Hotspot$");
                // A password under 8 characters is refused before the service is asked.
                TrayFixture.Click("^OK$");
                Assert.Equal(SharingStatus.STOPPED, TrayFixture.Ask(service => service.GetStatus()));
                TypeNameAndPassword(string.Empty, "shortword");
                TrayFixture.Click("^Start Hotspot$");
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Ask(service => service.GetStatus()) == SharingStatus.SHARING));
                HotspotSettings settings = TrayFixture.Ask(service => service.GetState()).data;
                // The unlicensed name keeps the product's hidden prefix before what was typed.
                Assert.Equal(("s1249672252Cafe", "shortword", SharingType.VIRTUAL_ACCESS_POINT, EncryptionMethod.WPA2_AES), (settings.ssid, settings.password, settings.currentAPMode.mode, settings.currentAPMode.enc));
                // The window's status shows the running hotspot's password until it is hidden; a
                // hidden password shows as the program's mask, a hidden string.
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^shortword$") != null));
                TrayFixture.Click("^Hide$");
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^s1249666966$") != null));
                // The start opened the clients tab; an argument of a second start opens the settings tab.
                Assert.True(TrayFixture.StartOnce(home, SettingsTab).WaitForExit(20000));
                TrayFixture.Click("^Stop Hotspot$");
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Ask(service => service.GetStatus()) == SharingStatus.STOPPED));
            });
        }

        private static bool InstanceReleased()
        {
            using (FileStream lockFile = new FileStream(Path.Combine(Path.GetTempPath(), "s1249659965.s1249659886." + System.Environment.UserName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    lockFile.Lock(1024, 1);
                    lockFile.Unlock(1024, 1);
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            }
        }

        /// <summary>Opens the window from the tray and closes the first-run tutorial over it.</summary>
        private static void ShowWindow()
        {
            TrayFixture.TrayMenu("Down", "Return");
            FirstRunTests.ClickOnOverlay("^x$");
        }

        /// <summary>Adds to the hotspot name (the box under its caption) and replaces the password (the next box).</summary>
        private static void TypeNameAndPassword(string name, string password)
        {
            TrayFixture.Click("^Hotspot Name$", 20, 30);
            TrayFixture.Xdo("key", "End");
            if (name.Length > 0)
            {
                TrayFixture.Xdo("type", name);
            }
            TrayFixture.Xdo("key", "Tab", "ctrl+a");
            TrayFixture.Xdo("type", password);
        }

        [Fact]
        public void AFileInTheControlFolderEndsTheProgram()
        {
            Run(program =>
            {
                File.WriteAllText(Path.Combine(home, "Control", "s1249652398", "s1249662784"), string.Empty);
                // The instance ends its run and lets go of its one-instance lock (a file named by
                // hidden strings). Mono may keep the process a while longer (see the README).
                Assert.True(TrayFixture.WaitFor(InstanceReleased));
            });
        }
    }
}
