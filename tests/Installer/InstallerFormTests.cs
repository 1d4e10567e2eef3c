using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Ixledor.Tests.Installer
{
    // The driver installer window, in-process under Xvfb, over a driver list of the stand-in.
    // Controls are found by their names, which are hidden strings typed as tokens.
    public class InstallerFormTests : IDisposable
    {
        private const string Drivers = "s241968294", Sign = "s241968339", Check = "s241968418", Start = "s241968460", Output = "s241968487";

        private readonly string list = Path.Combine(ProgramRunner.NewTempFolder(), "drivers.txt");

        // The window points Console at itself; the runner gets its console back after each test.
        private readonly TextWriter console = Console.Out;

        public InstallerFormTests()
        {
            Environment.SetEnvironmentVariable("DRIVERSWITCHER_DRIVERS", list);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        [Fact]
        public void ListsTheInstalledDrivers()
        {
            File.WriteAllLines(list, new[] { "Hosted Adapter\t0", "Wireless Adapter\t1" });
            Assert.Equal("Hosted Adapter;Wireless Adapter;", WithForm(form => Find(form, Drivers).Text));
        }

        [Fact]
        public void WithNoDriversTheListKeepsItsFixedText()
        {
            Assert.Equal("s241968391", WithForm(form => Find(form, Drivers).Text));
        }

        [Fact]
        public void StartRunsTheChosenOptionShowsItsOutputAndEnablesTheButtonAgain()
        {
            File.WriteAllLines(list, new[] { "Hosted Adapter\t0", "Wireless Adapter\t1" });
            TextWriter intoTheWindow = WithForm(form =>
            {
                Assert.Equal("Checked Hosted Adapter: not signed\nChecked Wireless Adapter: signed\n", Run(form, Check));
                Assert.Equal("Signed Hosted Adapter\nWireless Adapter is already signed\n", Run(form, Sign));
                Assert.Equal("Checked Hosted Adapter: signed\nChecked Wireless Adapter: signed\n", Run(form, Check));
                return Console.Out;
            });
            // Closed, the window gives the console back.
            Assert.NotSame(intoTheWindow, Console.Out);
        }

        private static string Run(Form form, string option)
        {
            ((RadioButton)Find(form, option)).PerformClick();
            Control start = Find(form, Start);
            ((Button)start).PerformClick();
            Assert.False(start.Enabled);
            var watch = Stopwatch.StartNew();
            while (!start.Enabled && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(start.Enabled);
            // (The window shows all console output meanwhile; the in-process tray's threads of
            // earlier tests may write an empty line.)
            return Find(form, Output).Text.Replace("\r\n", "\n").TrimStart('\n');
        }

        private static T WithForm<T>(Func<Form, T> use)
        {
            var form = new InstallerForm();
            try
            {
                form.Show();
                return use(form);
            }
            finally
            {
                form.Close();
            }
        }

        private static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }
    }
}
