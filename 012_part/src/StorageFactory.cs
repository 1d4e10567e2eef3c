using System;

/// <summary>
/// Creates a byte store, preferring one that passes a self-test.
/// </summary>
internal static class StorageFactory
{
    /// <summary>Returns a self-tested store, or the fallback store when none passes.</summary>
    public static CharHexPair CreateOrDefault()
    {
        // Callers always get a store; when the memory-backed one fails its self-test, the
        // stream-backed store is used instead.
        return TryCreate() ?? new StreamCharHexPair();
    }

    /// <summary>
    /// Creates a store and returns it if it passes the self-test, otherwise null.
    /// </summary>
    private static CharHexPair TryCreate()
    {
        try
        {
            var result = new MemoryStreamCharHexPair();

            if (!SelfTest(result))
            {
                // A store that fails the test is disposed before null is returned, so it is not
                // left open.
                result.Dispose();
                return null;
            }

            return result;
        }
        catch (Exception ex) when (!IsThreadAbort(ex))
        {
            return null;
        }
    }

    /// <summary> Returns true for exceptions that must not be swallowed. </summary>
    private static bool IsThreadAbort(Exception ex)
    {
        return ex is System.Threading.ThreadAbortException || ex is System.Threading.ThreadInterruptedException;
    }

    /// <summary> Writes, reads back and clears a few bytes to check that the store works. </summary>
    private static bool SelfTest(CharHexPair buffer)
    {
        // The test values cover the minimum, a byte with the high bit set, and the maximum.
        byte[] bytes = new byte[] {
        0, 130, 255 };
        for (int i = 0; i < bytes.Length; i++)
        {
            byte b = bytes[i];
            buffer.Set(i, ref b);
        }

        if (buffer.Count() != bytes.Length)
            return false;

        for (int i = 0; i < bytes.Length; i++)
        {
            buffer.Get(i, out byte b);
            if (b != bytes[i])
                return false;
        }

        // Clear must leave the count at zero, or the store counts as failed.
        buffer.Clear();
        if (buffer.Count() != 0)
            return false;

        return true;
    }
}
