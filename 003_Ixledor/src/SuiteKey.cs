/*
 * Wraps a dotted identifier string, checks it against a regular expression on construction and
 * uses the string alone for equality and hashing. Encode writes it as an ASN.1 OBJECT IDENTIFIER,
 * tag 6: the first two numbers combine into one value, and every value becomes base-128 groups
 * with a continuation bit. Tokens too long for a long go through the big-number overload.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class SuiteKey : ProviderInfo
{
    private static readonly Regex identifierPattern = new Regex(StringDecoder.Decode(1035183143));

    private readonly string identifier;

    public SuiteKey(string identifier)
    {
        if (identifier == null)
        {
            throw new ArgumentNullException(StringDecoder.Decode(1035183050));
        }
        if (!identifierPattern.IsMatch(identifier))
        {
            // The message embeds the rejected identifier between two fixed strings.
            throw new FormatException(StringDecoder.Decode(1035183047) + identifier + StringDecoder.Decode(1035183061));
        }
        this.identifier = identifier;
    }

    protected override bool EqualsCore(ProviderInfo other)
    {
        SuiteKey key = other as SuiteKey;
        if (key == null)
        {
            return false;
        }
        return identifier.Equals(key.identifier);
    }

    protected override int HashCodeCore()
    {
        return identifier.GetHashCode();
    }

    internal override void Encode(PacketWriter writer)
    {
        OidParser parser = new OidParser(identifier);
        MemoryStream stream = new MemoryStream();
        PacketWriter streamWriter = new PacketWriter(stream);

        int first = int.Parse(parser.NextToken());
        int second = int.Parse(parser.NextToken());
        // The standard first-arc packing: for "1.2.840", 1 * 40 + 2 = 42 becomes the single byte
        // 0x2A.
        WriteField(stream, (long)(first * 40 + second));

        while (parser.HasMoreTokens())
        {
            string token = parser.NextToken();
            // Under 18 digits always fits in a long. Longer tokens are parsed into a Context and
            // encoded by the bit-length-driven overload.
            if (token.Length < 18)
            {
                WriteField(stream, long.Parse(token));
            }
            else
            {
                WriteField(stream, new Context(token));
            }
        }

        streamWriter.Close();
        writer.WriteEncoded(6, stream.ToArray());
    }

    public override string ToString()
    {
        return identifier;
    }

    /// <summary>
    /// The byte count is the bit length rounded up to 7-bit groups, and zero encodes as a single 0
    /// byte. Groups are filled from the end with the high bit set, and the final byte's high bit is
    /// then cleared. For 300 (9 bits), the result is 2 bytes, 0x82 0x2C.
    /// </summary>
    private void WriteField(Stream stream, Context value)
    {
        int byteCount = (value.GetBitLength() + 6) / 7;
        if (byteCount == 0)
        {
            stream.WriteByte(0);
            return;
        }

        Context remaining = value;
        byte[] bytes = new byte[byteCount];
        for (int i = byteCount - 1; i >= 0; i--)
        {
            bytes[i] = (byte)(remaining.GetIntValue() & 127 | 128);
            remaining = remaining.ShiftRight(7);
        }
        bytes[byteCount - 1] = (byte)(bytes[byteCount - 1] & 127);
        stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Each threshold is a power of 128, so the nested tests emit one continuation byte per extra
    /// group, most significant group first; the byte cast keeps only that group's low 7 bits plus
    /// the set high bit. For example, 840 passes only the first test and writes 0x86 then 0x48.
    /// </summary>
    private void WriteField(Stream stream, long value)
    {
        if (value >= 128L)
        {
            if (value >= 16384L)
            {
                if (value >= 2097152L)
                {
                    if (value >= 268435456L)
                    {
                        if (value >= 34359738368L)
                        {
                            if (value >= 4398046511104L)
                            {
                                if (value >= 562949953421312L)
                                {
                                    if (value >= 72057594037927936L)
                                    {
                                        stream.WriteByte((byte)(value >> 56 | 128L));
                                    }
                                    stream.WriteByte((byte)(value >> 49 | 128L));
                                }
                                stream.WriteByte((byte)(value >> 42 | 128L));
                            }
                            stream.WriteByte((byte)(value >> 35 | 128L));
                        }
                        stream.WriteByte((byte)(value >> 28 | 128L));
                    }
                    stream.WriteByte((byte)(value >> 21 | 128L));
                }
                stream.WriteByte((byte)(value >> 14 | 128L));
            }
            stream.WriteByte((byte)(value >> 7 | 128L));
        }
        // The final group goes out without the continuation bit, which marks the end of the value.
        stream.WriteByte((byte)(value & 127L));
    }
}
