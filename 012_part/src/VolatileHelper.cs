/*
 * Each CopyVolatile overload reads the shared static source with Volatile.Read, narrows it to the
 * parameter's type, stores it in x and writes it to sink with Volatile.Write. ClearArray zeroes a
 * range, or with no range the first GetLength(0) elements.
 */
using System;
using System.Threading;

internal static class VolatileHelper
{
    static int source;

    static int sink;

    public static void CopyVolatile(ref byte x)
    {
        // The byte cast keeps the low 8 bits: source 300 becomes 44, and 44 is what reaches sink.
        x = (byte)(Volatile.Read(ref source));
        Volatile.Write(ref sink, x);
    }

    public static void CopyVolatile(ref int x)
    {
        x = (Volatile.Read(ref source));
        Volatile.Write(ref sink, x);
    }

    public static void CopyVolatile(ref long x)
    {
        x = (Volatile.Read(ref source));
        Volatile.Write(ref sink, (int)x);
    }

    public static void CopyVolatile(ref char x)
    {
        x = (char)(Volatile.Read(ref source));
        Volatile.Write(ref sink, x);
    }

    public static void ClearArray(Array a, int i, int n)
    {
        Array.Clear(a, i, n);
    }

    public static void ClearArray(Array a)
    {
        ClearArray(a, 0, a.GetLength(0));
    }
}
