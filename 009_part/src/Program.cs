using System;

internal sealed class NodeCombiner
{
	/// <summary>
	/// Scans both factors together from the top bit, adding first, second or their precomputed sum
	/// for each bit pair, so each step does at most one combine.
	/// </summary>
	private static KeyedDescriptor Combine(KeyedDescriptor first, BigNumber firstFactor, KeyedDescriptor second, BigNumber secondFactor)
	{
		int num = Math.Max(firstFactor.BitLength(), secondFactor.BitLength());
		KeyedDescriptor sum = first.CombineWith(second);
		KeyedDescriptor result = first.GetScope().FieldSize();
		for (int i = num - 1; i >= 0; i--)
		{
			result = result.Normalize();
			if (firstFactor.TestBit(i))
			{
				if (secondFactor.TestBit(i))
				{
					result = result.CombineWith(sum);
				}
				else
				{
					result = result.CombineWith(first);
				}
			}
			else if (secondFactor.TestBit(i))
			{
				result = result.CombineWith(second);
			}
		}
		return result;
	}

	public static KeyedDescriptor CombineChecked(KeyedDescriptor first, BigNumber firstFactor, KeyedDescriptor second, BigNumber secondFactor)
	{
		// Both inputs must share one scope; Combine itself does not check this.
		if (!first.GetScope().Equals(second.GetScope()))
		{
			throw new ArgumentException(ResourceStrings.GetString(-903200252));
		}
		return Combine(first, firstFactor, second, secondFactor);
	}
}
