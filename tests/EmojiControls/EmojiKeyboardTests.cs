using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixledor.UiElements.EmojiControls;
using Xunit;

namespace Ixledor.Tests.EmojiControls
{
    public class EmojiKeyboardTests
    {
        // The loader is shared by all keyboards and started by the first one, so one test creates
        // a keyboard.
        [Fact]
        public void LoadsOneTabPerCategoryAndAClickedEmojiGivesItsCharacter()
        {
            using (var keyboard = new EmojiKeyboard())
            {
                string clicked = null;
                keyboard.EmojiClicked += character => clicked = character;
                keyboard.Show();
                var tabs = Find<TabControl>(keyboard).Single();
                Pump(() => tabs.TabCount > 1);

                Assert.Equal(new[] { "smilies", "people", "nature", "food", "activity", "travel", "objects", "symbols", "flags" },
                    tabs.TabPages.Cast<TabPage>().Select(page => page.Name));
                Assert.All(tabs.TabPages.Cast<TabPage>().Skip(1), page => Assert.NotEmpty(Find<PictureBox>(page)));
                Assert.Equal("people", tabs.SelectedTab.Name);
                var first = Find<PictureBox>(tabs.SelectedTab).First();
                Assert.NotNull(first.Image);

                var at = first.PointToScreen(new Point(first.Width / 2, first.Height / 2));
                // A real click through the X server, once the window is on screen.
                Pump(() => false, 300);
                Process.Start("xdotool", $"mousemove {at.X} {at.Y} click 1").WaitForExit();
                Pump(() => clicked != null);
                Assert.Equal("\U0001F600", clicked);
            }
        }

        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found) yield return found;
                foreach (var inner in Find<T>(child)) yield return inner;
            }
        }

        // Runs the UI thread's messages (the loader Invokes onto it) until the condition holds.
        private static void Pump(Func<bool> done, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
