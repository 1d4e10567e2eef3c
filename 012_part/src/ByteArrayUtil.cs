/// <summary>
/// Static byte-array helpers: equality by content that handles null, a shallow clone that passes
/// null through, and a position-shifted XOR checksum that returns 0 for null or empty input.
/// </summary>
internal sealed class ByteArrayUtil
{
    public ByteArrayUtil()
    {
    }

    public static bool AreEqual(byte[] first, byte[] second)
    {
        // The same reference, including both null, counts as equal; exactly one null does not.
        return ((first == second) || (((first != null) && (second != null)) && HaveSameContent(first, second)));
    }

    public static byte[] CloneBytes(byte[] data)
    {
        return ((data != null) ? ((byte[]) data.Clone()) : null);
    }

    public static int ComputeChecksum(byte[] data)
    {
        int num = 0;
        if (data != null)
        {
            for (int i = 0; i != data.Length; i++)
            {
                // Each byte is shifted left by 0 to 3 bits according to its position; {1, 1} gives
                // 1 ^ 2 = 3.
                num ^= data[i] << (i % 4);
            }
        }
        return num;
    }

    private static bool HaveSameContent(byte[] first, byte[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }
}
