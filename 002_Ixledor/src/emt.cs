/// <summary>
/// Provides several small helpers. Typed value holders report a numeric Kind and copy from other
/// holders by switching on that Kind. A SHA-1 block hasher packs big-endian words into an 80-word
/// schedule and compresses each full 16-word block. A factory keeps a native byte store only when
/// it passes a write, read and clear self-test. BufferedByteSource hands out bytes from a
/// refillable buffer and drops them when the wrapped source is reseeded, while ValueKey compares
/// and hashes by its current value alone. The rest show errors on the owner's UI thread, draw a
/// trapezoid tab, run one combined bit loop over two points whose ajz() results must be equal, and
/// compare reflection types after unwrapping by-ref, pointer, array and constructed generic forms.
/// </summary>
internal sealed class ULongValue:gc
{
    /// <summary>
    /// Backs both GetValue and the boxed FromObject view, and is 0 until set.
    /// </summary>
    private ulong storedValue;
    public ULongValue()
    {}
    public ulong GetValue()
    {
        return storedValue;
    }
    public void SetValue(ulong newValue)
    {
        storedValue = newValue;
    }
    /// <summary>
    /// Reading boxes the ulong. Writing unboxes short, int, long, float and double with explicit
    /// casts, which wrap negatives outside a checked context: int -1 becomes 18446744073709551615
    /// instead of throwing.
    /// </summary>
    public override object FromObject
    {
        get
        {
            return GetValue();
        }
        set
        {
            if (value is short)
            {
                SetValue((ulong)(short)value);
            }
            else if (value is int)
            {
                SetValue((ulong)(int)value);
            }
            else if (value is long)
            {
                SetValue((ulong)(long)value);
            }
            else if (value is float)
            {
                // A float or double is truncated toward zero, so 3.9 stores 3; outside a checked
                // context a value beyond the ulong range gives an unspecified result rather than
                // an exception.
                SetValue((ulong)(float)value);
            }
            else if (value is double)
            {
                SetValue((ulong)(double)value);
            }
            else
            {
                // Every other type, such as byte, uint or string, goes through Convert.ToUInt64,
                // which throws rather than wraps on negative or too-large input.
                SetValue(System.Convert.ToUInt64(value));
            }
        }
    }
    /// <summary>
    /// Builds a separate ULongValue with the same stored number and the same atu() value, leaving
    /// the original unchanged.
    /// </summary>
    public override gc __n8bede14432fa4aa0fe5bbd23()
    {
        ULongValue copy = new ULongValue();
        copy.SetValue(storedValue);
        copy.atu(atu());
        return copy;
    }
    /// <summary>
    /// CopyFrom's case 1 relies on this tag to take the number directly from another ULongValue.
    /// </summary>
    public override int Kind
    {
        get
        {
            return 1;
        }
    }
    /// <summary>
    /// Copies atu() first, then converts the source's payload according to its Kind tag. Because
    /// atu() is set before the switch, an unsupported Kind still overwrites it before
    /// ArgumentOutOfRangeException is thrown. Returns this so calls can be chained.
    /// </summary>
    public override gc CopyFrom(gc source)
    {
        atu(source.atu());
        switch (source.Kind)
        {
        case 23:
            // The payload passes through Convert.ToByte before widening, so it must fit 0–255.
            SetValue((ulong)System.Convert.ToByte(((na)(object)source).cnp()));
            break;
        case 0:
            SetValue((ulong)((gd)(object)source).atw());
            break;
        case 14:
            SetValue((ulong)((kl)(object)source).byz());
            break;
        case 9:
            SetValue((ulong)((nb)(object)source).cnr());
            break;
        case 18:
            SetValue((ulong)((bn)(object)source).acl());
            break;
        case 4:
            SetValue((ulong)((UShortValue)(object)source).GetValue());
            break;
        case 11:
            SetValue((ulong)((io)(object)source).bfn());
            break;
        case 3:
            SetValue((ulong)((o)(object)source).rw());
            break;
        case 1:
            SetValue(((ULongValue)(object)source).GetValue());
            break;
        case 7:
            // This payload arrives as object, so Convert.ToUInt64 picks the conversion and throws
            // for negative or unconvertible values.
            SetValue(System.Convert.ToUInt64((object)((bc)(object)source).aar()));
            break;
        case 20:
            SetValue(System.Convert.ToUInt64(((ObjectValue)(object)source).GetValue()));
            break;
        case 2:
            // The native-int payload is widened to long first, so a negative pointer-sized value
            // wraps into the top of the ulong range.
            SetValue((ulong)(long)(System.IntPtr)((NativeIntValue)(object)source).Value);
            break;
        case 5:
            SetValue((ulong)(System.UIntPtr)((r)(object)source).sh());
            break;
        case 15:
            SetValue((ulong)((hz)(object)source).bek());
            break;
        case 16:
            // Truncates the double toward zero, as the FromObject setter does.
            SetValue((ulong)((DoubleValue)(object)source).GetValue());
            break;
        default:
            // Any Kind not listed, including StringValue's 8, is rejected.
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
}

internal sealed class ErrorReporter:Ixledor.UiElements.Exceptions
{
    public ErrorReporter()
    {}
    /// <summary>
    /// Passes the error code and text to be.aat on the calling thread, replaces a null owner with
    /// AppShell.dnf(), then runs Exceptions.ShowError on the owner's UI thread.
    /// </summary>
    public static void ReportError(Ixledor.Errors error, string caption, log4net.ILog log, string message, System.Windows.Forms.Form owner)
    {
        be.aat(error.errorCode, error.errorText);
        if (owner == null)
        {
            owner = AppShell.dnf();
        }
        // Control.Invoke runs the call on the thread that created the form and blocks until it
        // finishes, so the display call completes before ReportError returns.
        if (owner.InvokeRequired)
        {
            owner.Invoke(new ErrorReporter.UiInvokeCallback(() => Ixledor.UiElements.Exceptions.ShowError(error, caption, log, message, owner)));
        }
        else
        {
            Ixledor.UiElements.Exceptions.ShowError(error, caption, log, message, owner);
        }
    }
    /// <summary>
    /// Follows the same sequence as ReportError, but hands the exception and the details to
    /// ShowErrorForException.
    /// </summary>
    public static void ReportException(Ixledor.Errors error, string caption, log4net.ILog log, System.Exception exception, string details, System.Windows.Forms.Form owner)
    {
        be.aat(error.errorCode, error.errorText);
        if (owner == null)
        {
            owner = AppShell.dnf();
        }
        if (owner.InvokeRequired)
        {
            owner.Invoke(new ErrorReporter.UiInvokeCallback(() => Ixledor.UiElements.Exceptions.ShowErrorForException(error, caption, log, exception, details, owner)));
        }
        else
        {
            Ixledor.UiElements.Exceptions.ShowErrorForException(error, caption, log, exception, details, owner);
        }
    }
    /// <summary>
    /// Invoke takes a Delegate, so each lambda needs this concrete parameterless delegate type to
    /// convert to.
    /// </summary>
    private delegate void UiInvokeCallback();
}

internal abstract class ValueBase:gc
{
    protected ValueBase()
    {}
    /// <summary>
    /// Holders derived from this base have no boxed form: reading or writing FromObject throws
    /// InvalidOperationException.
    /// </summary>
    public override object FromObject
    {
        get
        {
            throw new System.InvalidOperationException();
        }
        set
        {
            throw new System.InvalidOperationException();
        }
    }
    /// <summary>
    /// Reports every instance as set, with no stored flag behind it.
    /// </summary>
    public override bool IsSet
    {
        get
        {
            return true;
        }
    }
}

internal sealed class Sha1Hasher:iu
{
    /// <summary>
    /// h1..h5 are the five 32-bit chaining values; each compressed block adds into them, and
    /// WriteDigest emits them in this order.
    /// </summary>
    private int h1;
    private int h2;
    private int h3;
    private int h4;
    private int h5;
    /// <summary>
    /// Counts the 32-bit words filled in the current 64-byte block, from 0 to 15 between calls.
    /// </summary>
    private int wordOffset;
    /// <summary>
    /// Slots 0–15 hold the message block; slots 16–79 are the expanded schedule, recomputed for
    /// every block.
    /// </summary>
    private readonly int[] words = new int[80];
    public Sha1Hasher()
    {
        Reset();
    }
    /// <summary>
    /// Runs bij() first, then writes h1..h5 big-endian as 20 bytes at output[offset..offset+19]. It
    /// resets the state afterwards, so the next message starts fresh. The buffer needs 20 bytes
    /// free from offset.
    /// </summary>
    public override int WriteDigest(byte[] output, int offset)
    {
        bij();
        WriteInt(h1, output, offset);
        WriteInt(h2, output, offset + 4);
        WriteInt(h3, output, offset + 8);
        WriteInt(h4, output, offset + 12);
        WriteInt(h5, output, offset + 16);
        Reset();
        return 20;
    }
    /// <summary>
    /// Per bit, picks y where x is 1 and z where x is 0: x=1100, y=1010, z=0110 gives 1000 | 0010 =
    /// 1010.
    /// </summary>
    private static int Choose(int x, int y, int z)
    {
        return x & y | ~x & z;
    }
    /// <summary>
    /// Per bit, is set when at least two inputs are set: x=1100, y=1010, z=0110 gives 1000 | 0100 |
    /// 0010 = 1110.
    /// </summary>
    private static int Majority(int x, int y, int z)
    {
        return x & y | x & z | y & z;
    }
    public override int DigestSize()
    {
        return 20;
    }
    private static int Parity(int x, int y, int z)
    {
        return x ^ y ^ z;
    }
    internal override void __nf670001faca5fb7beb2e743b()
    {
        int A;
        int B;
        int C;
        int D;
        int E;
        int index;
        // Each new word is the XOR of words i-3, i-8, i-14 and i-16, rotated left by one bit.
        for (int i = 16; i < 80; ++i)
        {
            int mixed = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
            // Casting to uint makes >> a logical shift, so the sign bit is not smeared in and the
            // OR forms a true rotation.
            words[i] = (int)((uint)(mixed << 1) | (uint)mixed >> 31);
        }
        A = h1;
        B = h2;
        C = h3;
        D = h4;
        E = h5;
        index = 0;
        // Each pass does five steps and shifts the roles of A–E, so four passes cover a stage's 20
        // steps without swapping variables. The four stages use Choose, Parity, Majority and
        // Parity with their own constants, 80 steps in all.
        for (int round = 0; round < 4; ++round)
        {
            // Adds the head word rotated left by 5, the stage function, the next schedule word and
            // the stage constant, all wrapping modulo 2^32.
            E += (int)((uint)(A << 5) | (uint)A >> 27) + Choose(B, C, D) + words[index++] + 1518500249;
            // The word just fed to the function is rotated left by 30 (right by 2) before its next
            // role.
            B = (int)((uint)B << 30 | (uint)B >> 2);
            D += (int)((uint)(E << 5) | (uint)E >> 27) + Choose(A, B, C) + words[index++] + 1518500249;
            A = (int)((uint)A << 30 | (uint)A >> 2);
            C += (int)((uint)(D << 5) | (uint)D >> 27) + Choose(E, A, B) + words[index++] + 1518500249;
            E = (int)((uint)E << 30 | (uint)E >> 2);
            B += (int)((uint)(C << 5) | (uint)C >> 27) + Choose(D, E, A) + words[index++] + 1518500249;
            D = (int)((uint)D << 30 | (uint)D >> 2);
            A += (int)((uint)(B << 5) | (uint)B >> 27) + Choose(C, D, E) + words[index++] + 1518500249;
            C = (int)((uint)C << 30 | (uint)C >> 2);
        }
        for (int round = 0; round < 4; ++round)
        {
            E += (int)((uint)(A << 5) | (uint)A >> 27) + Parity(B, C, D) + words[index++] + 1859775393;
            B = (int)((uint)B << 30 | (uint)B >> 2);
            D += (int)((uint)(E << 5) | (uint)E >> 27) + Parity(A, B, C) + words[index++] + 1859775393;
            A = (int)((uint)A << 30 | (uint)A >> 2);
            C += (int)((uint)(D << 5) | (uint)D >> 27) + Parity(E, A, B) + words[index++] + 1859775393;
            E = (int)((uint)E << 30 | (uint)E >> 2);
            B += (int)((uint)(C << 5) | (uint)C >> 27) + Parity(D, E, A) + words[index++] + 1859775393;
            D = (int)((uint)D << 30 | (uint)D >> 2);
            A += (int)((uint)(B << 5) | (uint)B >> 27) + Parity(C, D, E) + words[index++] + 1859775393;
            C = (int)((uint)C << 30 | (uint)C >> 2);
        }
        for (int round = 0; round < 4; ++round)
        {
            E += (int)((uint)(A << 5) | (uint)A >> 27) + Majority(B, C, D) + words[index++] + -1894007588;
            B = (int)((uint)B << 30 | (uint)B >> 2);
            D += (int)((uint)(E << 5) | (uint)E >> 27) + Majority(A, B, C) + words[index++] + -1894007588;
            A = (int)((uint)A << 30 | (uint)A >> 2);
            C += (int)((uint)(D << 5) | (uint)D >> 27) + Majority(E, A, B) + words[index++] + -1894007588;
            E = (int)((uint)E << 30 | (uint)E >> 2);
            B += (int)((uint)(C << 5) | (uint)C >> 27) + Majority(D, E, A) + words[index++] + -1894007588;
            D = (int)((uint)D << 30 | (uint)D >> 2);
            A += (int)((uint)(B << 5) | (uint)B >> 27) + Majority(C, D, E) + words[index++] + -1894007588;
            C = (int)((uint)C << 30 | (uint)C >> 2);
        }
        for (int round = 0; round <= 3; ++round)
        {
            E += (int)((uint)(A << 5) | (uint)A >> 27) + Parity(B, C, D) + words[index++] + -899497514;
            B = (int)((uint)B << 30 | (uint)B >> 2);
            D += (int)((uint)(E << 5) | (uint)E >> 27) + Parity(A, B, C) + words[index++] + -899497514;
            A = (int)((uint)A << 30 | (uint)A >> 2);
            C += (int)((uint)(D << 5) | (uint)D >> 27) + Parity(E, A, B) + words[index++] + -899497514;
            E = (int)((uint)E << 30 | (uint)E >> 2);
            B += (int)((uint)(C << 5) | (uint)C >> 27) + Parity(D, E, A) + words[index++] + -899497514;
            D = (int)((uint)D << 30 | (uint)D >> 2);
            A += (int)((uint)(B << 5) | (uint)B >> 27) + Parity(C, D, E) + words[index++] + -899497514;
            C = (int)((uint)C << 30 | (uint)C >> 2);
        }
        // The block's result is added rather than assigned, so earlier blocks keep affecting the
        // chaining values.
        h1 += A;
        h2 += B;
        h3 += C;
        h4 += D;
        h5 += E;
        // Zeroing the block area keeps slots that the next block never writes at zero.
        wordOffset = 0;
        for (int i = 0; i < 16; ++i)
        {
            words[i] = 0;
        }
    }
    /// <summary>
    /// Puts the 64-bit message length into words 14 and 15. If 15 words are already used, word 14
    /// is taken, so the current block is compressed first and the length goes into a fresh zeroed
    /// block.
    /// </summary>
    internal override void __n32abe6acde6eccc03bbbffcf(long bitLength)
    {
        if (wordOffset > 14)
        {
            __nf670001faca5fb7beb2e743b();
        }
        // The high 32 bits come first, matching the big-endian word order.
        words[14] = (int)((ulong)bitLength >> 32);
        words[15] = (int)((ulong)bitLength & 0xFFFFFFFF);
    }
    /// <summary>
    /// Packs four bytes big-endian into the next word, so 01 02 03 04 becomes 0x01020304; the 16th
    /// word triggers compression. input[offset..offset+3] must exist.
    /// </summary>
    internal override void __n32abe6acde6eccc03bbbffcf(byte[] input, int offset)
    {
        words[wordOffset++] = (input[offset] & 0xFF) << 24 | (input[offset + 1] & 0xFF) << 16 | (input[offset + 2] & 0xFF) << 8 | input[offset + 3] & 0xFF;
        if (wordOffset == 16)
        {
            __nf670001faca5fb7beb2e743b();
        }
    }
    public override void Reset()
    {
        base.Reset();
        // These are the SHA-1 initial chaining values.
        h1 = 0x67452301;
        h2 = unchecked((int)0xEFCDAB89);
        h3 = unchecked((int)0x98BADCFE);
        h4 = 0x10325476;
        h5 = unchecked((int)0xC3D2E1F0);
        wordOffset = 0;
        // Clears all 80 words, not just the block area, so no schedule from an earlier message
        // remains.
        for (int i = 0; i != words.Length; ++i)
        {
            words[i] = 0;
        }
    }
    /// <summary>
    /// Writes big-endian, so 0x01020304 becomes 01 02 03 04; the byte cast keeps only the low 8
    /// bits of each shift.
    /// </summary>
    private static void WriteInt(int word, byte[] output, int offset)
    {
        output[offset++] = (byte)((uint)word >> 24);
        output[offset++] = (byte)((uint)word >> 16);
        output[offset++] = (byte)((uint)word >> 8);
        output[offset++] = (byte)word;
    }
}

internal  static class RandomSourceFactory
{
    /// <summary>
    /// Uses the store from TryCreateNative, falling back to a new ByteList whenever that returns
    /// null.
    /// </summary>
    public static u CreateSource()
    {
        return TryCreateNative() ?? new ByteList();
    }
    /// <summary>
    /// Returns null instead of throwing when construction fails or the self-test rejects the store;
    /// a rejected store is disposed before returning.
    /// </summary>
    private static u TryCreateNative()
    {
        try
        {
            cf native = new cf();
            if (!SelfTest((u)native))
            {
                native.Dispose();
                return null;
            }
            return native;
        }
        catch (System.Exception e) when(!IsFatal(e))
        {
            // Any exception except thread abort or interrupt counts as an unusable store; those
            // two are not caught, so thread control still works.
            return null;
        }
    }
    private static bool IsFatal(System.Exception exception)
    {
        return (object)exception is System.Threading.ThreadAbortException || (object)exception is System.Threading.ThreadInterruptedException;
    }
    /// <summary>
    /// Writes 0, 130 and 255 at indexes 0–2 and expects a count of exactly 3. It reads each byte
    /// back, then clears and expects a count of 0; any mismatch returns false. On success the store
    /// is left empty.
    /// </summary>
    private static bool SelfTest(u store)
    {
        byte[] expected = new byte[]{0, 130, 255};
        for (int i = 0; i < expected.Length; ++i)
        {
            byte item = expected[i];
            // WriteAt takes the byte by ref, so a local copy of each expected value is passed.
            store.WriteAt(i, ref item);
        }
        if (store.GetCount() != expected.Length)
        {
            return false;
        }
        for (int j = 0; j < expected.Length; ++j)
        {
            byte actual;
            store.ReadAt(j, out actual);
            if (actual != expected[j])
            {
                return false;
            }
        }
        store.Clear();
        if (store.GetCount() != 0)
        {
            return false;
        }
        return true;
    }
}

internal sealed class SourceBinding:KeyHolder
{
    private readonly iw source;
    /// <summary>
    /// source.dki().bur() is evaluated for the base constructor before the field is set, so a null
    /// source throws NullReferenceException and no object is built.
    /// </summary>
    public SourceBinding(iw source, kc parameters):base(parameters, source.dki().bur())
    {
        this.source = source;
    }
    public iw GetSource()
    {
        return source;
    }
}

internal sealed class StringValue:gc
{
    private string text;
    public StringValue()
    {}
    public string GetText()
    {
        return text;
    }
    public void SetText(string newText)
    {
        text = newText;
    }
    public override object FromObject
    {
        get
        {
            return GetText();
        }
        set
        {
            // The cast accepts only strings and null; any other boxed type throws
            // InvalidCastException.
            SetText((string)value);
        }
    }
    public override int Kind
    {
        get
        {
            // CopyFrom's case 8 uses this tag to copy text from another StringValue.
            return 8;
        }
    }
    /// <summary>
    /// As in ULongValue, atu() is copied before the Kind check, and only kinds 8 and 20 are
    /// accepted.
    /// </summary>
    public override gc CopyFrom(gc source)
    {
        atu(source.atu());
        switch (source.Kind)
        {
        case 8:
            SetText(((StringValue)(object)source).GetText());
            break;
        case 20:
            // The object payload is cast, not converted, so it must already be a string or null.
            SetText((string)((ObjectValue)(object)source).GetValue());
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    public override gc __n8bede14432fa4aa0fe5bbd23()
    {
        StringValue copy = new StringValue();
        copy.SetText(text);
        copy.atu(atu());
        return copy;
    }
}

internal sealed class BufferedByteSource:ez
{
    private readonly ez source;
    /// <summary>
    /// Bytes read from source but not yet handed out occupy buffer[0..available-1] and are used
    /// from the top down.
    /// </summary>
    private readonly byte[] buffer;
    private int available;
    /// <summary>
    /// Requires a non-null source and a buffer of at least 2 bytes.
    /// </summary>
    public BufferedByteSource(ez source, int bufferSize)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(StringDecryptor.aca(-(671031812)));
        }
        if (bufferSize < 2)
        {
            throw new System.ArgumentException(StringDecryptor.aca(-(671031831)), StringDecryptor.aca(-(671031860)));
        }
        this.source = source;
        buffer = new byte[bufferSize];
    }
    public void Write(byte[] seed)
    {
        lock (this)
        {
            // Reseeding drops buffered bytes, so the next read refills from the reseeded source
            // instead of returning bytes produced before it.
            available = 0;
            source.Write(seed);
        }
    }
    public void WriteLong(long seed)
    {
        lock (this)
        {
            available = 0;
            source.WriteLong(seed);
        }
    }
    public void ReadAll(byte[] output)
    {
        Fill(output, 0, output.Length);
    }
    public void Read(byte[] output, int offset, int count)
    {
        Fill(output, offset, count);
    }
    /// <summary>
    /// Copies one byte at a time and refills the whole buffer whenever it is empty; a count of 0 or
    /// less copies nothing. With a 4-byte buffer, a 6-byte request takes buffer[3], [2], [1] and
    /// [0], refills, then takes [3] and [2], leaving 2 bytes for the next call.
    /// </summary>
    private void Fill(byte[] output, int offset, int count)
    {
        // Locking on this serialises reads with Write and WriteLong, so a refill never interleaves
        // with a reseed.
        lock (this)
        {
            int i = 0;
            while (i < count)
            {
                if (available < 1)
                {
                    source.Read(buffer, 0, buffer.Length);
                    available = buffer.Length;
                }
                output[offset + i++] = buffer[--available];
            }
        }
    }
}

/// <summary>
/// Equality and hashing use only the current value. Identity is stored but never compared, so keys
/// with equal values and different identities are equal.
/// </summary>
internal sealed class ValueKey
{
    private int currentValue;
    private readonly int identity;
    public ValueKey(int value, int identity)
    {
        SetValue(value);
        this.identity = identity;
    }
    public int GetValue()
    {
        return currentValue;
    }
    /// <summary>
    /// The value is mutable and feeds GetHashCode, so changing it alters the hash of a key already
    /// stored in a hash-based collection.
    /// </summary>
    public void SetValue(int value)
    {
        currentValue = value;
    }
    public int GetIdentity()
    {
        return identity;
    }
    /// <summary>
    /// null and objects that are not a ValueKey compare unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
        ValueKey other = obj as ValueKey;
        if (other == (ValueKey)null)
        {
            return false;
        }
        return Matches(other);
    }
    public bool Matches(ValueKey other)
    {
        return other.GetValue() == GetValue();
    }
    public static bool operator == (ValueKey left, ValueKey right)
    {
        // The object casts avoid recursing into this operator: two nulls are equal and one null is
        // not.
        if ((object)left == null || (object)right == null)
        {
            return (object)left == (object)right;
        }
        return left.Matches(right);
    }
    public static bool operator != (ValueKey left, ValueKey right)
    {
        return !(left == right);
    }
    public override int GetHashCode()
    {
        return GetValue().GetHashCode();
    }
    public override string ToString()
    {
        return GetValue().ToString();
    }
}

public class TabArrowRenderer:jg
{
    /// <summary>
    /// The array is reused by every DrawTab call. The constructor fixes points[0].X at -4 and
    /// points[1] at (4, 0); points[2].Y stays 0.
    /// </summary>
    private System.Drawing.PointF[] points;
    public TabArrowRenderer()
    {
        points = new System.Drawing.PointF[4];
        for (int i = 0; i < 4; ++i)
        {
            points[i] = new System.Drawing.PointF(0, 0);
        }
        points[0].X = - 4;
        points[1].X = 4;
    }
    /// <summary>
    /// Completes the outline as a trapezoid 8 units wider at its base than at its top. A 60×20 tab
    /// gives (-4,20), (4,0), (56,0) and (64,20). It is filled in the active or inactive colour and
    /// outlined in the border colour. For a selected tab, the base line is then redrawn in the
    /// active colour, covering the border there.
    /// </summary>
    public override void DrawTab(System.Drawing.Color activeColor, System.Drawing.Color inactiveColor, System.Drawing.Color highlightColor, System.Drawing.Color foreColor, System.Drawing.Color borderColor, bool selected, System.Windows.Forms.DockStyle dock, System.Drawing.Graphics graphics, System.Drawing.SizeF tabSize)
    {
        points[0].Y = tabSize.Height;
        points[2].X = tabSize.Width - 4;
        points[3].X = tabSize.Width + 4;
        points[3].Y = tabSize.Height;
        System.Drawing.Brush brush = null;
        if (selected)
        {
            brush = new System.Drawing.SolidBrush(activeColor);
        }
        else
        {
            brush = new System.Drawing.SolidBrush(inactiveColor);
        }
        graphics.FillPolygon(brush, this.points);
        brush.Dispose();
        System.Drawing.Pen pen = new System.Drawing.Pen(borderColor);
        graphics.DrawPolygon(pen, this.points);
        if (selected)
        {
            pen.Color = activeColor;
            graphics.DrawLine(pen, points[0], points[3]);
        }
        pen.Dispose();
    }
    public override bool RequiresClipping
    {
        get
        {
            return false;
        }
    }
    public override System.Windows.Forms.DockStyle[] SupportedDockStyles
    {
        get
        {
            // A new array is built on each call, so no caller can change a shared one.
            return new System.Windows.Forms.DockStyle[]{System.Windows.Forms.DockStyle.Bottom, System.Windows.Forms.DockStyle.Top, System.Windows.Forms.DockStyle.Left, System.Windows.Forms.DockStyle.Right};
        }
    }
    public override bool __nfec92743f1d81e3a1bb03e7a(System.Windows.Forms.DockStyle dock)
    {
        // Accepts every DockStyle except Fill and None.
        return dock != System.Windows.Forms.DockStyle.Fill && dock != System.Windows.Forms.DockStyle.None;
    }
    public override System.ComponentModel.ISite Site
    {
        get
        {
            return base.Site;
        }
        set
        {
            // The site is stored in the base before being passed to b.pg.
            base.Site = value;
            b.pg(value);
        }
    }
}

internal sealed class PointMultiplier
{
    public PointMultiplier()
    {}
    /// <summary>
    /// Walks from the highest index of the longer scalar down to 0. At each index the accumulator
    /// first goes through __n128632e521cf5ac10d5584f6, then is combined with sum if both k and l
    /// test true there, with p if only k does, or with q if only l does. Precomputing sum lets a
    /// shared index cost one combine instead of two. Example: with k bits 10 and l bits 11, index 1
    /// adds sum and index 0 adds q.
    /// </summary>
    private static ct CombineCore(ct p, jh k, ct q, jh l)
    {
        int bitLength = System.Math.Max(k.bur(), l.bur());
        ct sum = p.__ndab5d400fb1736e4c893cf31(q);
        // The accumulator starts from p.ajz().__nc9c9b015c465883756db8c0c(), not from p itself.
        ct result = p.ajz().__nc9c9b015c465883756db8c0c();
        for (int i = bitLength - 1; i >= 0; i--)
        {
            result = result.__n128632e521cf5ac10d5584f6();
            if (k.dlk(i))
            {
                if (l.dlk(i))
                {
                    result = result.__ndab5d400fb1736e4c893cf31(sum);
                }
                else
                {
                    result = result.__ndab5d400fb1736e4c893cf31(p);
                }
            }
            else if (l.dlk(i))
            {
                result = result.__ndab5d400fb1736e4c893cf31(q);
            }
        }
        return result;
    }
    public static ct Combine(ct p, jh k, ct q, jh l)
    {
        // Points whose ajz() results are not Equals are rejected with ArgumentException before any
        // work.
        if (!p.ajz().Equals((object)q.ajz()))
        {
            throw new System.ArgumentException(StringDecryptor.aca(-(671033322)));
        }
        return CombineCore(p, k, q, l);
    }
}

internal static class TypeEquivalenceChecker
{
    /// <summary>
    /// By-ref is peeled before pointers and arrays, and each wrapper must appear on both sides.
    /// Arrays need equal rank, so int[] against int[,] is false. Constructed generics reduce to
    /// their definitions, so List&lt;int&gt; matches List&lt;string&gt;, and List&lt;int&gt;[]
    /// matches List&lt;string&gt;[] through element recursion.
    /// </summary>
    public static bool AreTypesEquivalent(System.Type first, System.Type second)
    {
        // The same reference, including two nulls, is a match.
        if ((object)first == (object)second)
        {
            return true;
        }
        if ((object)first == null || (object)second == null)
        {
            return false;
        }
        if (first.IsByRef)
        {
            if (!second.IsByRef)
            {
                return false;
            }
            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }
        if (second.IsByRef)
        {
            return false;
        }
        if (first.IsPointer)
        {
            if (!second.IsPointer)
            {
                return false;
            }
            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }
        else if (second.IsPointer)
        {
            return false;
        }
        if (first.IsArray)
        {
            if (!second.IsArray)
            {
                return false;
            }
            if (first.GetArrayRank() != second.GetArrayRank())
            {
                return false;
            }
            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }
        else if (second.IsArray)
        {
            return false;
        }
        // Open generic definitions are already in the compared form, so only constructed types are
        // reduced.
        if (first.IsGenericType && !first.IsGenericTypeDefinition)
        {
            first = first.GetGenericTypeDefinition();
        }
        if (second.IsGenericType && !second.IsGenericTypeDefinition)
        {
            second = second.GetGenericTypeDefinition();
        }
        // After reduction, types match only when they are the same Type object.
        if ((object)first == (object)second)
        {
            return true;
        }
        return false;
    }
}
