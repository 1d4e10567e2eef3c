internal abstract partial class TypedValue {
    /// <summary>
    /// Each Clone copies this value type, and each AssignFrom overwrites it with the source's type,
    /// so a copy reports the same value type as the object it came from.
    /// </summary>
    private System.Type valueType;
    public abstract void SetValue2(object value);
    /// <summary>
    /// Implementations convert the source's value into their own representation, take on the
    /// source's value type and return this instance.
    /// </summary>
    public abstract TypedValue AssignFrom(TypedValue source);
    public abstract TypedValue Clone();
    protected TypedValue() {
    }
}
/// <summary>
/// Holds one byte and fills it from boxed values or from other TypedValue kinds; explicit casts
/// wrap, while the Convert calls range-check and throw.
/// </summary>
internal sealed class ByteValue : TypedValue {
    private byte value;
    public ByteValue() {
    }
    public byte GetByte() {
        return value;
    }
    public void SetByte(byte newValue) {
        value = newValue;
    }
    /// <summary>
    /// Builds a separate ByteValue with the same byte and value type, so later changes to either
    /// object do not affect the other.
    /// </summary>
    public override TypedValue Clone() {
        ByteValue copy = new ByteValue();
        copy.SetByte(value);
        copy.SetValueType(GetValueType());
        return copy;
    }
    public override object GetValue() {
        return GetByte();
    }
    /// <summary>
    /// The is tests match the exact boxed type, so a boxed int is never handled as a long. Casts in
    /// the default unchecked context keep only the low 8 bits: int 300 becomes 44 and int -1
    /// becomes 255. Floating values are first truncated toward zero, so 3.7 becomes 3. Other types,
    /// such as decimal, string, char or bool, go to Convert.ToByte, which throws OverflowException
    /// when the value is out of range. So decimal 300 throws, while int 300 gives 44.
    /// </summary>
    public override void SetValue2(object newValue) {
        if (newValue is short) {
            SetByte((byte)(short)newValue);
            return;
        }
        if (newValue is int) {
            SetByte((byte)(int)newValue);
            return;
        }
        if (newValue is long) {
            SetByte((byte)(long)newValue);
            return;
        }
        if (newValue is ushort) {
            SetByte((byte)(ushort)newValue);
            return;
        }
        if (newValue is uint) {
            SetByte((byte)(uint)newValue);
            return;
        }
        if (newValue is ulong) {
            SetByte((byte)(ulong)newValue);
            return;
        }
        if (newValue is float) {
            SetByte((byte)(float)newValue);
            return;
        }
        if (newValue is double) {
            SetByte((byte)(double)newValue);
            return;
        }
        SetByte(System.Convert.ToByte(newValue));
    }
    public override ValueKind GetKind() {
        return ValueKind.Byte;
    }
    /// <summary>
    /// The value type is copied before the conversion runs. If a conversion then throws, the
    /// instance carries the source's type but keeps its old byte. Each case casts source to the
    /// class that matches its reported kind, and any kind not listed throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public override TypedValue AssignFrom(TypedValue source) {
        SetValueType(source.GetValueType());
        switch (source.GetKind()) {
        case ValueKind.Boolean:
            // Convert.ToByte maps true to 1 and false to 0.
            SetByte(System.Convert.ToByte(((BoolValue)source).GetBool()));
            break;
        case ValueKind.Byte:
            SetByte(((ByteValue)source).GetByte());
            break;
        case ValueKind.Int16:
            // The numeric cases use unchecked casts and wrap without error; for example, a short
            // of 256 becomes 0.
            SetByte((byte)((ShortValue)source).Value());
            break;
        case ValueKind.Int32:
            SetByte((byte)((IntValue)source).GetIntValue());
            break;
        case ValueKind.Int64:
            SetByte((byte)((LongValue)source).GetLong());
            break;
        case ValueKind.UInt16:
            SetByte((byte)((UShortValue)source).GetUShort());
            break;
        case ValueKind.Text:
            // Convert.ToByte parses the string, so non-numeric text throws FormatException and
            // numbers above 255 throw OverflowException. A null string yields 0.
            SetByte(System.Convert.ToByte((object)((TextValue)source).GetText()));
            break;
        case ValueKind.SByte:
            SetByte((byte)((SByteValue)source).GetSByte());
            break;
        case ValueKind.Char:
            SetByte((byte)((CharValue)source).GetChar());
            break;
        case ValueKind.IntPtr:
            // The native value is narrowed to int first and then to byte, which keeps its low 8
            // bits.
            SetByte((byte)(int)((NativeIntValue)source).GetNativeValue());
            break;
        case ValueKind.UIntPtr:
            SetByte((byte)(uint)((NativeUIntValue)source).GetNativeUnsignedValue());
            break;
        case ValueKind.UInt32:
            SetByte((byte)((UIntValue)source).GetUInt());
            break;
        case ValueKind.Double:
            SetByte((byte)((DoubleValue)source).GetDouble());
            break;
        case ValueKind.UInt64:
            SetByte((byte)((ULongValue)source).GetUlong());
            break;
        case ValueKind.Decimal:
            // Unlike the cast cases, Convert.ToByte rounds a decimal to the nearest integer, with
            // halves going to the even neighbour (2.5 gives 2). It throws when the rounded result
            // is outside 0 to 255.
            SetByte(System.Convert.ToByte(((DecimalValue)source).GetDecimal()));
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
}
/// <summary>
/// Holds a name, an index and an extra string in public mutable fields, with no checks on any of
/// them.
/// </summary>
internal sealed class NameIndexRecord {
    public string Name;
    public int Index;
    public string Data;
    /// <summary>
    /// Intialization constructor
    /// </summary>
    public NameIndexRecord(string name, int index, string data) {
        Name = name;
        Index = index;
        Data = data;
    }
}
internal class ValueException : System.Exception {
    public ValueException(string message) : base(message) {
    }
}
/// <summary>
/// Holds one ulong and follows the same conversion pattern as ByteValue, but with a 64-bit unsigned
/// target.
/// </summary>
internal sealed class ULongValue : TypedValue {
    private ulong value;
    public ULongValue() {
    }
    public ulong GetUlong() {
        return value;
    }
    public void SetUlong(ulong newValue) {
        value = newValue;
    }
    public override object GetValue() {
        return GetUlong();
    }
    /// <summary>
    /// Signed inputs go through unchecked casts, so negative values wrap; short -1 becomes
    /// 18446744073709551615. Float and double lose their fraction. Unsigned integers, decimals,
    /// strings and all other types fall through to Convert.ToUInt64, which range-checks and throws
    /// OverflowException for negatives.
    /// </summary>
    public override void SetValue2(object newValue) {
        if (newValue is short) {
            SetUlong((ulong)(short)newValue);
            return;
        }
        if (newValue is int) {
            SetUlong((ulong)(int)newValue);
            return;
        }
        if (newValue is long) {
            SetUlong((ulong)(long)newValue);
            return;
        }
        if (newValue is float) {
            SetUlong((ulong)(float)newValue);
            return;
        }
        if (newValue is double) {
            SetUlong((ulong)(double)newValue);
            return;
        }
        SetUlong(System.Convert.ToUInt64(newValue));
    }
    public override TypedValue Clone() {
        ULongValue copy = new ULongValue();
        copy.SetUlong(value);
        copy.SetValueType(GetValueType());
        return copy;
    }
    public override ValueKind GetKind() {
        return ValueKind.UInt64;
    }
    /// <summary>
    /// As in ByteValue, the source's value type is taken before converting, and any kind not listed
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public override TypedValue AssignFrom(TypedValue source) {
        SetValueType(source.GetValueType());
        switch (source.GetKind()) {
        case ValueKind.Boolean:
            // The bool is turned into 0 or 1 before it is widened.
            SetUlong((ulong)System.Convert.ToByte(((BoolValue)source).GetBool()));
            break;
        case ValueKind.Byte:
            SetUlong((ulong)((ByteValue)source).GetByte());
            break;
        case ValueKind.Int16:
            SetUlong((ulong)((ShortValue)source).Value());
            break;
        case ValueKind.Int32:
            SetUlong((ulong)((IntValue)source).GetIntValue());
            break;
        case ValueKind.UInt16:
            SetUlong((ulong)((UShortValue)source).GetUShort());
            break;
        case ValueKind.UInt32:
            SetUlong((ulong)((UIntValue)source).GetUInt());
            break;
        case ValueKind.Double:
            SetUlong((ulong)((DoubleValue)source).GetDouble());
            break;
        case ValueKind.Int64:
            // Negative longs wrap; -2 becomes 18446744073709551614.
            SetUlong((ulong)((LongValue)source).GetLong());
            break;
        case ValueKind.UInt64:
            SetUlong(((ULongValue)source).GetUlong());
            break;
        case ValueKind.Text:
            // The text is parsed. Empty or non-numeric text throws FormatException, and negative
            // numbers throw OverflowException.
            SetUlong(System.Convert.ToUInt64((object)((TextValue)source).GetText()));
            break;
        case ValueKind.Decimal:
            // Convert rounds the decimal to the nearest integer (halves go to even) instead of
            // truncating it. It throws when the rounded value is negative.
            SetUlong(System.Convert.ToUInt64(((DecimalValue)source).GetDecimal()));
            break;
        case ValueKind.IntPtr:
            // The native value is narrowed to long, and its bits are then read as unsigned.
            SetUlong((ulong)(long)((NativeIntValue)source).GetNativeValue());
            break;
        case ValueKind.UIntPtr:
            SetUlong((ulong)((NativeUIntValue)source).GetNativeUnsignedValue());
            break;
        case ValueKind.Char:
            SetUlong((ulong)((CharValue)source).GetChar());
            break;
        case ValueKind.SByte:
            SetUlong((ulong)((SByteValue)source).GetSByte());
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
}
/// <summary>
/// Base for elements that act as their own list nodes. The internal Matches and Rank wrap the
/// protected hooks, so code outside the hierarchy can compare and order elements.
/// </summary>
internal abstract class ElementBase : ListItem {
    protected abstract bool IsSameAs(ElementBase other);
    protected abstract int GetRank();
    internal abstract void Write(Writer writer);
    protected ElementBase() {
    }
    internal bool Matches(ElementBase other) {
        return IsSameAs(other);
    }
    internal int Rank() {
        return GetRank();
    }
    /// <summary>
    /// Sealed, so every element returns itself as its node, while ElementFactory builds a new
    /// element on each call.
    /// </summary>
    public sealed override ElementBase CreateNode() {
        return this;
    }
}
/// <summary>
/// Offers the usual exception constructors, including the serialization one that rebuilds the
/// exception from SerializationInfo.
/// </summary>
internal sealed class OperationException : System.Exception {
    public OperationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
    public OperationException(string message, System.Exception inner) : base(message, inner) {
    }
    public OperationException(string message) : base(message) {
    }
    public OperationException() {
    }
}
/// <summary>
/// Base for value kinds with no payload. Reading or writing the boxed value always throws
/// InvalidOperationException, while ReadBool always reports true.
/// </summary>
internal abstract class UnsupportedValue : TypedValue {
    protected UnsupportedValue() {
    }
    public override object GetValue() {
        throw new System.InvalidOperationException();
    }
    public override void SetValue2(object newValue) {
        throw new System.InvalidOperationException();
    }
    public override bool ReadBool() {
        return true;
    }
}
/// <summary>
/// Each field builds its Kind once from a resource string id, when the class is first used.
/// PresetId08 and PresetId09 use the same ids as PresetId01 and PresetId02, so those pairs are
/// built from the same text but are separate Kind objects.
/// </summary>
internal static class WellKnownNames {
    public static readonly Kind PresetId01 = new Kind(ResourceStrings.GetString(-903210180));
    public static readonly Kind PresetId02 = new Kind(ResourceStrings.GetString(-903210027));
    public static readonly Kind PresetId03 = new Kind(ResourceStrings.GetString(-903210034));
    public static readonly Kind PresetId04 = new Kind(ResourceStrings.GetString(-903209991));
    public static readonly Kind PresetId05 = new Kind(ResourceStrings.GetString(-903210092));
    public static readonly Kind PresetId06 = new Kind(ResourceStrings.GetString(-903210099));
    public static readonly Kind PresetId07 = new Kind(ResourceStrings.GetString(-903210074));
    public static readonly Kind PresetId08 = new Kind(ResourceStrings.GetString(-903210180));
    public static readonly Kind PresetId09 = new Kind(ResourceStrings.GetString(-903210027));
    public static readonly Kind PresetId10 = new Kind(ResourceStrings.GetString(-903210401));
    public static readonly Kind PresetId11 = new Kind(ResourceStrings.GetString(-903210422));
    public static readonly Kind PresetId12 = new Kind(ResourceStrings.GetString(-903210397));
    public static readonly Kind PresetId13 = new Kind(ResourceStrings.GetString(-903210468));
    public static readonly Kind PresetId14 = new Kind(ResourceStrings.GetString(-903210443));
    public static readonly Kind PresetId15 = new Kind(ResourceStrings.GetString(-903210450));
    public static readonly Kind PresetId16 = new Kind(ResourceStrings.GetString(-903210297));
    public static readonly Kind PresetId17 = new Kind(ResourceStrings.GetString(-903210256));
    public static readonly Kind PresetId18 = new Kind(ResourceStrings.GetString(-903210263));
    public static readonly Kind PresetId19 = new Kind(ResourceStrings.GetString(-903210363));
    public static readonly Kind PresetId20 = new Kind(ResourceStrings.GetString(-903210306));
    public static readonly Kind PresetId21 = new Kind(ResourceStrings.GetString(-903210326));
}
internal static class IntArrayHelper {
    /// <summary>
    /// Compares arrays by their contents. The same reference, including both null, gives true, and
    /// exactly one null gives false. Otherwise the lengths and then each element must match; for
    /// example, {1,2} against {1,3} fails at index 1.
    /// </summary>
    public static bool ArraysEqual(int[] first, int[] second) {
        if (first == second) {
            return true;
        }
        if (first == null || second == null) {
            return false;
        }
        if (first.Length != second.Length) {
            return false;
        }
        for (int index = 0; index < first.Length; index++) {
            if (first[index] != second[index]) {
                return false;
            }
        }
        return true;
    }
}
/// <summary>
/// Serializes the bytes held by ByteBlob through Writer.WriteEncoded. ElementFactory creates these
/// from a descriptor's bytes.
/// </summary>
internal sealed class EncodedBytes : ByteBlob {
    public EncodedBytes(byte[] data) : base(data) {
    }
    internal override void Write(Writer writer) {
        writer.WriteEncoded(4, bytes);
    }
}
internal sealed class HexCodec2 {
    public HexCodec2() {
    }
    private static readonly ByteEncoder encoder = new HexCodec();
    /// <summary>
    /// The capacity (text.Length + 1) / 2 reserves one byte per two characters, rounded up; 5
    /// characters reserve 3 bytes. The MemoryStream grows if more is written.
    /// </summary>
    public static byte[] DecodeFromString(string text) {
        System.IO.MemoryStream output = new System.IO.MemoryStream((text.Length + 1) / 2);
        encoder.DecodeText(text, output);
        return output.ToArray();
    }
    public static byte[] DecodeFromBytes(byte[] data) {
        return DecodeRange(data, 0, data.Length);
    }
    /// <summary>
    /// Runs encoder.EncodeBytes over data[offset .. offset+length) and reserves two output bytes
    /// per input byte, so 10 bytes reserve 20. DecodeFromBytes passes the whole array.
    /// </summary>
    public static byte[] DecodeRange(byte[] data, int offset, int length) {
        System.IO.MemoryStream output = new System.IO.MemoryStream(length * 2);
        encoder.EncodeBytes(data, offset, length, output);
        return output.ToArray();
    }
}
internal static class GenericTypes {
    public static readonly System.Type ReferenceTypeA;
    public static readonly System.Type GenericTypeDefinition;
    public static readonly System.Type ReferenceTypeC;
    public static readonly System.Type ReferenceTypeD;
    /// <summary>
    /// IsGenericType is checked first because GetGenericTypeDefinition throws
    /// InvalidOperationException for non-generic types. A match covers the definition itself and
    /// every type built from it; if the field held List&lt;&gt;, both List&lt;int&gt; and
    /// List&lt;&gt; would match.
    /// </summary>
    public static bool IsGenericTypeOf(System.Type type) {
        return type.IsGenericType && type.GetGenericTypeDefinition() == GenericTypeDefinition;
    }
}
/// <summary>
/// Keeps a descriptor and, on each CreateNode, calls ToBytes again and wraps the result in a new
/// EncodedBytes.
/// </summary>
internal sealed class ElementFactory : ListItem {
    private readonly KeyedDescriptor descriptor;
    public ElementFactory(KeyedDescriptor descriptor) {
        this.descriptor = descriptor;
    }
    public override ElementBase CreateNode() {
        return new EncodedBytes(descriptor.ToBytes());
    }
}
internal static class Launcher2 {
    /// <summary>
    /// STAThread places the main thread in a single-threaded COM apartment, which COM-based UI
    /// features need. All startup work is handed to Launcher.StartApplication.
    /// </summary>
    [System.STAThread]
    private static void Main(string[] args) {
        Launcher.StartApplication(args);
    }
}
internal sealed class KeyPair {
    private readonly FlagValue second;
    private readonly FlagValue first;
    /// <summary>
    /// Intialization constructor
    /// </summary>
    public KeyPair(FlagValue first, FlagValue second) {
        // Both checks run before any field is set. The first value must report GetFlag() false and
        // the second must report true; otherwise ArgumentException is thrown.
        if (first.GetFlag()) {
            throw new System.ArgumentException(ResourceStrings.GetString(-903200789), ResourceStrings.GetString(-903200881));
        }
        if (!second.GetFlag()) {
            throw new System.ArgumentException(ResourceStrings.GetString(-903200844), ResourceStrings.GetString(-903201193));
        }
        this.first = first;
        this.second = second;
    }
    public FlagValue GetSecond() {
        return second;
    }
    public FlagValue GetFirst() {
        return first;
    }
}
internal static class Ascii85Codec {
    /// <summary>
    /// The five place values of a base-85 group, from 85^4 down to 85^0, with the most significant
    /// digit first.
    /// </summary>
    private static readonly uint[] Powers = new uint[]{52200625u, 614125u, 7225u, 85u, 1u};
    /// <summary>
    /// Turns each five characters from '!' to 'u' into a base-85 number, which becomes four
    /// big-endian bytes. Null input throws System.Exception, and so does any other character
    /// outside that range (such as whitespace) unless it is a group-starting 'z'. A single leftover
    /// character also throws.
    /// </summary>
    public static byte[] Decode(string text) {
        if (text == null) {
            throw new System.Exception();
        }
        // The capacity assumes four bytes per five characters, so 10 characters reserve 8 bytes.
        using (System.IO.MemoryStream output = new System.IO.MemoryStream(text.Length * 4 / 5)) {
            int count = 0;
            uint tuple = 0u;
            foreach (char character in text) {
                // 'z' stands for four zero bytes only at the start of a group, where tuple is 0
                // because it is reset after each full group. Inside a group, 'z' falls through to
                // the range check and throws.
                if (character == 'z' && count == 0) {
                    WriteBlock(output, tuple, 0);
                    continue;
                }
                if (character < '!' || character > 'u') {
                    throw new System.Exception();
                }
                // Each character adds its digit (character minus 33) times the place value of its
                // position, so "!!!!\"" gives 1 and decodes to 00 00 00 01. checked makes a group
                // above 2^32-1, such as "uuuuu", throw OverflowException.
                tuple = checked(tuple + (uint)(Powers[count] * (long)(character - 33)));
                count++;
                if (count == 5) {
                    WriteBlock(output, tuple, 0);
                    count = 0;
                    tuple = 0u;
                }
            }
            // One leftover character cannot carry a whole byte, so it is rejected.
            if (count == 1) {
                throw new System.Exception();
            }
            // A partial group of 2 to 4 characters is padded with the top digit 84 in the missing
            // places, which rounds the value up so that dropping the low bytes restores the
            // original ones. WriteBlock then drops 5 - count bytes, so 2, 3 or 4 characters yield
            // 1, 2 or 3 bytes.
            if (count > 1) {
                for (int index = count; index < 5; index++) {
                    tuple = checked(tuple + 84u * Powers[index]);
                }
                WriteBlock(output, tuple, 5 - count);
            }
            return output.ToArray();
        }
    }
    /// <summary>
    /// Writes the tuple's bytes with the most significant first and stops early based on padding: 0
    /// writes four bytes, 1 writes three, 2 writes two and 3 writes one.
    /// </summary>
    private static void WriteBlock(System.IO.Stream output, uint tuple, int padding) {
        output.WriteByte((byte)(tuple >> 24));
        if (padding == 3) {
            return;
        }
        output.WriteByte((byte)(tuple >> 16 & 255u));
        if (padding == 2) {
            return;
        }
        output.WriteByte((byte)(tuple >> 8 & 255u));
        if (padding == 1) {
            return;
        }
        output.WriteByte((byte)(tuple & 255u));
    }
}
/// <summary>
/// A mutable width and height pair reported as DimensionKind.Size. Nothing is validated, so
/// negative values are stored as given.
/// </summary>
internal sealed class IntegerValue : DimensionBase {
    private int width;
    private int height;
    public IntegerValue() {
    }
    public int GetWidth() {
        return width;
    }
    public void SetWidth(int value) {
        width = value;
    }
    public int GetHeight() {
        return height;
    }
    public void SetHeight(int value) {
        height = value;
    }
    public override DimensionKind GetDimensionKind() {
        return DimensionKind.Size;
    }
}
/// <summary>
/// Holds one required BigNumber next to the parameters inherited from KeyParameters.
/// SignatureGenerator reads that number through GetCurve as the signing scalar d.
/// </summary>
internal sealed class PublicPoint : KeyParameters {
    private readonly BigNumber value;
    public PublicPoint(BigNumber value, Kind kind) : base(ResourceStrings.GetString(-903201260), true, kind) {
        if (value == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-903200289));
        }
        this.value = value;
    }
    /// <summary>
    /// Chains to the three-argument constructor with an algorithm name taken from resources.
    /// </summary>
    public PublicPoint(BigNumber value, KindInfo info) : this(ResourceStrings.GetString(-903201188), value, info) {
    }
    public PublicPoint(string algorithm, BigNumber value, KindInfo info) : base(algorithm, true, info) {
        if (value == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-903200316));
        }
        this.value = value;
    }
    public BigNumber GetCurve() {
        return value;
    }
    /// <summary>
    /// Two objects are equal when both the stored number and the inherited parameters match.
    /// GetHashCode XORs the same two parts, so equal objects get equal hashes.
    /// </summary>
    protected bool IsEqualTo(PublicPoint other) {
        return value.Equals(other.value) && HasSameParameters(other);
    }
    public override bool Equals(object obj) {
        if (obj == (object)this) {
            return true;
        }
        PublicPoint other = obj as PublicPoint;
        if (other == null) {
            return false;
        }
        return IsEqualTo(other);
    }
    public override int GetHashCode() {
        return value.GetHashCode() ^ base.GetHashCode();
    }
}
/// <summary>
/// Produces and checks two-part (r, s) signatures in the ECDSA form, using the group order n from
/// the key parameters. Initialize must run first. With forSigning true it needs a PublicPoint and
/// prepares GenerateKeyPair; with false it needs a PublicKeyParameters and prepares Verify. Calling
/// the other method fails its cast.
/// </summary>
internal sealed class SignatureGenerator : IDigitalSigner {
    private KeyParameters key;
    private SecureRandomSource random;
    public SignatureGenerator() {
    }
    /// <summary>
    /// Reads the leftmost bytes of the message, at most order.BitLength()/8 of them, as a
    /// non-negative integer. With a 256-bit order, 32 bytes of a 48-byte digest are kept; with a
    /// 521-bit order, 65 bytes are kept.
    /// </summary>
    private BigNumber ToMessageValue(BigNumber order, byte[] message) {
        return new BigNumber(1, message, 0, System.Math.Min(message.Length, order.BitLength() / 8));
    }
    /// <summary>
    /// Returns the signature {r, s}. For a random nonzero k, r is the target of k times the
    /// generator, reduced mod n, and s is k^-1 (e + d r) mod n, where e comes from ToMessageValue
    /// and d from the PublicPoint. A new k is drawn whenever r or s comes out as zero.
    /// </summary>
    public BigNumber[] GenerateKeyPair(byte[] message) {
        BigNumber order = key.GetParameters().GetOrder();
        BigNumber r, k, s;
        BigNumber e = ToMessageValue(order, message);
        r = null;
        s = null;
        do {
            k = null;
            while (true) {
                // k is a new random number of the order's bit length, drawn from the random source
                // set in Initialize.
                k = new BigNumber(order.BitLength(), (System.Random)random);
                if (k.SignValue() != 0) {
                    r = key.GetParameters().GetGenerator().CombineWithExpression(k).GetLeft().GetTarget().Mod(order);
                    if (r.SignValue() != 0) {
                        break;
                    }
                }
            }
            BigNumber d = ((PublicPoint)key).GetCurve();
            s = k.ModInverse(order).Multiply(e.Add(d.Multiply(r))).Mod(order);
        } while (s.SignValue() == 0);
        return new BigNumber[]{r, s};
    }
    /// <summary>
    /// A ConditionalBinding supplies both the random source and the key; otherwise a new
    /// SecureRandomSource is created. Parameters of the wrong type throw TextWrapper.
    /// </summary>
    public void Initialize(bool forSigning, CipherParameters parameters) {
        if (forSigning) {
            if (parameters is ConditionalBinding) {
                ConditionalBinding binding = (ConditionalBinding)parameters;
                random = binding.GetCondition();
                parameters = binding.GetTarget();
            } else {
                random = new SecureRandomSource();
            }
            if (!(parameters is PublicPoint)) {
                throw new TextWrapper(ResourceStrings.GetString(-903200686));
            }
            key = (PublicPoint)parameters;
            return;
        }
        if (!(parameters is PublicKeyParameters)) {
            throw new TextWrapper(ResourceStrings.GetString(-903200648));
        }
        key = (PublicKeyParameters)parameters;
    }
    /// <summary>
    /// First rejects r or s outside 1..n-1. It then computes w = s^-1, u1 = e w mod n and u2 = r w
    /// mod n. The signature is accepted when the target of u1 G + u2 Q, computed by
    /// PointMath.SumOfProducts and reduced mod n, equals r; Q is the key's point.
    /// </summary>
    public bool Verify(byte[] message, BigNumber r, BigNumber s) {
        BigNumber order = key.GetParameters().GetOrder();
        if (r.SignValue() < 1 || s.SignValue() < 1 || r.CompareTo(order) >= 0 || s.CompareTo(order) >= 0) {
            return false;
        }
        BigNumber e = ToMessageValue(order, message);
        BigNumber inverse = s.ModInverse(order);
        BigNumber first = e.Multiply(inverse).Mod(order);
        BigNumber second = r.Multiply(inverse).Mod(order);
        KeyedDescriptor generator = key.GetParameters().GetGenerator();
        KeyedDescriptor point = ((PublicKeyParameters)key).GetPoint();
        return PointMath.SumOfProducts(generator, first, point, second).GetLeft().GetTarget().Mod(order).Equals(r);
    }
}
/// <summary>
/// Parses an encoded point by its first byte, in the SEC 1 style: 0 is the point at infinity, 2 or
/// 3 is a compressed x with the y parity in the low bit of the prefix, and 4, 6 or 7 is a full x
/// and y pair.
/// </summary>
internal abstract class PointDecoder : Owner {
    /// <param name="yTilde">The least significant bit of the affine Y-coordinate (ie. (y mod 2))</param>
    protected internal abstract KeyedDescriptor DecodeCompressed(int yTilde, BigNumber x);
    protected internal PointDecoder() {
    }
    /// <param name="encoded">The encoding to import</param>
    /// <returns>The imported point</returns>
    /// <exception cref="T:System.ArgumentException">if point is not correctly encoded</exception>
    /// <exception cref="T:System.FormatException">if point encoding is invalid</exception>
    public override KeyedDescriptor Decode(byte[] encoded) {
        // Each coordinate takes whole bytes, rounded up. A 233-bit field gives 30 bytes, so
        // compressed input must be 31 bytes long and full input 61. An empty array fails at
        // encoded[0] with IndexOutOfRangeException.
        int length = (FieldSize() + 7) / 8;
        byte type = encoded[0];
        switch (type) {
        case 0:
            if (encoded.Length != 1) {
                throw new System.ArgumentException(ResourceStrings.GetString(-903200224), ResourceStrings.GetString(-903200013));
            }
            return GetInfinity();
        case 2:
        case 3:
            if (encoded.Length != length + 1) {
                throw new System.ArgumentException(ResourceStrings.GetString(-903200008), ResourceStrings.GetString(-903200119));
            }
            // The low bit is 0 for prefix 2 and 1 for prefix 3, which gives the parity of y.
            int yTilde = encoded[0] & 1;
            BigNumber x = new BigNumber(1, encoded, 1, encoded.Length - 1);
            return DecodeCompressed(yTilde, x);
        case 4:
        case 6:
        case 7:
            if (encoded.Length != 2 * length + 1) {
                throw new System.ArgumentException(ResourceStrings.GetString(-903200066), ResourceStrings.GetString(-903199370));
            }
            // x fills the length bytes after the prefix, and y fills the next length bytes. The
            // point is created with compressed set to false.
            BigNumber affineX = new BigNumber(1, encoded, 1, length);
            BigNumber affineY = new BigNumber(1, encoded, 1 + length, length);
            return CreatePoint(affineX, affineY, false);
        default:
            // Any other prefix throws FormatException, with the prefix value added to the end of
            // the message.
            throw new System.FormatException(ResourceStrings.GetString(-903199365) + encoded[0]);
        }
    }
}
internal sealed class AppConstants {
    /// <summary>
    /// Empty constructor
    /// </summary>
    public AppConstants() {
    }
    public static int BuildYear = 2017;
    public static int MajorVersion = 2;
    public static int MinorVersion = 2;
    public static int BuildNumber = 38479;
    public static bool DebugMode = false;
    /// <summary>
    /// EncryptedCredentialStore.GetFolder resolves this name under the cache directory, so changing
    /// it moves where credentials are read, written and watched.
    /// </summary>
    public static string CacheFolderName = ResourceStrings.GetString(-903215005);
    public static string CacheLabel = ResourceStrings.GetString(-903215086);
}
/// <summary>
/// A curve defined by a modulus and the coefficients a and b. Its points are AffinePoint objects
/// whose coordinates CreateElement builds as CurvePoint values of that modulus.
/// </summary>
internal sealed class BinaryCurve : PointDecoder {
    private readonly AffinePoint infinity;
    private readonly BigNumber modulus;
    public BinaryCurve(BigNumber modulus, BigNumber a, BigNumber b) {
        this.modulus = modulus;
        curveA = CreateElement(a);
        curveB = CreateElement(b);
        // Infinity is one shared AffinePoint with null coordinates. Every GetInfinity call returns
        // it, and Decode returns it for prefix 0.
        infinity = new AffinePoint(this, (FieldElement)null, (FieldElement)null);
    }
    public override int FieldSize() {
        return modulus.BitLength();
    }
    public override KeyedDescriptor GetInfinity() {
        return infinity;
    }
    public BigNumber GetModulus() {
        return modulus;
    }
    public override KeyedDescriptor CreatePoint(BigNumber x, BigNumber y, bool compressed) {
        return new AffinePoint(this, CreateElement(x), CreateElement(y), compressed);
    }
    /// <summary>
    /// Builds an expression from x, x squared and the coefficients a and b, then asks FindRoot for
    /// a root. A null result means no point has this x, so ArithmeticException is thrown. If the
    /// root's parity differs from yTilde, the other root (modulus minus y) is used; with modulus
    /// 23, y = 4 and yTilde 1, y becomes 19.
    /// </summary>
    protected internal override KeyedDescriptor DecodeCompressed(int yTilde, BigNumber x) {
        FieldElement xElement = CreateElement(x);
        FieldElement y = xElement.AddTo(xElement.Square().Add(curveA)).Add(curveB).FindRoot();
        if (y == null) {
            throw new System.ArithmeticException(ResourceStrings.GetString(-903199261));
        }
        BigNumber yValue = y.GetTarget();
        if ((yValue.TestBit(0) ? 1 : 0) != yTilde) {
            y = CreateElement(modulus.Subtract(yValue));
        }
        return new AffinePoint(this, xElement, y, true);
    }
    /// <summary>
    /// Two curves are equal when the inherited curve data and the modulus both agree. GetHashCode
    /// mixes the same modulus into the base hash.
    /// </summary>
    protected bool EqualsCore(BinaryCurve other) {
        return IsSameCurve(other) && modulus.Equals(other.modulus);
    }
    public override bool Equals(object obj) {
        if (obj == (object)this) {
            return true;
        }
        BinaryCurve other = obj as BinaryCurve;
        if (other == null) {
            return false;
        }
        return EqualsCore(other);
    }
    public override FieldElement CreateElement(BigNumber value) {
        return new CurvePoint(modulus, value);
    }
    public override int GetHashCode() {
        return base.GetHashCode() ^ modulus.GetHashCode();
    }
}
/// <summary>
/// Stores two pairs of strings in one encrypted XML file in the cache folder. TryLoad and Save read
/// and write the primary pair; TryLoadLocked and SaveLocked handle the alternate pair. Each save
/// first rereads the other pair and writes all four values back, so one pair survives when the
/// other changes. Reads and saves take the syncRoot lock. Changes to the file are debounced by a
/// timer, and the alternate pair is then passed to registered handlers.
/// </summary>
internal sealed class EncryptedCredentialStore {
    private static readonly log4net.ILog log;
    private static object syncRoot;
    private static System.Timers.Timer timer;
    /// <summary>
    /// A multicast delegate holding every registered handler. It is changed only through the
    /// compare-and-swap loops in AddChangeHandler and RemoveChangeHandler.
    /// </summary>
    private static EncryptedCredentialStore.CredentialChangedHandler changeHandlers;
    /// <summary>
    /// Setup failures are logged rather than thrown, so loading and saving still work if the
    /// watcher cannot be created. The launch handler is registered outside the try block, so it is
    /// always set.
    /// </summary>
    static EncryptedCredentialStore() {
        log = log4net.LogManager.GetLogger(typeof(EncryptedCredentialStore));
        syncRoot = new object();
        try {
            timer = new System.Timers.Timer();
            // Sets a 500 ms quiet period. Each watcher event restarts the timer, so a burst of
            // events spaced more closely than this leads to a single reload.
            timer.Interval = 500d;
            timer.Elapsed += OnTimerElapsed;
            try {
                if (!System.IO.Directory.Exists(GetFolder())) {
                    System.IO.Directory.CreateDirectory(GetFolder());
                }
            } catch (System.Exception ex) {
                log.Error(ResourceStrings.GetString(-903214941) + GetFolder(), ex);
            }
            // Watches only the credential file's name inside the folder. Created, changed, deleted
            // and renamed events all go to OnFileChanged.
            System.IO.FileSystemWatcher watcher = new System.IO.FileSystemWatcher(){Path = GetFolder(), Filter = GetFileName()};
            watcher.Created += OnFileChanged;
            watcher.Changed += OnFileChanged;
            watcher.Deleted += OnFileChanged;
            watcher.Renamed += OnFileChanged;
            watcher.EnableRaisingEvents = true;
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903214245), ex);
        }
        LicenseStatusProvider.SetLaunchHandler(new LicenseStatusProvider.LaunchHandler(LaunchWithCredentials));
    }
    public EncryptedCredentialStore() {
    }
    /// <summary>
    /// Both values are URL-encoded before they are joined with resource strings and passed to
    /// Commands.Start, so reserved characters such as &amp; are escaped. Failures are logged.
    /// </summary>
    private static void LaunchWithCredentials(string first, string second) {
        try {
            Ixledor.Library.Commands.Start(ResourceStrings.GetString(-903214235) + System.Web.HttpUtility.UrlEncode(first) + ResourceStrings.GetString(-903214323) + System.Web.HttpUtility.UrlEncode(second), (string)null, (string)null);
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903214275), ex);
        }
    }
    /// <summary>
    /// Stopping the timer first turns the repeating timer into one reload per burst. Handlers
    /// receive the alternate pair even when loading failed, in which case both strings are empty.
    /// </summary>
    private static void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e) {
        try {
            using (new Ixledor.Library.Threading.SmartLock(ResourceStrings.GetString(-903214095), timer, 5000)) {
                timer.Stop();
                if (changeHandlers != null) {
                    string first, second;
                    TryLoadLocked(out first, out second);
                    changeHandlers(first, second);
                }
            }
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903214098), ex);
        }
    }
    /// <summary>
    /// Restarting, not just starting, is what makes the debounce work: the 500 ms count begins
    /// again at the latest event.
    /// </summary>
    public static void OnFileChanged(object sender, System.IO.FileSystemEventArgs e) {
        try {
            using (new Ixledor.Library.Threading.SmartLock(ResourceStrings.GetString(-903214196), timer, 5000)) {
                timer.Stop();
                timer.Start();
            }
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903214151), ex);
        }
    }
    private static string GetFolder() {
        // Built from AppConstants.CacheFolderName.
        return Ixledor.Library.Directories.Cache(AppConstants.CacheFolderName);
    }
    private static string GetFileName() {
        return ResourceStrings.GetString(-903214504);
    }
    private static string GetFilePath() {
        return GetFolder() + ResourceStrings.GetString(-903214518) + GetFileName();
    }
    /// <summary>
    /// Reads the primary pair while holding syncRoot.
    /// </summary>
    public static bool TryLoad(out string first, out string second) {
        using (new Ixledor.Library.Threading.SmartLock(ResourceStrings.GetString(-903214478), syncRoot, 5000)) {
            return TryLoadCore(out first, out second);
        }
    }
    /// <summary>
    /// The file is decrypted with the value returned by FetchSystemUUID(true), so reading needs the
    /// same value that was used to write it. Only the first element with the primary container name
    /// is examined, and children with other names are ignored. A missing file, a decryption error
    /// or bad XML returns false with both strings empty. A file that lacks a child returns true
    /// with that string empty.
    /// </summary>
    private static bool TryLoadCore(out string first, out string second) {
        string key = string.Empty;
        try {
            if (System.IO.File.Exists(GetFilePath())) {
                string firstValue = string.Empty;
                string secondValue = string.Empty;
                key = Ixledor.Library.SystemFunctions.FetchSystemUUID(true);
                string content = Ixledor.Library.FileFunctions.ReadAllTextEncrypted(GetFilePath(), key);
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                // A null XmlResolver stops the parser from resolving external entities or DTDs
                // referenced in the decrypted text.
                document.XmlResolver = null;
                document.LoadXml(content);
                System.Xml.XmlNodeList nodes = document.GetElementsByTagName(ResourceStrings.GetString(-903214481));
                if (nodes.Count > 0) {
                    foreach (System.Xml.XmlNode child in nodes[0].ChildNodes) {
                        string name = child.Name;
                        if (name == ResourceStrings.GetString(-903214561)) {
                            firstValue = child.InnerText;
                        } else if (name == ResourceStrings.GetString(-903214585)) {
                            secondValue = child.InnerText;
                        }
                    }
                }
                first = firstValue;
                second = secondValue;
                return true;
            }
            log.Debug(ResourceStrings.GetString(-903214577) + GetFilePath());
        } catch (System.Security.Cryptography.CryptographicException ex) {
            log.Error(ResourceStrings.GetString(-903214554) + Mask(key) + ResourceStrings.GetString(-903214552), ex);
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903214384), ex);
        }
        first = string.Empty;
        second = string.Empty;
        return false;
    }
    /// <summary>
    /// Keeps the first and last three characters around a resource separator, so a 10-character
    /// value shows 3 characters, the separator, then 3 characters. Null or blank values are
    /// returned unchanged. Other values need at least three characters, or Substring throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static string Mask(string value) {
        int visible = 3;
        if (string.IsNullOrWhiteSpace(value)) {
            return value;
        }
        return value.Substring(0, visible) + ResourceStrings.GetString(-903214397) + value.Substring(value.Length - visible);
    }
    /// <summary>
    /// Takes syncRoot and reads the alternate pair. OnTimerElapsed uses this method to get the
    /// values it passes to change handlers.
    /// </summary>
    public static bool TryLoadLocked(out string first, out string second) {
        using (new Ixledor.Library.Threading.SmartLock(ResourceStrings.GetString(-903214391), syncRoot, 5000)) {
            return TryLoadAlternate(out first, out second);
        }
    }
    /// <summary>
    /// Decrypts and parses like TryLoadCore, but looks for the alternate container and second child
    /// name, and defaults to null instead of empty. A file that lacks a child returns true with
    /// that string null. Failures still return empty strings and false.
    /// </summary>
    private static bool TryLoadAlternate(out string first, out string second) {
        string key = string.Empty;
        try {
            if (System.IO.File.Exists(GetFilePath())) {
                key = Ixledor.Library.SystemFunctions.FetchSystemUUID(true);
                string content = Ixledor.Library.FileFunctions.ReadAllTextEncrypted(GetFilePath(), key);
                string firstValue = null;
                string secondValue = null;
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(content);
                System.Xml.XmlNodeList nodes = document.GetElementsByTagName(ResourceStrings.GetString(-903214362));
                if (nodes.Count > 0) {
                    foreach (System.Xml.XmlNode child in nodes[0].ChildNodes) {
                        string name = child.Name;
                        if (name == ResourceStrings.GetString(-903214561)) {
                            firstValue = child.InnerText;
                        } else if (name == ResourceStrings.GetString(-903214444)) {
                            secondValue = child.InnerText;
                        }
                    }
                }
                first = firstValue;
                second = secondValue;
                return true;
            }
            log.Debug(ResourceStrings.GetString(-903214436) + GetFilePath());
        } catch (System.Security.Cryptography.CryptographicException ex) {
            log.Error(ResourceStrings.GetString(-903214554) + Mask(key) + ResourceStrings.GetString(-903214552), ex);
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903214413), ex);
        }
        first = string.Empty;
        second = string.Empty;
        return false;
    }
    /// <summary>
    /// Writes the primary pair while holding syncRoot and keeps the alternate pair currently on
    /// disk.
    /// </summary>
    public static bool Save(string first, string second) {
        using (new Ixledor.Library.Threading.SmartLock(ResourceStrings.GetString(-903214426), syncRoot, 5000)) {
            return SaveCore(first, second);
        }
    }
    /// <summary>
    /// If the alternate pair cannot be read, it comes back empty and the rewrite stores empty
    /// alternate values.
    /// </summary>
    private static bool SaveCore(string first, string second) {
        try {
            string otherFirst, otherSecond;
            TryLoadAlternate(out otherFirst, out otherSecond);
            return WriteFile(first, second, otherFirst, otherSecond);
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903213743), ex);
        }
        return false;
    }
    /// <summary>
    /// Writes the alternate pair while holding syncRoot and keeps the primary pair. It then passes
    /// the new values to LicenseStatusProvider.SetCredentials, whether or not the write succeeded.
    /// </summary>
    public static bool SaveLocked(string first, string second) {
        using (new Ixledor.Library.Threading.SmartLock(ResourceStrings.GetString(-903213708), syncRoot, 5000)) {
            return SaveAlternateCore(first, second);
        }
    }
    private static bool SaveAlternateCore(string first, string second) {
        try {
            string otherFirst, otherSecond;
            TryLoadCore(out otherFirst, out otherSecond);
            bool saved = WriteFile(otherFirst, otherSecond, first, second);
            LicenseStatusProvider.SetCredentials(first, second);
            return saved;
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903213743), ex);
        }
        return false;
    }
    /// <summary>
    /// The four values are XML-escaped and placed into a resource template with string.Format; a
    /// null value escapes to null and formats as empty text. Loading the result as XML throws on
    /// malformed text before anything is written. The serialized text is then encrypted with the
    /// system UUID value and written to GetFilePath, which also triggers the watcher. Any failure
    /// is logged and the method returns false.
    /// </summary>
    private static bool WriteFile(string first, string second, string alternateFirst, string alternateSecond) {
        try {
            if (!System.IO.Directory.Exists(GetFolder())) {
                System.IO.Directory.CreateDirectory(GetFolder());
            }
            using (System.IO.StringWriter text = new System.IO.StringWriter()) {
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(string.Format(ResourceStrings.GetString(-903213713), new object[]{System.Security.SecurityElement.Escape(first), System.Security.SecurityElement.Escape(second), System.Security.SecurityElement.Escape(alternateFirst), System.Security.SecurityElement.Escape(alternateSecond)}));
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(text)) {
                    document.WriteContentTo(writer);
                }
                string key = Ixledor.Library.SystemFunctions.FetchSystemUUID(true);
                log.Debug(ResourceStrings.GetString(-903213693) + Mask(key));
                Ixledor.Library.FileFunctions.WriteAllTextEncrypted(GetFilePath(), text.ToString(), key);
            }
            return true;
        } catch (System.Exception ex) {
            log.Error(ResourceStrings.GetString(-903213743), ex);
        }
        return false;
    }
    /// <summary>
    /// Adds a handler without a lock. It combines the handler into a snapshot of changeHandlers and
    /// publishes the result only if the field still holds that snapshot. If another thread changed
    /// the field in the meantime, CompareExchange returns the newer list and the loop retries with
    /// it. Adding the same handler twice registers it twice.
    /// </summary>
    public static void AddChangeHandler(EncryptedCredentialStore.CredentialChangedHandler handler) {
        EncryptedCredentialStore.CredentialChangedHandler current = changeHandlers;
        EncryptedCredentialStore.CredentialChangedHandler expected;
        do {
            expected = current;
            EncryptedCredentialStore.CredentialChangedHandler combined = (EncryptedCredentialStore.CredentialChangedHandler)System.Delegate.Combine(expected, handler);
            current = System.Threading.Interlocked.CompareExchange(ref changeHandlers, combined, expected);
        } while (!object.ReferenceEquals(current, expected));
    }
    /// <summary>
    /// Uses the same retry loop with Delegate.Remove, which drops the last matching registration.
    /// Removing a handler that is not registered leaves the list unchanged.
    /// </summary>
    public static void RemoveChangeHandler(EncryptedCredentialStore.CredentialChangedHandler handler) {
        EncryptedCredentialStore.CredentialChangedHandler current = changeHandlers;
        EncryptedCredentialStore.CredentialChangedHandler expected;
        do {
            expected = current;
            EncryptedCredentialStore.CredentialChangedHandler remaining = (EncryptedCredentialStore.CredentialChangedHandler)System.Delegate.Remove(expected, handler);
            current = System.Threading.Interlocked.CompareExchange(ref changeHandlers, remaining, expected);
        } while (!object.ReferenceEquals(current, expected));
    }
    /// <summary>
    /// Receives the alternate pair after each debounced change to the file.
    /// </summary>
    public delegate void CredentialChangedHandler(string first, string second);
}
