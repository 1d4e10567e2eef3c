/*
 * Wraps a System.Array as one more kind of CopyableValue.
 */
using System;

internal sealed class ArrayValue : CopyableValue
{
    private Array values;
}
