/*
 * Serializes values into a tag-length-value byte layout. Writer emits a tag byte, then a short or
 * long length, then the payload, and writes a two-byte null marker when WriteObject gets null.
 * HexBytes holds a raw byte array, compares and hashes it by content, and writes itself under tag
 * 3 with a leading zero byte. LazyHolder builds a ProtocolRecord on the first Resolve call and
 * reuses it afterwards. KnownNames holds a fixed set of Kind values built from resource strings,
 * where later entries extend earlier ones as prefixes.
 */
using System;
using System.IO;
using System.Text;

internal class Writer : BinaryWriterBase
{
    public Writer(Stream output)
        : base(output)
    {
    }

    /// <summary>
    /// Emits one element as tag byte, length, then all of data. The tag is cast to byte, so only
    /// its low eight bits are written: 259 writes 3. A null data throws only after the tag byte has
    /// already gone out.
    /// </summary>
    internal void WriteTagged(int tag, byte[] data)
    {
        WriteByte((byte)tag);
        WriteLength(data.Length);
        Write(data, 0, data.Length);
    }

    /// <summary>
    /// Uses the ASN.1 definite-length form. A length up to 127 is one byte; above that comes a
    /// first byte of 0x80 plus the count of length bytes, followed by the length big-endian.
    /// </summary>
    private void WriteLength(int length)
    {
        if (length > 127)
        {
            // Counts the bytes the value needs by shifting right eight bits at a time: 300 (0x12C)
            // gives size 2, and 70000 (0x11170) gives size 3.
            int size = 1;
            uint remaining = (uint)length;
            while ((remaining >>= 8) != 0u)
            {
                size++;
            }
            WriteByte((byte)(size | 128));
            // Writes from the most significant byte down, so for 300 the full output is 0x82 0x01
            // 0x2C.
            for (int shift = (size - 1) * 8; shift >= 0; shift -= 8)
            {
                WriteByte((byte)(length >> shift));
            }
            return;
        }
        // Short form: a length of 5 becomes the single byte 0x05.
        WriteByte((byte)length);
    }

    /// <summary>
    /// Tag 5 with a zero length, the two bytes 05 00.
    /// </summary>
    protected void WriteNull()
    {
        WriteByte((byte)5);
        WriteByte((byte)0);
    }

    /// <summary>
    /// Null is written as the null marker. Otherwise the item converts itself to an encodable form,
    /// which writes through this same writer.
    /// </summary>
    public virtual void WriteObject(ListItem item)
    {
        if (item == null)
        {
            WriteNull();
            return;
        }
        item.ToEncodable().Write(this);
    }
}

/// <summary>
/// Byte-string value whose encoding puts the byte from Tag() before the content and writes the
/// result under tag 3.
/// </summary>
internal sealed class HexBytes : ByteStringBase
{
    private static readonly char[] HexDigits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

    /// <summary>
    /// Holds the caller's array itself, so later changes to that array show up in comparisons,
    /// hashing and output.
    /// </summary>
    private readonly byte[] bytes;

    public HexBytes(byte[] bytes)
    {
        this.bytes = bytes;
    }

    public int Tag()
    {
        return 0;
    }

    /// <summary>
    /// Equal only to another HexBytes whose bytes match in length and content; two instances
    /// sharing one array are equal at once.
    /// </summary>
    protected override bool IsSameAs(ElementBase other)
    {
        HexBytes that = other as HexBytes;
        if (that == null)
        {
            return false;
        }
        return ByteArrays.AreEqual(bytes, that.bytes);
    }

    /// <summary>
    /// Combines every byte with XOR, shifting byte i left by i % 4 bits: for {1, 1} that is 1 ^ 2 =
    /// 3. Equal contents always give equal results, which keeps this consistent with IsSameAs.
    /// </summary>
    protected override int GetRank()
    {
        int hash = 0;
        for (int i = 0; i != bytes.Length; i++)
        {
            hash ^= (bytes[i] & 255) << i % 4;
        }
        return hash;
    }

    internal override void Write(Writer writer)
    {
        // Builds a buffer one byte longer than the content: for {0xAB} it is {0x00, 0xAB}, and the
        // writer then emits 03 02 00 AB.
        byte[] data = new byte[GetBytes().Length + 1];
        data[0] = (byte)Tag();
        Array.Copy(GetBytes(), 0, data, 1, data.Length - 1);
        writer.WriteTagged(3, data);
    }

    /// <summary>
    /// Returns the stored array, not a copy.
    /// </summary>
    public byte[] GetBytes()
    {
        return bytes;
    }

    public override string ToString()
    {
        // Starts from a resource-provided prefix and appends the encoded form from GetEncoded in
        // the base class, not the raw bytes.
        StringBuilder builder = new StringBuilder(ResourceStrings.GetString(-903210188));
        byte[] encoded = GetEncoded();
        for (int i = 0; i != encoded.Length; i++)
        {
            uint value = encoded[i];
            // Appends two uppercase hex digits per byte, high nibble first, so 0x3C appends "3C".
            builder.Append(HexDigits[(int)((value >> 4) & 15u)]);
            builder.Append(HexDigits[encoded[i] & 15]);
        }
        return builder.ToString();
    }
}

/// <summary>
/// Builds its ProtocolRecord on the first Resolve call and returns that same instance on later
/// calls.
/// </summary>
internal abstract class LazyHolder
{
    private ProtocolRecord cached;

    protected abstract ProtocolRecord CreateCache();

    public ProtocolRecord Resolve()
    {
        // A null from CreateCache is not kept, so the next Resolve call runs CreateCache again.
        if (cached == null)
        {
            cached = CreateCache();
        }
        return cached;
    }
}

internal static class KnownNames
{
    /// <summary>
    /// Each Kind is created once, when the class is first used. Field initializers run top to
    /// bottom, so bases such as Name08, Name13, Name14, Name35, Name46 and Name50 are set before
    /// the entries that add a suffix to them.
    /// </summary>
    public static readonly Kind Name01 = new Kind(ResourceStrings.GetString(-903201331));
    public static readonly Kind Name02 = new Kind(ResourceStrings.GetString(-903201307));
    public static readonly Kind Name03 = new Kind(ResourceStrings.GetString(-903201379));
    public static readonly Kind Name04 = new Kind(ResourceStrings.GetString(-903201359));
    public static readonly Kind Name05 = new Kind(ResourceStrings.GetString(-903201707));
    public static readonly Kind Name06 = new Kind(ResourceStrings.GetString(-903201719));
    public static readonly Kind Name07 = new Kind(ResourceStrings.GetString(-903201695));
    public static readonly Kind Name08 = new Kind(ResourceStrings.GetString(-903201767));
    /// <summary>
    /// Joins a base Kind with a suffix, relying on how Kind combines with a string. Several groups
    /// reuse the same suffix keys, so those entries differ only by their base.
    /// </summary>
    public static readonly Kind Name09 = new Kind(Name08 + ResourceStrings.GetString(-903201743));
    public static readonly Kind Name10 = new Kind(Name08 + ResourceStrings.GetString(-903201736));
    public static readonly Kind Name11 = new Kind(Name08 + ResourceStrings.GetString(-903201745));
    public static readonly Kind Name12 = new Kind(Name08 + ResourceStrings.GetString(-903201578));
    public static readonly Kind Name13 = new Kind(ResourceStrings.GetString(-903201571));
    public static readonly Kind Name14 = new Kind(Name13 + ResourceStrings.GetString(-903201545));
    public static readonly Kind Name15 = new Kind(Name14 + ResourceStrings.GetString(-903201743));
    public static readonly Kind Name16 = new Kind(Name14 + ResourceStrings.GetString(-903201736));
    public static readonly Kind Name17 = new Kind(Name14 + ResourceStrings.GetString(-903201745));
    public static readonly Kind Name18 = new Kind(Name14 + ResourceStrings.GetString(-903201578));
    public static readonly Kind Name19 = new Kind(Name14 + ResourceStrings.GetString(-903201538));
    public static readonly Kind Name20 = new Kind(Name14 + ResourceStrings.GetString(-903201563));
    public static readonly Kind Name21 = new Kind(Name14 + ResourceStrings.GetString(-903201556));
    public static readonly Kind Name22 = new Kind(Name14 + ResourceStrings.GetString(-903201645));
    public static readonly Kind Name23 = new Kind(Name14 + ResourceStrings.GetString(-903201638));
    public static readonly Kind Name24 = new Kind(Name14 + ResourceStrings.GetString(-903201663));
    public static readonly Kind Name25 = new Kind(Name14 + ResourceStrings.GetString(-903201609));
    public static readonly Kind Name26 = new Kind(Name14 + ResourceStrings.GetString(-903201603));
    public static readonly Kind Name27 = new Kind(Name14 + ResourceStrings.GetString(-903201629));
    public static readonly Kind Name28 = new Kind(Name14 + ResourceStrings.GetString(-903201623));
    public static readonly Kind Name29 = new Kind(Name14 + ResourceStrings.GetString(-903200929));
    public static readonly Kind Name30 = new Kind(Name14 + ResourceStrings.GetString(-903200955));
    public static readonly Kind Name31 = new Kind(Name14 + ResourceStrings.GetString(-903200949));
    public static readonly Kind Name32 = new Kind(Name14 + ResourceStrings.GetString(-903200911));
    public static readonly Kind Name33 = new Kind(Name14 + ResourceStrings.GetString(-903200921));
    public static readonly Kind Name34 = new Kind(Name14 + ResourceStrings.GetString(-903200915));
    public static readonly Kind Name35 = new Kind(Name13 + ResourceStrings.GetString(-903201743));
    public static readonly Kind Name36 = new Kind(Name35 + ResourceStrings.GetString(-903201743));
    public static readonly Kind Name37 = new Kind(Name35 + ResourceStrings.GetString(-903201736));
    public static readonly Kind Name38 = new Kind(Name35 + ResourceStrings.GetString(-903201745));
    public static readonly Kind Name39 = new Kind(Name35 + ResourceStrings.GetString(-903201578));
    public static readonly Kind Name40 = new Kind(Name35 + ResourceStrings.GetString(-903201538));
    public static readonly Kind Name41 = new Kind(Name35 + ResourceStrings.GetString(-903201563));
    public static readonly Kind Name42 = new Kind(Name35 + ResourceStrings.GetString(-903201556));
    public static readonly Kind Name43 = new Kind(ResourceStrings.GetString(-903201005));
    public static readonly Kind Name44 = new Kind(ResourceStrings.GetString(-903201013));
    public static readonly Kind Name45 = new Kind(ResourceStrings.GetString(-903200989));
    public static readonly Kind Name46 = new Kind(ResourceStrings.GetString(-903200805));
    public static readonly Kind Name47 = new Kind(Name46 + ResourceStrings.GetString(-903201736));
    public static readonly Kind Name48 = new Kind(Name46 + ResourceStrings.GetString(-903201745));
    public static readonly Kind Name49 = new Kind(Name46 + ResourceStrings.GetString(-903200955));
    public static readonly Kind Name50 = new Kind(ResourceStrings.GetString(-903200783));
    public static readonly Kind Name51 = new Kind(Name50 + ResourceStrings.GetString(-903201743));
    public static readonly Kind Name52 = new Kind(Name50 + ResourceStrings.GetString(-903201736));
    public static readonly Kind Name53 = new Kind(Name50 + ResourceStrings.GetString(-903201745));
    public static readonly Kind Name54 = new Kind(Name50 + ResourceStrings.GetString(-903201578));
    public static readonly Kind Name55 = new Kind(Name50 + ResourceStrings.GetString(-903201538));
    public static readonly Kind Name56 = new Kind(Name50 + ResourceStrings.GetString(-903201563));
    public static readonly Kind Name57 = new Kind(Name50 + ResourceStrings.GetString(-903201556));
    public static readonly Kind Name58 = new Kind(Name50 + ResourceStrings.GetString(-903201645));
}
