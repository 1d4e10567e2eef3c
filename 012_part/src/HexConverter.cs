using System.IO;

/// <summary>Provides utility methods for converting between bytes and hex characters.</summary>
internal sealed class HexConverter
{
    /// <summary>Constructor.</summary>
    public HexConverter() { }

    /// <summary>
    /// A single shared codec instance serves every call.
    /// </summary>
    private static readonly HexStringParser codec = new HexCodec();

    /// <summary>Converts hex-string to byte-array.</summary>
    public static byte[] Decode(string src)
    {
        // The capacity is half the characters rounded up, so 5 hex characters reserve 3 bytes.
        var dst = new MemoryStream((src.Length + 1) / 2);
        codec.DecodeHex(src, dst);
        return dst.ToArray();
    }

    /// <summary>Converts byte-array to hex characters.</summary>
    public static byte[] Encode(byte[] bytes)
    {
        // A null array throws when its Length is read.
        return Encode(bytes, 0, bytes.Length);
    }

    /// <summary>Converts the given range of a byte-array to hex characters.</summary>
    public static byte[] Encode(byte[] bytes, int offset, int length)
    {
        // Each byte becomes two hex characters, so 4 bytes reserve 8.
        var dst = new MemoryStream(length * 2);
        codec.EncodeHex(bytes, offset, length, dst);
        return dst.ToArray();
    }
}
