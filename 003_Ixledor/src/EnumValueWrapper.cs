/*
 * Holds a non-null Enum value as a StateBase; null throws ArgumentException.
 */
using System;

internal sealed class EnumValueWrapper : StateBase {
    private Enum enumValue;

    public EnumValueWrapper(Enum value) {
        if (value == null)
            throw new ArgumentException();
        enumValue = value;
    }
}
