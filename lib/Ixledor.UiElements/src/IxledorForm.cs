using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// Base of the product's windows: they share the product's default font.
    /// </summary>
    public class IxledorForm : Form
    {
        public IxledorForm()
        {
            this.Font = new Font(Fonts.DefaultFont, 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        }
    }
}
