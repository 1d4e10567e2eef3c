 
/// <summary>
/// Holds two int fields behind plain get/set accessors with no checks, and NextByte returns 0 where
/// TypeReference returns 4.
/// </summary>
sealed class AssemblyReference:MetadataEntry
{
	private int x;
	private int y;
	public AssemblyReference()
	{
	}
	public int GetX()
	{
		return x;
	}
	public void SetX(int value)
	{
		x = value;
	}
	public int GetY()
	{
		return y;
	}
	public void SetY(int value)
	{
		y = value;
	}
	public override byte NextByte()
	{
		return 0;
	}
}
