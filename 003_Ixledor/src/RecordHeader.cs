/// <summary>
/// Holds a record, an integer kind and five unsigned parts. The setters store any value, including
/// null, without checks.
/// </summary>
internal sealed class RecordHeader
{
	private RecordData record;

	private int kind;

	private uint partOne;

	private uint partTwo;

	private uint partThree;

	private uint partFour;

	private uint partFive;

	public RecordData GetRecord()
	{
		return record;
	}

	public void SetRecord(RecordData value)
	{
		record = value;
	}

	public int GetKind()
	{
		return kind;
	}

	public void SetKind(int value)
	{
		kind = value;
	}

	public uint GetPartOne()
	{
		return partOne;
	}

	public void SetPartOne(uint value)
	{
		partOne = value;
	}

	public uint GetPartTwo()
	{
		return partTwo;
	}

	public void SetPartTwo(uint value)
	{
		partTwo = value;
	}

	public uint GetPartThree()
	{
		return partThree;
	}

	public void SetPartThree(uint value)
	{
		partThree = value;
	}

	public uint GetPartFour()
	{
		return partFour;
	}

	public void SetPartFour(uint value)
	{
		partFour = value;
	}

	public uint GetPartFive()
	{
		return partFive;
	}

	public void SetPartFive(uint value)
	{
		partFive = value;
	}
}
