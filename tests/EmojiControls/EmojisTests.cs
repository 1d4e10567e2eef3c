using Ixledor.UiElements.EmojiControls;
using Xunit;

namespace Ixledor.Tests.EmojiControls
{
    public class EmojisTests
    {
        [Fact]
        public void PictureBoxShowsAKnownCodePointAndNothingForAnUnknownOne()
        {
            Assert.NotNull(new EmojiPictureBox("1F680").Image);
            Assert.Null(new EmojiPictureBox("1f9ff").Image);
        }

        [Fact]
        public void CharacterGivesItsCodePointsWithoutSelectorsAndNoneForTrailingAscii()
        {
            var keycap = Emojis.getEmojiForChar("#\uFE0F\u20E3");
            Assert.Equal("23-20e3", keycap.FileName);
            Assert.True(keycap.HaveImage());
            Assert.NotNull(keycap.GetImage());

            var accented = Emojis.getEmojiForChar("\u00E9");
            Assert.Equal("e9", accented.FileName);
            Assert.False(accented.HaveImage());
            Assert.Null(accented.GetImage());

            Assert.Null(Emojis.getEmojiForChar("a"));
        }
    }
}
