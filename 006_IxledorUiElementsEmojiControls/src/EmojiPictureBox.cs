/*
 * A PictureBox that shows one emoji, loaded by Emoji.GetImage from the embedded resource named
 * after its codepoint file name, such as "1f680".
 */
using System.Windows.Forms;
using System.Drawing;

namespace Ixledor.UiElements.EmojiControls
{
    [ToolboxBitmap(typeof(PictureBox))]
    public class EmojiPictureBox : PictureBox, IEmojiControl
    {

        public EmojiPictureBox(Emojis.Emoji emoji)
        {
            this.setEmoji(emoji);
        }

        /// <summary>
        /// Only FileName is set, which is enough because GetImage reads nothing else.
        /// </summary>
        public EmojiPictureBox(string codepoint) : this(new Emojis.Emoji() { FileName = codepoint}) { }

        public Control control
        {
            get
            {
                return this;
            }
        }

        private Color? overloadClr = null;

        public Color? OverloadColor
        {
            get
            {
                return overloadClr;
            }
        }

        public void setEmoji(Emojis.Emoji emoji)
        {
            // GetImage returns null when no embedded resource matches the file name, which leaves
            // the box empty.
            this.Image = emoji.GetImage();
        }

        public void setEmoji(string codepoint)
        {
            setEmoji(new Emojis.Emoji() { FileName = codepoint});
        }

    }
}
