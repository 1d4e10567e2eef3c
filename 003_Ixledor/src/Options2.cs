/// <summary>
/// Holds two flags, a label, two single Items and two Item arrays, each read and set through
/// matching accessors with no checks. Setters store the reference they are given, so a caller that
/// keeps an array and changes it later also changes what GetItems or GetExtra returns.
/// </summary>
internal sealed class Options2 : EntryKind
{
	private bool enabled;

	private bool visible;

	private Item primary;

	private string label;

	private Item[] items;

	private Item[] extra;

	private Item fallback;

	public Options2()
	{
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool flag)
	{
		enabled = flag;
	}

	public bool GetVisible()
	{
		return visible;
	}

	public void SetVisible(bool flag)
	{
		visible = flag;
	}

	public Item GetPrimary()
	{
		return primary;
	}

	public void SetPrimary(Item item)
	{
		primary = item;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string text)
	{
		label = text;
	}

	public Item[] GetItems()
	{
		return items;
	}

	public void SetItems(Item[] values)
	{
		items = values;
	}

	public Item[] GetExtra()
	{
		return extra;
	}

	public void SetExtra(Item[] values)
	{
		extra = values;
	}

	public Item GetFallback()
	{
		return fallback;
	}

	public void SetFallback(Item item)
	{
		fallback = item;
	}

	public override NodeKind GetKind()
	{
		// Reports NodeKind value 2 for this entry kind.
		return (NodeKind)2;
	}
}
