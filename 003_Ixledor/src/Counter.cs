/// <summary>
/// Holds one integer that callers read and overwrite, with no range check.
/// </summary>
internal sealed class Counter
{
	private int count;

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}
}
