/*
 * Holds a non-null enum value as a StackValue, rejecting null when constructed.
 */
using System;

internal sealed class BoxedValue : StackValue
{
    private Enum value;

    public BoxedValue(Enum value)
    {
        if (value == null)
        {
            throw new ArgumentException();
        }
        this.value = value;
    }
}
