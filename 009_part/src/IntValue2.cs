using System;

internal sealed class IntValue2 : UnsupportedValue
{
	private int value;

	public int GetValue()
	{
		return this.value;
	}

	public void SetValue(int value)
	{
		this.value = value;
	}

	public override ValueKind GetKind()
	{
		return ValueKind.IntVariant;
	}

	/// <summary>
	/// Only IntVariant is accepted; other kinds throw after the name has been copied.
	/// </summary>
	public override TypedValue AssignFrom(TypedValue value)
	{
		this.SetName(value.GetName());
		ValueKind kind = value.GetKind();
		if (kind == ValueKind.IntVariant)
		{
			this.SetValue(((IntValue2)value).GetValue());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override TypedValue Copy()
	{
		IntValue2 copy = new IntValue2();
		copy.SetValue(this.value);
		copy.SetName(this.GetName());
		return copy;
	}
}
