using System.Collections;
using System.Reflection;

/// <summary>
/// Items keep insertion order.
/// </summary>
[DefaultMember("Item")]
internal sealed class ItemSource : IEnumerable
{
	private readonly ArrayList items = new ArrayList();

	public ItemSource(params ListItem[] values)
	{
		this.AddRange(values);
	}

	public int Count()
	{
		return this.items.Count;
	}

	public IEnumerator GetEnumerator()
	{
		return this.items.GetEnumerator();
	}

	public void AddRange(ListItem[] values)
	{
		// A null array throws; null items are stored as they are.
		foreach (ListItem value in values)
		{
			this.items.Add(value);
		}
	}
}
