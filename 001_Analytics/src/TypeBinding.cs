/*
 * Abstract binding that stores a Type through overloaded BoundType accessors and leaves value
 * access and comparison to subclasses.
 */
using LibCommands;
using LibRegistry;
using System;

internal abstract class TypeBinding : BindingBase
{
	private Type boundType;

	public abstract object GetValue();

	public abstract void SetValue(object value);

	public abstract bool IsEqualTo(TypeBinding other);

	public Type BoundType()
	{
		return boundType;
	}

	public void BoundType(Type type)
	{
		boundType = type;
	}
}
