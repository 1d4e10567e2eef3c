using System.Windows.Forms;

/// <summary>
/// Pairs the caller's confirmation flag with the Windows Forms DialogResult.
/// </summary>
public sealed class DialogOutcome
{
	public bool isConfirmed;
	public DialogResult result;

	public DialogOutcome(bool isConfirmed, DialogResult result)
	{
		this.isConfirmed = isConfirmed;
		this.result = result;
	}
}
