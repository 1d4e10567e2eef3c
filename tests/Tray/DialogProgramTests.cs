using System.Diagnostics;
using Xunit;

namespace Ixledor.Tests.Tray
{
    /// <summary>The tray menus' dialogs, run from the program's start (Ixledor.exe against the service stand-in).</summary>
    public class DialogProgramTests : IClassFixture<TrayFixture>
    {
        private readonly string home = ProgramRunner.NewTempFolder();

        private void Run(System.Action<Process> job)
        {
            TrayFixture.RunProgram(home, job);
        }

        /// <summary>Chooses the item with the keys in the tray menu, and answers the message box it shows.</summary>
        private static void Answer(string title, params string[] keys)
        {
            TrayFixture.TrayMenu(keys);
            Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find(title) != null), "shown: " + title);
            TrayFixture.Click("^OK$");
            Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find(title) == null), "closed: " + title);
        }

        [Fact]
        public void CheckForUpdatesActivationAndUpgradeShowTheServersAnswers()
        {
            Run(program =>
            {
                // Help > Check for Updates, Tools > Activate License, Upgrade Now.
                Answer("^Check for Updates$", "Down", "Down", "Down", "Down", "Right", "Return");
                Answer("^Activate License$", "Down", "Down", "Down", "Right", "Return");
                Answer("^Upgrade Now$", "Up", "Up", "Return");
                Assert.False(program.HasExited);
            });
        }

        [Fact]
        public void AboutShowsTheEditionAndVersionAndGenerateLogLeavesTheProgramRunning()
        {
            Run(program =>
            {
                // Help > Generate Log File (the third item from the end): its collector is not
                // there, which the program logs.
                TrayFixture.TrayMenu("Down", "Down", "Down", "Down", "Right", "Up", "Up", "Up", "Return");
                // Help > About (the last item).
                TrayFixture.TrayMenu("Down", "Down", "Down", "Down", "Right", "Up", "Return");
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^Ixledor Hotspot.Free.[0-9]+(\\.[0-9]+){3}$") != null));
                TrayFixture.Click("^Close$");
                Assert.True(TrayFixture.WaitFor(() => TrayFixture.Find("^Close$") == null));
                Assert.False(program.HasExited);
            });
        }
    }
}
