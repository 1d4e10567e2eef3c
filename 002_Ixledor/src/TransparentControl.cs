using System.Windows.Forms;

internal sealed class TransparentControl : BaseControl
{
	public TransparentControl()
	{
		// Without this style, setting a translucent BackColor throws ArgumentException.
		SetStyle(ControlStyles.SupportsTransparentBackColor, true);
	}
}
