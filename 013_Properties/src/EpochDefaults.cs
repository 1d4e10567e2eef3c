/*
 * Exposes one shared, read-only DateTime that serves as a fixed reference point.
 */
using System;

internal sealed class EpochDefaults
{
    public static readonly DateTime Epoch = new DateTime(2000, 1, 1);
}
