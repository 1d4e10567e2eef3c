using System;

/// <summary>
/// Base for value references. The backing type stays null until SetBackingType is called.
/// </summary>
internal abstract class Reference : NullValue
{
	private Type backingType;

	public abstract object GetValue();

	public abstract void SetValue(object value);

	public abstract bool IsSameAs(Reference other);

	protected Reference()
	{
	}

	public Type GetBackingType()
	{
		return backingType;
	}

	public void SetBackingType(Type type)
	{
		backingType = type;
	}
}
