/*
 * Reads little-endian integers, floating-point numbers, decimals, characters and length-prefixed
 * strings from a ByteSource, turning bytes into text with a Decoder from the chosen Encoding.
 * Fixed-width reads go through FillBuffer into the shared scratch buffer and are assembled by
 * shifting. Text reads stage bytes in a 128-byte array, or, when the source's runtime type is
 * exactly ByteSource, decode straight out of that source's own buffer. Strings carry a 7-bit
 * variable-length byte count that ReadStringLength reads before ReadString decodes the body. After
 * Close or Dispose the stream field is null, and every read method that checks it throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

internal sealed class BinaryDataReader : IDisposable
{
    /// <summary>
    /// Set to null on disposal; the public read methods test it to detect use after Close.
    /// </summary>
    private ByteSource stream;
    /// <summary>
    /// Scratch array for fixed-width reads; it is sized to at least 16 bytes so ReadDecimal's
    /// 16-byte read fits.
    /// </summary>
    private byte[] buffer;
    private Decoder decoder;
    /// <summary>
    /// Staging array of 128 bytes for text reads, allocated on first use and shared by ReadString,
    /// InternalReadChars and InternalReadOneChar.
    /// </summary>
    private byte[] charBytes;
    private char[] singleChar;
    private char[] charBuffer;
    /// <summary>
    /// Largest number of chars that 128 encoded bytes can decode to; it sizes charBuffer so one
    /// chunk always fits.
    /// </summary>
    private int maxCharsSize;
    /// <summary>
    /// True for UnicodeEncoding, where each char needs two bytes, so byte requests are doubled.
    /// </summary>
    private bool twoBytesPerChar;
    /// <summary>
    /// True only when the source is exactly ByteSource and not a subclass; it enables the
    /// internal-buffer fast paths.
    /// </summary>
    private bool isMemorySource;

    /// <summary>
    /// Defaults to UTF-8 decoding.
    /// </summary>
    public BinaryDataReader(ByteSource input) : this(input, new UTF8Encoding())
    {
    }

    public BinaryDataReader(ByteSource input, Encoding encoding)
    {
        if (input == null)
        {
            throw new ArgumentNullException(StringDecoder.Decode(1035176377));
        }
        if (encoding == null)
        {
            throw new ArgumentNullException(StringDecoder.Decode(1035176373));
        }
        if (!input.CanRead())
        {
            throw new ArgumentException(StringDecoder.Decode(1035176322));
        }

        stream = input;
        decoder = encoding.GetDecoder();
        maxCharsSize = encoding.GetMaxCharCount(128);
        // For UTF-8 one char can need several bytes. The floor of 16 matters more than this
        // figure, because FillBuffer(16) for decimals writes 16 bytes.
        int minBufferSize = encoding.GetMaxByteCount(1);
        if (minBufferSize < 16)
        {
            minBufferSize = 16;
        }
        buffer = new byte[minBufferSize];
        charBuffer = null;
        charBytes = null;
        twoBytesPerChar = encoding is UnicodeEncoding;
        // An exact type comparison, so a subclass of ByteSource takes the general path even if it
        // shares the internal members.
        isMemorySource = stream.GetType() == typeof(ByteSource);
    }

    public ByteSource GetBaseStream()
    {
        return stream;
    }

    public void Close()
    {
        Dispose(true);
    }

    /// <summary>
    /// Nulls the stream field before closing it, so a failing Close still leaves the reader marked
    /// closed. Clearing every buffer afterwards makes later calls fail on the null-stream checks
    /// rather than reuse stale data.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            ByteSource source = stream;
            stream = null;
            if (source != null)
            {
                source.Close();
            }
        }
        stream = null;
        buffer = null;
        decoder = null;
        charBytes = null;
        singleChar = null;
        charBuffer = null;
    }

    void IDisposable.Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Returns -1 on a non-seekable source instead of reading, because the position could not be
    /// restored. Otherwise it reads one char and seeks back to where it started.
    /// </summary>
    public int PeekChar()
    {
        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }
        if (!stream.CanSeek())
        {
            return -1;
        }
        long position = stream.GetPosition();
        int value = ReadCharCode();
        stream.SetPosition(position);
        return value;
    }

    public int ReadCharCode()
    {
        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }
        return InternalReadOneChar();
    }

    public bool ReadBoolean()
    {
        // Any nonzero byte reads as true.
        FillBuffer(1);
        return buffer[0] != 0;
    }

    public byte ReadByte()
    {
        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }
        // Calls the source's ReadByte directly rather than FillBuffer; -1 signals end of data and
        // is turned into an exception.
        int value = stream.ReadByte();
        if (value == -1)
        {
            throw new Exception(StringDecoder.Decode(1035176439));
        }
        return (byte)value;
    }

    public sbyte ReadSByte()
    {
        FillBuffer(1);
        return (sbyte)buffer[0];
    }

    public char ReadChar()
    {
        int value = ReadCharCode();
        // ReadCharCode reports end of data as -1, which cannot be returned as a char, so it
        // becomes an exception here.
        if (value == -1)
        {
            throw new Exception(StringDecoder.Decode(1035176439));
        }
        return (char)value;
    }

    public short ReadInt16()
    {
        FillBuffer(2);
        // Little-endian: the bytes 0x34, 0x12 give 0x1234.
        return (short)(buffer[0] | buffer[1] << 8);
    }

    public ushort ReadUInt16()
    {
        FillBuffer(2);
        return (ushort)(buffer[0] | buffer[1] << 8);
    }

    public int ReadInt32()
    {
        // Memory sources hand back the integer themselves, which skips the copy into buffer.
        if (isMemorySource)
        {
            return stream.InternalReadInt32();
        }
        FillBuffer(4);
        // Example: the bytes 01 00 00 80 give 0x80000001, which is negative because the top byte
        // lands in the sign bit.
        return buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24;
    }

    public uint ReadUInt32()
    {
        FillBuffer(4);
        return (uint)(buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24);
    }

    public long ReadInt64()
    {
        FillBuffer(8);
        uint low = (uint)(buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24);
        uint high = (uint)(buffer[4] | buffer[5] << 8 | buffer[6] << 16 | buffer[7] << 24);
        // Both halves are uint, so the low word is zero-extended when OR-ed into the shifted high
        // word and cannot smear sign bits upward.
        return (long)((ulong)high << 32 | low);
    }

    public ulong ReadUInt64()
    {
        FillBuffer(8);
        uint low = (uint)(buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24);
        uint high = (uint)(buffer[4] | buffer[5] << 8 | buffer[6] << 16 | buffer[7] << 24);
        return (ulong)high << 32 | low;
    }

    public float ReadSingle()
    {
        FillBuffer(4);
        uint bits = (uint)(buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24);
        // SingleBits overlays a uint and a float at the same offset, which reinterprets the 32
        // bits without arithmetic conversion.
        SingleBits converter = default(SingleBits);
        converter.BitsValue = bits;
        return converter.FloatValue;
    }

    public double ReadDouble()
    {
        FillBuffer(8);
        uint low = (uint)(buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24);
        uint high = (uint)(buffer[4] | buffer[5] << 8 | buffer[6] << 16 | buffer[7] << 24);
        return BitConverter.Int64BitsToDouble((long)((ulong)high << 32 | low));
    }

    /// <summary>
    /// Bit 31 of flags is the sign and bits 16–23 are the scale. For example, low 12345 with flags
    /// 0x80020000 gives -123.45.
    /// </summary>
    private static decimal ToDecimal(int low, int middle, int high, int flags)
    {
        bool isNegative = (flags & int.MinValue) != 0;
        byte scale = (byte)(flags >> 16);
        return new decimal(low, middle, high, isNegative, scale);
    }

    /// <summary>
    /// Expects at least 16 bytes laid out as four little-endian ints in the order low, middle,
    /// high, flags, the same layout ReadDecimal fills into buffer.
    /// </summary>
    internal static decimal DecimalFromBytes(byte[] bytes)
    {
        int low = bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24;
        int middle = bytes[4] | bytes[5] << 8 | bytes[6] << 16 | bytes[7] << 24;
        int high = bytes[8] | bytes[9] << 8 | bytes[10] << 16 | bytes[11] << 24;
        int flags = bytes[12] | bytes[13] << 8 | bytes[14] << 16 | bytes[15] << 24;
        return ToDecimal(low, middle, high, flags);
    }

    public decimal ReadDecimal()
    {
        FillBuffer(16);
        return DecimalFromBytes(buffer);
    }

    public string ReadString()
    {
        int currentPosition = 0;
        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }

        // The prefix counts encoded bytes, not chars. A negative value can arise when a five-byte
        // prefix overflows int.
        int length = ReadStringLength();
        if (length < 0)
        {
            throw new IOException(string.Format(CultureInfo.CurrentCulture, StringDecoder.Decode(1035176391), new object[0]), length);
        }
        if (length == 0)
        {
            return string.Empty;
        }

        if (charBytes == null)
        {
            charBytes = new byte[128];
        }
        if (charBuffer == null)
        {
            charBuffer = new char[maxCharsSize];
        }

        StringBuilder builder = null;
        do
        {
            // Reads at most 128 bytes per pass. For a 300-byte string the passes request 128, 128
            // and then 44 bytes.
            int readLength = length - currentPosition > 128 ? 128 : length - currentPosition;
            // Read may return fewer bytes than asked for, so progress is counted by bytesRead, not
            // readLength.
            int bytesRead = stream.Read(charBytes, 0, readLength);
            if (bytesRead == 0)
            {
                throw new Exception(StringDecoder.Decode(1035176439));
            }

            int charsRead = decoder.GetChars(charBytes, 0, bytesRead, charBuffer, 0);
            // Fast path: if the first read returned the whole string, it is built directly and no
            // StringBuilder is allocated.
            if (currentPosition == 0 && bytesRead == length)
            {
                return new string(charBuffer, 0, charsRead);
            }

            if (builder == null)
            {
                builder = new StringBuilder(length);
            }
            // The Decoder keeps partial multi-byte sequences between calls, so a char split across
            // two chunks is completed on the next pass.
            builder.Append(charBuffer, 0, charsRead);
            currentPosition += bytesRead;
        }
        while (currentPosition < length);

        return builder.ToString();
    }

    /// <summary>
    /// Validates the arguments and then returns the number of chars actually read, which can be
    /// less than count at end of data.
    /// </summary>
    public int ReadChars(char[] chars, int index, int count)
    {
        if (chars == null)
        {
            throw new ArgumentNullException(StringDecoder.Decode(1035176486), StringDecoder.Decode(1035176499));
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176477), StringDecoder.Decode(1035176470));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176527), StringDecoder.Decode(1035176470));
        }
        if (chars.Length - index < count)
        {
            throw new ArgumentException(StringDecoder.Decode(1035176216));
        }
        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }
        return InternalReadChars(chars, index, count);
    }

    /// <summary>
    /// Each pass asks for as many bytes as chars remain (doubled for UTF-16), capped at 128. For
    /// example, 100 remaining UTF-16 chars request 200 bytes, capped to 128. Because multi-byte
    /// encodings yield fewer chars than bytes, the loop repeats until count chars are decoded or
    /// the source runs out.
    /// </summary>
    private int InternalReadChars(char[] chars, int index, int count)
    {
        int charsRead = 0;
        int byteCount = 0;
        int charsRemaining = count;

        if (charBytes == null)
        {
            charBytes = new byte[128];
        }

        while (charsRemaining > 0)
        {
            byteCount = charsRemaining;
            if (twoBytesPerChar)
            {
                byteCount <<= 1;
            }
            if (byteCount > 128)
            {
                byteCount = 128;
            }

            if (isMemorySource)
            {
                ByteSource source = stream;
                // Records where the unread bytes start in the source's buffer. InternalEmulateRead
                // then advances past up to byteCount of them and returns how many were available,
                // and the decode reads them in place.
                int position = source.InternalGetPosition();
                byteCount = source.InternalEmulateRead(byteCount);
                if (byteCount == 0)
                {
                    // At end of data it returns the partial count decoded so far.
                    return count - charsRemaining;
                }
                charsRead = decoder.GetChars(source.InternalGetBuffer(), position, byteCount, chars, index);
            }
            else
            {
                byteCount = stream.Read(charBytes, 0, byteCount);
                if (byteCount == 0)
                {
                    return count - charsRemaining;
                }
                charsRead = decoder.GetChars(charBytes, 0, byteCount, chars, index);
            }

            charsRemaining -= charsRead;
            index += charsRead;
        }

        return count;
    }

    /// <summary>
    /// Feeds the decoder one byte at a time (two for UTF-16) until it emits a char, so a three-byte
    /// UTF-8 char takes three passes. On a decoding exception the position is moved back to where
    /// this call began before the exception is rethrown.
    /// </summary>
    private int InternalReadOneChar()
    {
        int charsRead = 0;
        int byteCount = 0;
        long savedPosition = 0L;

        if (stream.CanSeek())
        {
            savedPosition = stream.GetPosition();
        }
        if (charBytes == null)
        {
            charBytes = new byte[128];
        }
        if (singleChar == null)
        {
            singleChar = new char[1];
        }

        while (charsRead == 0)
        {
            byteCount = twoBytesPerChar ? 2 : 1;

            int value = stream.ReadByte();
            charBytes[0] = (byte)value;
            if (value == -1)
            {
                byteCount = 0;
            }

            // In UTF-16 mode a missing second byte leaves one byte to decode; the Decoder may hold
            // it and the next pass then hits the end of data.
            if (byteCount == 2)
            {
                value = stream.ReadByte();
                charBytes[1] = (byte)value;
                if (value == -1)
                {
                    byteCount = 1;
                }
            }

            // End of data before any byte of the char was read yields -1.
            if (byteCount == 0)
            {
                return -1;
            }

            try
            {
                charsRead = decoder.GetChars(charBytes, 0, byteCount, singleChar, 0);
            }
            catch
            {
                if (stream.CanSeek())
                {
                    // Relative seek by the negative distance travelled since the call started,
                    // which rewinds every byte consumed.
                    stream.Seek(savedPosition - stream.GetPosition(), SeekOrigin.Current);
                }
                throw;
            }
        }

        return singleChar[0];
    }

    public char[] ReadCharArray(int count)
    {
        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176536), StringDecoder.Decode(1035176470));
        }

        char[] chars = new char[count];
        int charsRead = InternalReadChars(chars, 0, count);
        // On a short read the array is trimmed. BlockCopy counts bytes, so it copies 2 bytes for
        // each char.
        if (charsRead != count)
        {
            char[] copy = new char[charsRead];
            Buffer.BlockCopy(chars, 0, copy, 0, 2 * charsRead);
            chars = copy;
        }
        return chars;
    }

    public int ReadBytes(byte[] bytes, int index, int count)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringDecoder.Decode(1035176533), StringDecoder.Decode(1035176499));
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176622), StringDecoder.Decode(1035176470));
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176635), StringDecoder.Decode(1035176470));
        }
        if (bytes.Length - index < count)
        {
            throw new ArgumentException(StringDecoder.Decode(1035176216));
        }
        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }
        // A single Read call, so it may return fewer than count bytes without reaching end of
        // data.
        return stream.Read(bytes, index, count);
    }

    public byte[] ReadByteArray(int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.Decode(1035176628), StringDecoder.Decode(1035176470));
        }
        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }

        byte[] result = new byte[count];
        int offset = 0;
        // Keeps reading the remainder until count is met or Read returns 0. For example, asking
        // for 10 bytes when only 6 remain returns a 6-byte array.
        do
        {
            int bytesRead = stream.Read(result, offset, count);
            if (bytesRead == 0)
            {
                break;
            }
            offset += bytesRead;
            count -= bytesRead;
        }
        while (count > 0);

        if (offset != result.Length)
        {
            byte[] copy = new byte[offset];
            Buffer.BlockCopy(result, 0, copy, 0, offset);
            result = copy;
        }
        return result;
    }

    /// <summary>
    /// count must not exceed buffer's length. The one-byte case uses ReadByte; larger cases loop
    /// because Read may deliver partial data. A zero-byte Read means end of data and throws, and
    /// any bytes already read stay in buffer.
    /// </summary>
    private void FillBuffer(int byteCount)
    {
        int offset = 0;
        int bytesRead = 0;

        if (stream == null)
        {
            throw new Exception(StringDecoder.Decode(1035176421));
        }

        if (byteCount == 1)
        {
            bytesRead = stream.ReadByte();
            if (bytesRead == -1)
            {
                throw new Exception(StringDecoder.Decode(1035176439));
            }
            buffer[0] = (byte)bytesRead;
            return;
        }

        do
        {
            bytesRead = stream.Read(buffer, offset, byteCount - offset);
            if (bytesRead == 0)
            {
                throw new Exception(StringDecoder.Decode(1035176439));
            }
            offset += bytesRead;
        }
        while (offset < byteCount);
    }

    /// <summary>
    /// Decodes a 7-bit variable-length integer, lowest group first, where a set high bit means
    /// another byte follows. For example, 0xAC 0x02 gives 44 + (2 &lt;&lt; 7) = 300. A sixth byte
    /// is rejected once shift reaches 35, and bits of the fifth byte above bit 31 are lost in the
    /// shift.
    /// </summary>
    internal int ReadStringLength()
    {
        int result = 0;
        int shift = 0;
        byte value;
        do
        {
            if (shift == 35)
            {
                throw new FormatException(StringDecoder.Decode(1035176577));
            }
            value = ReadByte();
            result |= (value & 127) << shift;
            shift += 7;
        }
        while ((value & 128) != 0);
        return result;
    }

    /// <summary>
    /// Explicit layout places both fields at offset 0 so they share the same four bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct SingleBits
    {
        [FieldOffset(0)]
        public float FloatValue;

        [FieldOffset(0)]
        public uint BitsValue;
    }
}
