/*
 * Adds a settable runtime Type to NullValueBase; subclasses supply an element value, boxed
 * assignment and comparison with another MethodCall.
 */
using System;

internal abstract class MethodCall : NullValueBase
{
    private Type runtimeType;

    protected MethodCall()
    {
    }

    public abstract object GetElementValue();
    public abstract void SetBoxedValue(object value);
    public abstract bool IsEqualTo(MethodCall other);

    public Type GetRuntimeType()
    {
        return this.runtimeType;
    }

    public void SetRuntimeType(Type type)
    {
        this.runtimeType = type;
    }
}
