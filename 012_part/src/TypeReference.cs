 
/// <summary>
/// Holds a label, enabled and visible flags, a MethodSignature array, and index and lastIndex
/// values. The flags start false and both indices start at -1 until set. All accessors store and
/// return values as given, with no checks or copying of the array, and NextByte returns 4 where
/// AssemblyReference returns 0.
/// </summary>
sealed class TypeReference:MetadataEntry
{
	private string label;
	private bool enabled = false;
	private bool visible = false;
	private MethodSignature[] items;
	private int index = -1;
	private int lastIndex = -1;
	public TypeReference()
	{
	}
	public string GetLabel()
	{
		return label;
	}
	public void SetLabel(string value)
	{
		label = value;
	}
	public bool GetEnabled()
	{
		return enabled;
	}
	public void SetEnabled(bool value)
	{
		enabled = value;
	}
	public bool GetVisible()
	{
		return visible;
	}
	public void SetVisible(bool value)
	{
		visible = value;
	}
	public MethodSignature[] GetItems()
	{
		return items;
	}
	public void SetItems(MethodSignature[] value)
	{
		items = value;
	}
	public int GetIndex()
	{
		return index;
	}
	public void SetIndex(int value)
	{
		index = value;
	}
	public int GetLastIndex()
	{
		return lastIndex;
	}
	public void SetLastIndex(int value)
	{
		lastIndex = value;
	}
	public override byte NextByte()
	{
		return 4;
	}
}
