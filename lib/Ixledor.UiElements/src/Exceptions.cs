using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// The product's error messages. mainForm is the window that owns a message when its caller
    /// names none.
    /// </summary>
    public class Exceptions
    {
        public static Form mainForm;
    }
}
