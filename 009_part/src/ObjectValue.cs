using System;

/// <summary>
/// Holds any payload without conversion.
/// </summary>
internal sealed class ObjectValue : TypedValue
{
	private object payload;

	public object ReadPayload()
	{
		return this.payload;
	}

	public void WritePayload(object value)
	{
		this.payload = value;
	}

	public override object GetBoxedValue()
	{
		return this.ReadPayload();
	}

	public override void SetValue2(object value)
	{
		this.WritePayload(value);
	}

	public override ValueKind GetKind()
	{
		return ValueKind.Object;
	}

	public override TypedValue AssignFrom(TypedValue value)
	{
		this.SetName(value.GetName());
		// Accepts every kind through its boxed value.
		this.WritePayload(value.GetBoxedValue());
		return this;
	}

	public override TypedValue Copy()
	{
		ObjectValue copy = new ObjectValue();
		// The copy shares the same payload reference.
		copy.WritePayload(this.payload);
		copy.SetName(this.GetName());
		return copy;
	}
}
