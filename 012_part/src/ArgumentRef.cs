/*
 * Holds one int as a kind-19 value. CopyFrom accepts only another kind-19 source, and Clone builds
 * a new instance carrying the same int and tag.
 */
using System;
 
sealed class ArgumentRef:NullValueBase
{
	private int value;
	public ArgumentRef()
	{
	}
	public int GetValue()
	{
		return value;
	}
	public void SetValue(int newValue)
	{
		value = newValue;
	}
	public override int GetKind()
	{
		return 19;
	}
	public override ValueBase CopyFrom(ValueBase other)
	{
		// The tag is written before the kind check, so a source of another kind throws
		// ArgumentOutOfRangeException after this object already carries that source's tag.
		SetTag(other.GetTag());
		int kind = other.GetKind();
		if(kind == 19)
		{
			SetValue(((ArgumentRef)other).GetValue());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
	public override ValueBase Clone()
	{
		ArgumentRef copy = new ArgumentRef();
		copy.SetValue(value);
		copy.SetTag(GetTag());
		return copy;
	}
}
