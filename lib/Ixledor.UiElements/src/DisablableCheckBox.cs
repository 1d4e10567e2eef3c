using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// The check box the settings panel switches off while a setting cannot be changed. It is a
    /// plain CheckBox: Enabled decides whether the user can toggle it.
    /// </summary>
    public class DisablableCheckBox : CheckBox
    {
    }
}
