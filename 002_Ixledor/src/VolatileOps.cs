/*
 * Each VolatileCopy overload discards the incoming value of loc and replaces it with a volatile
 * read of readSource, narrowed to loc's type. It then volatile-writes that value, as an int, into
 * writeSink. ClearAll clears GetLength(0) elements starting at index 0.
 */
using System;
using System.Threading;

internal static class VolatileOps {
    private static int readSource;
    private static int writeSink;

    public static void VolatileCopy(ref byte loc) {
        loc = (byte)Volatile.Read(ref readSource);
        Volatile.Write(ref writeSink, (int)loc);
    }

    public static void VolatileCopy(ref int loc) {
        loc = Volatile.Read(ref readSource);
        Volatile.Write(ref writeSink, loc);
    }

    public static void VolatileCopy(ref long loc) {
        loc = Volatile.Read(ref readSource);
        Volatile.Write(ref writeSink, (int)loc);
    }

    public static void VolatileCopy(ref char loc) {
        loc = (char)Volatile.Read(ref readSource);
        Volatile.Write(ref writeSink, (int)loc);
    }

    public static void ClearRange(Array array, int offset, int length) {
        Array.Clear(array, offset, length);
    }

    public static void ClearAll(Array array) {
        ClearRange(array, 0, array.GetLength(0));
    }
}
