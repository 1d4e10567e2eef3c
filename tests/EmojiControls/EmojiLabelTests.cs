using System.Drawing;
using System.Windows.Forms;
using Ixledor.UiElements.EmojiControls;
using Xunit;

namespace Ixledor.Tests.EmojiControls
{
    public class EmojiLabelTests
    {
        // U+263A is in the Basic Multilingual Plane: Mono's HtmlEncode leaves characters beyond it
        // as surrogates, which getEmojiForChar does not turn into a code point with a picture.
        private const string Smile = "\u263A";

        [Fact]
        public void PaintsTheTextThenTheEmojiPictureInPlace()
        {
            var (text, emoji) = Paint("Hi " + Smile, 200, RightToLeft.No);
            Assert.Equal(emoji.Width, emoji.Height);
            Assert.True(emoji.Height >= 15, "the picture fills a line's height");
            Assert.True(emoji.Left >= text.Right, "the picture follows the text");
        }

        [Fact]
        public void RightToLeftDrawsThePartsInReverseAgainstTheRightEdge()
        {
            var (text, emoji) = Paint("Hi " + Smile, 200, RightToLeft.Yes);
            Assert.True(emoji.Right <= text.Left, "the picture comes before the text");
            Assert.True(text.Right > 190, "the line ends at the right edge");
        }

        [Fact]
        public void WrapsAnEmojiOrAWordThatDoesNotFitOntoTheNextLine()
        {
            var (text, emoji) = Paint("Hello " + Smile, 50, RightToLeft.No);
            Assert.True(emoji.Top > text.Bottom, "the picture starts a second line");
            Assert.Equal(0, emoji.Left);
            // A word with no space to break at goes whole onto the next line.
            (text, emoji) = Paint(Smile + "Wonderful", 90, RightToLeft.No);
            Assert.True(text.Top > emoji.Bottom, "the word starts a second line");
        }

        // Paints red text on black through the label's own OnPaint and returns the bounds of the
        // text and of the blank (white) emoji picture.
        private static (Rectangle Text, Rectangle Emoji) Paint(string value, int width, RightToLeft direction)
        {
            const int height = 60;
            using (var label = new EmojiLabel { AutoSize = false, Size = new Size(width, height), BackColor = Color.Black,
                ForeColor = Color.Red, Font = new Font(FontFamily.GenericSansSerif, 12), RightToLeft = direction, Text = value })
            using (var bitmap = new Bitmap(width, height))
            {
                label.DrawToBitmap(bitmap, new Rectangle(0, 0, width, height));
                Rectangle text = Rectangle.Empty, emoji = Rectangle.Empty;
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++)
                    {
                        var c = bitmap.GetPixel(x, y);
                        var pixel = new Rectangle(x, y, 1, 1);
                        if (c.R > 240 && c.G > 240 && c.B > 240)
                            emoji = emoji.IsEmpty ? pixel : Rectangle.Union(emoji, pixel);
                        else if (c.R > 100 && c.G < 80)
                            text = text.IsEmpty ? pixel : Rectangle.Union(text, pixel);
                    }
                Assert.False(text.IsEmpty, "text painted");
                Assert.False(emoji.IsEmpty, "emoji picture painted");
                return (text, emoji);
            }
        }
    }
}
