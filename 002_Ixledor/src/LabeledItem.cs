/// <summary>
/// Exception derived from LicenseException that passes its message to the base.
/// </summary>
internal sealed class LabeledItem : LicenseException
{
	public LabeledItem(string A_0) : base(A_0)
	{
	}
}
