/*
 * Refers to one element of an array by its index vector and reads or writes it through
 * Array.GetValue and SetValue. Clone and the copy-from overload share the array and index
 * references instead of copying them.
 */
using System;

internal sealed class Snapshot : MethodCall
{
	private Array values;

	private int[] indices;

	public Snapshot()
	{
	}

	public Array Values()
	{
		return values;
	}

	public void SetValues(Array A_0)
	{
		values = A_0;
	}

	public int[] Indices()
	{
		return indices;
	}

	public void SetIndices(int[] A_0)
	{
		indices = A_0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetElementValue()
	{
		return Values().GetValue(Indices());
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetBoxedValue(object A_0)
	{
		Values().SetValue(A_0, Indices());
	}

	public override ValueBase Clone()
	{
		Snapshot copy = new Snapshot();
		copy.SetValues(Values());
		copy.SetIndices(Indices());
		copy.SetRuntimeType(GetRuntimeType());
		copy.avs(avs());
		return copy;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int __ne21ed1e1fb598ddadd764977()
	{
		return 21;
	}

	/// <summary>
	/// Only a source whose kind code is 21, the value the parameterless overload returns for
	/// Snapshot, can be copied; any other throws, though avs is already copied by then.
	/// </summary>
	public override ValueBase __ne21ed1e1fb598ddadd764977(ValueBase A_0)
	{
		avs(A_0.avs());
		int num = A_0.__ne21ed1e1fb598ddadd764977();
		if (num == 21)
		{
			Snapshot other = (Snapshot)A_0;
			SetValues(other.Values());
			SetIndices(other.Indices());
			SetRuntimeType(other.GetRuntimeType());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override bool IsEqualTo(MethodCall A_0)
	{
		// Equality requires the very same array instance plus element-wise equal indices.
		Snapshot other = (Snapshot)A_0;
		if ((object)Values() == (object)other.Values())
		{
			return ArrayEquality.ArraysEqual(Indices(), other.Indices());
		}
		return false;
	}
}
