using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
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
        public void LoadsOneTabPerCategorySearchesInTheFirstAndAClickedEmojiGivesItsCharacter()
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

                Click(first);
                Pump(() => clicked != null);
                Assert.Equal("\U0001F600", clicked);

                // A search fills the first tab with the emoji that match it, and writes nothing.
                var console = Console.Out;
                var written = new StringWriter();
                Console.SetOut(written);
                try
                {
                    Search(keyboard, "animal");
                    Pump(() => tabs.SelectedIndex == 0 && Find<PictureBox>(tabs.SelectedTab).Any());
                    Assert.Equal(new[] { "dog face", "cat face" }, Find<PictureBox>(tabs.SelectedTab).Select(p => ((Emojis.Emoji)p.Tag).Name));
                    Assert.Equal(9, tabs.TabCount);
                    Assert.All(tabs.TabPages.Cast<TabPage>().Skip(1), page => Assert.NotEmpty(Find<PictureBox>(page)));
                    clicked = null;
                    Click(Find<PictureBox>(tabs.SelectedTab).Last());
                    Pump(() => clicked != null);
                    Assert.Equal("\U0001F431", clicked);

                    // An empty search goes back to the categories.
                    Search(keyboard, "");
                    Pump(() => tabs.SelectedIndex == 1);
                    Assert.Equal("people", tabs.SelectedTab.Name);
                    Assert.Equal(9, tabs.TabCount);
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.Equal("", written.ToString());
            }
        }

        private static void Search(Form keyboard, string text)
        {
            Find<TextBox>(keyboard).Single().Text = text;
            Find<Button>(keyboard).Single().PerformClick();
        }

        // A real click through the X server, once the picture is on screen.
        private static void Click(Control picture)
        {
            Pump(() => false, 600);
            var at = picture.PointToScreen(new Point(picture.Width / 2, picture.Height / 2));
            Process.Start("xdotool", $"mousemove {at.X} {at.Y} click 1").WaitForExit();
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
