/*
 * Wraps a byte array as a node. Equality compares contents, Code mixes the bytes by position,
 * Write emits them as a tag-3 record, and GetKey renders hex text after a StringTable prefix.
 */
using System;
using System.Text;

internal sealed class OctetStringNode : IdentifiedObject
{
    private static readonly char[] HexDigits = new char[]{ '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
    private readonly byte[] bytes;

    public OctetStringNode(byte[] data)
    {
        this.bytes = data;
    }

    public int GetTag()
    {
        return 0;
    }

    protected override bool MatchesOther(CommandBase other)
    {
        OctetStringNode node = other as OctetStringNode;
        return ((node != null) && ByteArrayUtil.AreEqual(this.bytes, node.bytes));
    }

    protected override int Code()
    {
        int num = 0;
        // Same mix as ByteArrayUtil.ComputeChecksum, but this one needs bytes to be non-null.
        for (int i = 0; i != this.bytes.Length; i++)
        {
            num ^= (this.bytes[i] & 0xff) << (i % 4);
        }
        return num;
    }

    internal override void Write(BlockWriter writer)
    {
        // A leading 0 byte from GetTag comes before the data; with tag 3 this is the DER BIT
        // STRING form with no unused bits, so {0xAB} is written as 03 02 00 AB.
        byte[] tag = new byte[this.GetBytes().Length + 1];
        tag[0] = (byte) this.GetTag();
        Array.Copy(this.GetBytes(), 0, tag, 1, tag.Length - 1);
        writer.WriteTagged(3, tag);
    }

    public byte[] GetBytes()
    {
        return this.bytes;
    }

    public override string GetKey()
    {
        StringBuilder builder = new StringBuilder(StringTable.yv(2140630115));
        byte[] data = this.wu();
        for (int i = 0; i != data.Length; i++)
        {
            uint num2 = data[i];
            builder.Append(HexDigits[(int) ((num2 >> 4) & 15)]);
            builder.Append(HexDigits[data[i] & 15]);
        }
        return builder.ToString();
    }
}
