using System;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class ProductId : CommandBase {
    private static readonly Regex IdPattern = new Regex(StringTable.Get(2140624247));
    private readonly string id;

    public ProductId(string id) {
        if (id == null)
            throw new ArgumentNullException(StringTable.Get(2140629666));
        if (!IdPattern.IsMatch(id))
            throw new FormatException(StringTable.Get(2140624215) + id + StringTable.Get(2140624197));
        this.id = id;
    }

    protected override bool MatchesOther(CommandBase other) {
        var otherId = other as ProductId;
        if (otherId == null)
            return false;
        return id.Equals(otherId.id);
    }

    protected override int Code() {
        return id.GetHashCode();
    }

    internal override void Write(BlockWriter writer) {
        var reader = new SegmentReader(id);
        var stream = new MemoryStream();
        var output = new BlockWriter(stream);
        // The first two arcs share one field, so "1.2.840" writes 42 and then 840.
        int first = int.Parse(reader.NextSegment());
        int second = int.Parse(reader.NextSegment());
        WriteField(stream, (long)(first * 40 + second));
        while (reader.HasMore()) {
            string segment = reader.NextSegment();
            // Up to 17 digits always fits a long, and longer segments use BigNumber.
            if (segment.Length < 18)
                WriteField(stream, long.Parse(segment));
            else
                WriteField(stream, new BigNumber(segment));
        }
        output.Close();
        // Tag 6 is the ASN.1 object identifier tag.
        writer.WriteTagged(6, stream.ToArray());
    }

    public override string ToString() {
        return id;
    }

    private void WriteField(Stream stream, BigNumber value) {
        // Writes base-128 with the most significant group first and the high bit set on all but
        // the last byte. For example, 840 needs (10+6)/7 = 2 bytes, 0x86 0x48, and zero writes a
        // single 0 byte.
        int byteCount = (value.BitLength() + 6) / 7;
        if (byteCount == 0) {
            stream.WriteByte(0);
            return;
        }
        BigNumber remaining = value;
        byte[] buffer = new byte[byteCount];
        for (int i = byteCount - 1; i >= 0; i--) {
            buffer[i] = (byte)(remaining.IntValue() & 0x7F | 0x80);
            remaining = remaining.ShiftRight(7);
        }
        buffer[byteCount - 1] &= 0x7F;
        stream.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Uses the same base-128 form for longs, and nine bytes cover 63 bits.
    /// </summary>
    private void WriteField(Stream stream, long value) {
        byte[] buffer = new byte[9];
        int position = buffer.Length - 1;
        buffer[position] = (byte)(value & 0x7F);
        while (value >= 128) {
            value >>= 7;
            buffer[--position] = (byte)((value & 0x7F) | 0x80);
        }
        stream.Write(buffer, position, buffer.Length - position);
    }
}
