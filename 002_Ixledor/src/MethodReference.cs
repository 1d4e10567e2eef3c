/*
 * Wraps a reflected method so it can pass through the same copy and clone calls as other values.
 * The method is exposed through Value and, via its runtime handle, as a native function pointer.
 */
using System;
using System.Reflection;

internal sealed class MethodReference : CopyableValue
{
    private MethodBase method;

    public MethodReference()
    {
    }

    public MethodBase GetMethod()
    {
        return method;
    }

    public void SetMethod(MethodBase value)
    {
        method = value;
    }

    public IntPtr GetFunctionPointer()
    {
        // MethodHandle.GetFunctionPointer gives the address of the method's code. A null method
        // throws a NullReferenceException here.
        return GetMethod().MethodHandle.GetFunctionPointer();
    }

    public override object Value
    {
        get { return GetMethod(); }
        // A value that is not a MethodBase throws InvalidCastException.
        set { SetMethod((MethodBase)value); }
    }

    public override ValueKind Kind
    {
        get { return ValueKind.Method; }
    }

    public override CopyableValue CopyFrom(CopyableValue source)
    {
        // The tag is copied before the kind check, so it changes even when the exception follows.
        SetTag(source.GetTag());
        ValueKind kind = source.Kind;
        if (kind == ValueKind.Method)
        {
            SetMethod(((MethodReference)source).GetMethod());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override CopyableValue Clone()
    {
        MethodReference copy = new MethodReference();
        copy.SetMethod(method);
        copy.SetTag(GetTag());
        return copy;
    }
}
