using System;

/// <summary>
/// Base for typed values that can be copied from one another.
/// </summary>
internal abstract partial class ValueBase
{
    /// <summary>Constructor.</summary>
    protected ValueBase() { }

    /// <summary>
    /// Nothing shown reads or writes this field.
    /// </summary>
    private Type valueType;

    /// <summary>The value, boxed.</summary>
    public abstract object BoxedValue { get; set; }
    /// <summary>Must be implemented by derived classes. Copies the value of the other object into this one.</summary>
    public abstract ValueBase Assign(ValueBase other);
    /// <summary>Must be implemented by derived classes. Should simply return a copy of the current object.</summary>
    public abstract ValueBase Clone();
}
