using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[DefaultMember("Item")]
internal abstract class ListBase : ElementBase, IEnumerable
{
	private readonly ArrayList items;

	protected internal ListBase(int capacity)
	{
		items = new ArrayList(capacity);
	}

	public int GetCount()
	{
		return items.Count;
	}

	public IEnumerator GetEnumerator()
	{
		return items.GetEnumerator();
	}

	protected internal void Add(ListItem item)
	{
		items.Add(item);
	}

	protected override bool IsSameAs(ElementBase other)
	{
		ListBase list = other as ListBase;
		if (list == null)
		{
			return false;
		}
		// Counts are compared first, so the lockstep loop covers every item of both lists.
		if (GetCount() != list.GetCount())
		{
			return false;
		}
		IEnumerator enumerator = GetEnumerator();
		IEnumerator otherEnumerator = list.GetEnumerator();
		while (enumerator.MoveNext() && otherEnumerator.MoveNext())
		{
			// Each item's encodable form is compared with the other list's raw item.
			if (!((ListItem)enumerator.Current).ToEncodable().Equals(otherEnumerator.Current))
			{
				return false;
			}
		}
		return true;
	}

	protected override int GetRank()
	{
		// XOR of item hashes ignores order, so equal lists always hash equally; null items are
		// skipped.
		int hash = 0;
		foreach (object item in this)
		{
			if (item != null)
			{
				hash ^= item.GetHashCode();
			}
		}
		return hash;
	}

	public override string ToString()
	{
		return ListFormatter.FormatList(items);
	}
}
