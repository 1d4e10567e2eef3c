/*
 * Holds a dotted object identifier, checked against a regular expression, and writes it in ASN.1
 * form. The first two arcs are combined as 40·first + second, and each field is base-128 and
 * big-endian, with the high bit set on every byte except the last. The whole body is then written
 * with tag 6. Equality and hashing use only the identifier string.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class ObjectIdentifier : ComparableNode
{
    private static readonly Regex ValidPattern = new Regex(StringLookup.Get(1249682639));

    private readonly string identifier;

    public ObjectIdentifier(string identifier)
    {
        if (identifier == null)
        {
            throw new ArgumentNullException(StringLookup.Get(1249682656));
        }
        if (!ValidPattern.IsMatch(identifier))
        {
            throw new FormatException(StringLookup.Get(1249682671) + identifier + StringLookup.Get(1249682681));
        }
        this.identifier = identifier;
    }

    protected override bool IsEqualTo(ComparableNode node)
    {
        ObjectIdentifier other = node as ObjectIdentifier;
        if (other == null)
        {
            return false;
        }
        return identifier.Equals(other.identifier);
    }

    protected override int GetHashValue()
    {
        return identifier.GetHashCode();
    }

    internal override void Accept(ObjectWriter writer)
    {
        SegmentReader segments = new SegmentReader(identifier);
        MemoryStream buffer = new MemoryStream();
        ObjectWriter bufferWriter = new ObjectWriter(buffer);

        // For example, 1.2.840 gives a first field of 1·40 + 2 = 42, followed by 840 encoded as
        // the bytes 0x86 0x48.
        int first = int.Parse(segments.NextSegment());
        int second = int.Parse(segments.NextSegment());
        WriteField(buffer, (long)(first * 40 + second));

        while (segments.HasMore())
        {
            string segment = segments.NextSegment();
            // Segments shorter than 18 digits are below 10^17 and fit in a long. Longer segments
            // take the BigNumber path.
            if (segment.Length < 18)
            {
                WriteField(buffer, long.Parse(segment));
            }
            else
            {
                WriteField(buffer, new BigNumber(segment));
            }
        }

        bufferWriter.Close();
        writer.WriteEncoded(6, buffer.ToArray());
    }

    public override string ToString()
    {
        return identifier;
    }

    private void WriteField(Stream output, BigNumber fieldValue)
    {
        // The number of 7-bit groups, rounded up. A zero value has a bit length of 0 and is
        // written as a single 0 byte.
        int byteCount = (fieldValue.BitLength + 6) / 7;
        if (byteCount == 0)
        {
            output.WriteByte(0);
            return;
        }

        BigNumber remaining = fieldValue;
        byte[] encoded = new byte[byteCount];
        // Fills the array from the last byte backwards, 7 bits at a time, marking every byte as
        // continued. The last byte is then cleared of its marker.
        for (int i = byteCount - 1; i >= 0; i--)
        {
            encoded[i] = (byte)((remaining.IntValue & 0x7F) | 0x80);
            remaining = remaining.ShiftRight(7);
        }
        encoded[byteCount - 1] &= 0x7F;
        output.Write(encoded, 0, encoded.Length);
    }

    private void WriteField(Stream output, long fieldValue)
    {
        // Nine bytes hold 63 bits at 7 bits per byte, which is enough for any non-negative long.
        // For example, 300 becomes 0x82 0x2C.
        byte[] encoded = new byte[9];
        int position = encoded.Length - 1;
        encoded[position] = (byte)(fieldValue & 0x7F);
        while (fieldValue >= 128)
        {
            fieldValue >>= 7;
            encoded[--position] = (byte)((fieldValue & 0x7F) | 0x80);
        }
        output.Write(encoded, position, encoded.Length - position);
    }
}
