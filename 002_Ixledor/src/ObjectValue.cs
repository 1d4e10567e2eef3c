/// <summary>
/// Holds any object. CopyFrom takes every kind through BoxedValue, so it never throws for an
/// unknown kind.
/// </summary>
internal sealed class ObjectValue : TypedValue
{
	private object content;

	public ObjectValue()
	{
	}

	public object GetValue()
	{
		return content;
	}

	public void SetValue(object newValue)
	{
		content = newValue;
	}

	public override object BoxedValue
	{
		get { return GetValue(); }
		set { SetValue(value); }
	}

	public override int Kind
	{
		get { return 20; }
	}

	public override TypedValue CopyFrom(TypedValue source)
	{
		SetLabel(source.GetLabel());
		SetValue(source.BoxedValue);
		return this;
	}

	public override TypedValue Clone()
	{
		ObjectValue copy = new ObjectValue();
		// Shallow copy: the clone shares the same content reference.
		copy.SetValue(content);
		copy.SetLabel(GetLabel());
		return copy;
	}
}
