/*
 * A TextBox that hides its native text when unfocused and draws it again through
 * EmojiControlExtensions.draw. On each WM_PAINT, a focused box, or one with a password char, shows
 * its normal text. Otherwise ForeColor is set to BackColor and the old color is kept in
 * overloadClr. After the base paint, the helper draws into the display rectangle inset by 2
 * pixels. Once the box is focused, the saved color is put back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Ixledor.UiElements.EmojiControls
{
    [ToolboxBitmap(typeof(TextBox))]
    public class EmojiTextBox : TextBox, IEmojiControl
    {

        public EmojiTextBox()
            : base()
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
        /// Non-null while the native text is hidden, meaning ForeColor has been set to BackColor.
        /// When set, it holds the color to restore, which is TextColor when that is set.
        /// </summary>
        private Color? overloadClr = null;

        public Color? OverloadColor
        {
            get
            {
                return overloadClr;
            }
        }

        private void setOverloadColor(Color? color)
        {
            this.overloadClr = color;
        }

        private Color? textClr = null;

        public Color? TextColor
        {
            get
            {
                return textClr;
            }
            set
            {
                textClr = value;
                // While the text is hidden, the new color only replaces the saved one, so it
                // appears on restore; writing ForeColor now would make the hidden native text
                // visible.
                if (OverloadColor != null)
                    setOverloadColor(value);
                else if (value != null)
                    ForeColor = (Color)value;
            }
        }

        protected override void WndProc(ref Message m)
        {
            bool isOverride = false;

            switch (m.Msg)
            {
                case 0x000F: // WM_PAINT
                    if (Focused || (!Focused && PasswordChar != Convert.ToChar(0)))
                    {
                        if (OverloadColor != null)
                        {
                            // OverloadColor is checked just above, so this cast never sees
                            // null.
                            ForeColor = (Color)OverloadColor;
                            setOverloadColor(null);
                        }
                    }
                    else
                    {
                        if (OverloadColor == null)
                        {
                            // This runs only once per hidden phase, because a later paint would
                            // otherwise save BackColor as the color to restore.
                            setOverloadColor(TextColor ?? ForeColor);
                            ForeColor = BackColor;
                        }

                        isOverride = true;
                    }
                    break;
            } // switch
            base.WndProc(ref m);

            if (isOverride)
            {
                Graphics gTextbox = this.CreateGraphics();

                Rectangle r = this.DisplayRectangle;
                // For example, a 100 by 20 display rectangle at 0,0 becomes 96 by 16 at 2,2.
                r.X += 2;
                r.Y += 2;
                r.Width -= 4;
                r.Height -= 4;

                EmojiControlExtensions.draw(this, gTextbox, r);
                gTextbox.Dispose();
            }
        }
    }
}
