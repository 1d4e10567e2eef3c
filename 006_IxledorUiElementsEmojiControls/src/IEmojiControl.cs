/*
 * Gives the emoji controls' underlying Control and any saved color of hidden text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements.EmojiControls
{
    public interface IEmojiControl
    {
        Control control
        {
            get;
        }

        Color? OverloadColor
        {
            get;
        }
    }
}
