/*
 * A Label whose painting is handed entirely to EmojiControlExtensions.drawStringInRect, which gets
 * its text, client area, AutoSize and TextAlign; it exposes itself through IEmojiControl.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Ixledor.UiElements.EmojiControls
{
    [ToolboxBitmap(typeof(Label))]
    public class EmojiLabel : Label, IEmojiControl
    {

        public EmojiLabel()
        {
        }

        public Control control
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Nothing in this class assigns it, so OverloadColor is always null for a label.
        /// </summary>
        private Color? overloadClr = null;

        public Color? OverloadColor
        {
            get
            {
                return overloadClr;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            EmojiControlExtensions.drawStringInRect(this, e.Graphics, Text, ClientRectangle, AutoSize, TextAlign);
        }
    }
}
