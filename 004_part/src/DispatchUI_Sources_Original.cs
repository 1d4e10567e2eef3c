/*
 * Wraps runtime values in typed `DataItem` boxes and supplies small helpers for bytes, CRC
 * checksums, identifiers and block-buffered digests. `ValueWrapperFactory.Wrap` picks a box from a
 * `Type` (or the value's runtime type) and then, for most kinds, stores the value through the
 * box's `Value` setter. The boxes convert values coming from other boxes in `Assign` and copy
 * themselves in `Clone`. `DigestBase` gathers input into a 4-byte buffer and hands full blocks,
 * the length and the final step to subclasses, in that order.
 */
using System;
using System.Reflection;
using System.Text;

/// <summary>
/// Holds a `ulong` and converts numbers of other types into it, either from boxed objects via
/// `Value` or from other boxes via `Assign`.
/// </summary>
internal sealed class UInt64Box : DataItem
{

    private ulong value;

    public ulong GetValue()
    {
        return this.value;
    }

    public void SetValue(ulong a)
    {
        this.value = a;
    }

    public override object Value
    {
        get
        {
            return this.GetValue();
        }
        set
        {
            // Signed integers and floating values are matched first and cast directly, so a value
            // like `(int)-1` becomes 18446744073709551615 (in the default unchecked context)
            // instead of throwing as `Convert.ToUInt64` would.
            if (value is short)
            {
                this.SetValue((ulong)(short)value);
                return;
            }
            if (value is int)
            {
                this.SetValue((ulong)(int)value);
                return;
            }
            if (value is long)
            {
                this.SetValue((ulong)(long)value);
                return;
            }
            // Floating casts drop the fraction, so 3.9f is stored as 3.
            if (value is float)
            {
                this.SetValue((ulong)(float)value);
                return;
            }
            if (value is double)
            {
                this.SetValue((ulong)(double)value);
                return;
            }
            // Every other type, including `byte`, `ushort`, `uint`, `decimal` and `string`, goes
            // through `Convert`, which throws on negative or out-of-range input and returns 0 for
            // null.
            this.SetValue(Convert.ToUInt64(value));
        }
    }

    /// <summary>
    /// Returns an independent box carrying the same number and the same item type.
    /// </summary>
    public override DataItem Clone()
    {
        UInt64Box a = new UInt64Box();
        a.SetValue(this.value);
        a.SetItemType(this.GetItemType());
        return a;
    }

    public override DataKind Kind
    {
        get
        {
            return DataKind.UInt64;
        }
    }

    /// <summary>
    /// Takes the source's item type, then reads the source's value by casting it to the box class
    /// that matches its `Kind` and converting that value to `ulong`.
    /// </summary>
    public override DataItem Assign(DataItem a)
    {
        this.SetItemType(a.GetItemType());
        switch (a.Kind)
        {
            case DataKind.Boolean:
                // `true` becomes 1 and `false` becomes 0.
                this.SetValue((ulong)Convert.ToByte(((BoolItem)a).GetValue()));
                break;
            case DataKind.Byte:
                this.SetValue((ulong)((ByteItem)a).GetValue());
                break;
            case DataKind.Int16:
                this.SetValue((ulong)((Int16Item)a).GetValue());
                break;
            case DataKind.Int32:
                this.SetValue((ulong)((Int32Item)a).GetValue());
                break;
            case DataKind.SByte:
                this.SetValue((ulong)((SByteItem)a).GetValue());
                break;
            case DataKind.UInt16:
                this.SetValue((ulong)((UInt16Item)a).GetValue());
                break;
            case DataKind.UInt32:
                this.SetValue((ulong)((UInt32Item)a).GetValue());
                break;
            case DataKind.Int64:
                // Negative `long` values wrap around rather than throw, e.g. -2 becomes
                // 18446744073709551614.
                this.SetValue((ulong)((Int64Item)a).GetValue());
                break;
            case DataKind.UInt64:
                this.SetValue(((UInt64Box)a).GetValue());
                break;
            case DataKind.Enum:
                // The enum is boxed and converted by `Convert`, which goes through the enum's
                // underlying integer.
                this.SetValue(Convert.ToUInt64((object)((EnumItem)a).GetValue()));
                break;
            case DataKind.Object:
                this.SetValue(Convert.ToUInt64(((ObjectItem)a).GetValue()));
                break;
            case DataKind.IntPtr:
                // The pointer is widened to a 64-bit signed value first, then reinterpreted as
                // unsigned.
                this.SetValue((ulong)((IntPtrItem)a).GetValue().ToInt64());
                break;
            case DataKind.UIntPtr:
                this.SetValue(((UIntPtrItem)a).GetValue().ToUInt64());
                break;
            case DataKind.Single:
                this.SetValue((ulong)((SingleItem)a).GetValue());
                break;
            case DataKind.Double:
                this.SetValue((ulong)((DoubleItem)a).GetValue());
                break;
            // Kinds without a numeric reading here, such as strings or methods, are rejected.
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }

}

/// <summary>
/// Spec of kind `Argument` that pairs an `EntryDescriptor` with a label and a boolean flag; it only
/// stores them.
/// </summary>
internal sealed class ArgumentDescriptor : TypeSpecBase
{

    private EntryDescriptor info;
    private string label;
    private bool flag;

    public EntryDescriptor GetInfo()
    {
        return this.info;
    }

    public void SetInfo(EntryDescriptor a)
    {
        this.info = a;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string a)
    {
        this.label = a;
    }

    public bool GetFlag()
    {
        return this.flag;
    }

    public void SetFlag(bool a)
    {
        this.flag = a;
    }

    public override SpecKind Kind
    {
        get
        {
            return SpecKind.Argument;
        }
    }

}

/// <summary>
/// Box around a `MethodBase`; it accepts assignment only from another method box.
/// </summary>
internal sealed class MethodBaseBox : DataItem
{

    private MethodBase method;

    public MethodBase GetMethod()
    {
        return this.method;
    }

    public void SetMethod(MethodBase a)
    {
        this.method = a;
    }

    /// <summary>
    /// Reads the native entry address through the method's runtime handle; it needs a method to
    /// have been set, or the property access fails with a null reference.
    /// </summary>
    public IntPtr GetFunctionPointer()
    {
        return this.GetMethod().MethodHandle.GetFunctionPointer();
    }

    public override object Value
    {
        get
        {
            return this.GetMethod();
        }
        // Any object that is not a `MethodBase` fails the cast; null is stored as is.
        set
        {
            this.SetMethod((MethodBase)value);
        }
    }

    public override DataKind Kind
    {
        get
        {
            return DataKind.Method;
        }
    }

    /// <summary>
    /// Copies the item type even before the kind check, then takes the other box's method
    /// reference.
    /// </summary>
    public override DataItem Assign(DataItem a)
    {
        this.SetItemType(a.GetItemType());
        DataKind kind = a.Kind;
        if (kind == DataKind.Method)
        {
            this.SetMethod(((MethodBaseBox)a).GetMethod());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override DataItem Clone()
    {
        MethodBaseBox a = new MethodBaseBox();
        a.SetMethod(this.method);
        a.SetItemType(this.GetItemType());
        return a;
    }

}

/// <summary>
/// Converts bit lengths to byte counts and left-pads byte arrays to a fixed width.
/// </summary>
internal sealed class ByteHelper
{

    /// <summary>
    /// Rounds up to whole bytes: 0 bits gives 0, 8 gives 1, 9 gives 2.
    /// </summary>
    public static int ByteCount(NumberValue a)
    {
        return (a.GetBitLength() + 7) / 8;
    }

    /// <summary>
    /// Produces exactly `length` bytes, with the source bytes right-aligned and zeros in front,
    /// e.g. {1,2} with length 4 gives {0,0,1,2}.
    /// </summary>
    public static byte[] PadTo(ByteSource a, int length)
    {
        byte[] bytes = a.ToByteArray();
        // An array longer than the requested width cannot be padded, so the call fails with an
        // `ArgumentException`.
        if (bytes.Length > length)
        {
            throw new ArgumentException(ResourceStrings.GetString(1156968945), ResourceStrings.GetString(1156942381));
        }
        if (length > bytes.Length)
        {
            byte[] padded = new byte[length];
            // The copy starts at `length - bytes.Length`, which leaves the leading slots at their
            // default zero.
            Array.Copy(bytes, 0, padded, padded.Length - bytes.Length, bytes.Length);
            return padded;
        }
        // When the lengths already match, the array from `ToByteArray` is returned without
        // copying.
        return bytes;
    }

}

/// <summary>
/// Static identifier constants; child entries are built by joining a parent identifier with a
/// suffix string.
/// </summary>
internal static class ObjectIdentifiers
{

    public static readonly ObjectId RootOne = new ObjectId(ResourceStrings.GetString(1156968967));

    public static readonly ObjectId RootTwo = new ObjectId(ResourceStrings.GetString(1156969007));

    public static readonly ObjectId RootThree = new ObjectId(ResourceStrings.GetString(1156969047));

    public static readonly ObjectId RootFour = new ObjectId(ResourceStrings.GetString(1156969075));

    public static readonly ObjectId RootFive = new ObjectId(ResourceStrings.GetString(1156969119));

    public static readonly ObjectId RootSix = new ObjectId(ResourceStrings.GetString(1156969147));

    public static readonly ObjectId RootSeven = new ObjectId(ResourceStrings.GetString(1156969123));

    public static readonly ObjectId RootEight = new ObjectId(ResourceStrings.GetString(1156969163));

    /// <summary>
    /// Static initializers run in textual order, so a parent such as `RootEight` must be declared
    /// above its children or they would read it while it is still null.
    /// </summary>
    public static readonly ObjectId RootEightFirst = new ObjectId(RootEight + ResourceStrings.GetString(1156969203));

    public static readonly ObjectId RootEightSecond = new ObjectId(RootEight + ResourceStrings.GetString(1156969194));

    public static readonly ObjectId RootEightThird = new ObjectId(RootEight + ResourceStrings.GetString(1156969185));

    public static readonly ObjectId RootEightFourth = new ObjectId(RootEight + ResourceStrings.GetString(1156969240));

    public static readonly ObjectId RootNine = new ObjectId(ResourceStrings.GetString(1156969239));

    public static readonly ObjectId RootNineFirst = new ObjectId(RootNine + ResourceStrings.GetString(1156969273));

    public static readonly ObjectId RootNineFirstFirst = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969203));

    public static readonly ObjectId RootNineFirstSecond = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969194));

    public static readonly ObjectId RootNineFirstThird = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969185));

    public static readonly ObjectId RootNineFirstFourth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969240));

    public static readonly ObjectId RootNineFirstFifth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969264));

    public static readonly ObjectId RootNineFirstSixth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969263));

    public static readonly ObjectId RootNineFirstSeventh = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969254));

    public static readonly ObjectId RootNineFirstEighth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969309));

    public static readonly ObjectId RootNineFirstNinth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969300));

    public static readonly ObjectId RootNineFirstTenth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969283));

    public static readonly ObjectId RootNineFirstEleventh = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969337));

    public static readonly ObjectId RootNineFirstTwelfth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969335));

    public static readonly ObjectId RootNineFirstThirteenth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969325));

    public static readonly ObjectId RootNineFirstFourteenth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969371));

    public static readonly ObjectId RootNineFirstFifteenth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969361));

    public static readonly ObjectId RootNineFirstSixteenth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969359));

    public static readonly ObjectId RootNineFirstSeventeenth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969349));

    public static readonly ObjectId RootNineFirstEighteenth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969395));

    public static readonly ObjectId RootNineFirstNineteenth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969385));

    public static readonly ObjectId RootNineFirstTwentieth = new ObjectId(RootNineFirst + ResourceStrings.GetString(1156969383));

    /// <summary>
    /// The same suffix keys appear under several parents, so children at the same position under
    /// different roots share their last part.
    /// </summary>
    public static readonly ObjectId RootNineSecond = new ObjectId(RootNine + ResourceStrings.GetString(1156969203));

    public static readonly ObjectId RootNineSecondFirst = new ObjectId(RootNineSecond + ResourceStrings.GetString(1156969203));

    public static readonly ObjectId RootNineSecondSecond = new ObjectId(RootNineSecond + ResourceStrings.GetString(1156969194));

    public static readonly ObjectId RootNineSecondThird = new ObjectId(RootNineSecond + ResourceStrings.GetString(1156969185));

    public static readonly ObjectId RootNineSecondFourth = new ObjectId(RootNineSecond + ResourceStrings.GetString(1156969240));

    public static readonly ObjectId RootNineSecondFifth = new ObjectId(RootNineSecond + ResourceStrings.GetString(1156969264));

    public static readonly ObjectId RootNineSecondSixth = new ObjectId(RootNineSecond + ResourceStrings.GetString(1156969263));

    public static readonly ObjectId RootNineSecondSeventh = new ObjectId(RootNineSecond + ResourceStrings.GetString(1156969254));

    public static readonly ObjectId RootTen = new ObjectId(ResourceStrings.GetString(1156969437));

    public static readonly ObjectId RootEleven = new ObjectId(ResourceStrings.GetString(1156969413));

    public static readonly ObjectId RootTwelve = new ObjectId(ResourceStrings.GetString(1156969453));

    public static readonly ObjectId RootThirteen = new ObjectId(ResourceStrings.GetString(1156971541));

    public static readonly ObjectId RootThirteenFirst = new ObjectId(RootThirteen + ResourceStrings.GetString(1156969194));

    public static readonly ObjectId RootThirteenSecond = new ObjectId(RootThirteen + ResourceStrings.GetString(1156969185));

    public static readonly ObjectId RootThirteenThird = new ObjectId(RootThirteen + ResourceStrings.GetString(1156969359));

    public static readonly ObjectId RootFourteen = new ObjectId(ResourceStrings.GetString(1156971571));

    public static readonly ObjectId RootFourteenFirst = new ObjectId(RootFourteen + ResourceStrings.GetString(1156969203));

    public static readonly ObjectId RootFourteenSecond = new ObjectId(RootFourteen + ResourceStrings.GetString(1156969194));

    public static readonly ObjectId RootFourteenThird = new ObjectId(RootFourteen + ResourceStrings.GetString(1156969185));

    public static readonly ObjectId RootFourteenFourth = new ObjectId(RootFourteen + ResourceStrings.GetString(1156969240));

    public static readonly ObjectId RootFourteenFifth = new ObjectId(RootFourteen + ResourceStrings.GetString(1156969264));

    public static readonly ObjectId RootFourteenSixth = new ObjectId(RootFourteen + ResourceStrings.GetString(1156969263));

    public static readonly ObjectId RootFourteenSeventh = new ObjectId(RootFourteen + ResourceStrings.GetString(1156969254));

    public static readonly ObjectId RootFourteenEighth = new ObjectId(RootFourteen + ResourceStrings.GetString(1156969309));

}

/// <summary>
/// Table-driven CRC with a 16-bit register that shifts right, using the constant 40961 and a
/// starting value of zero.
/// </summary>
internal sealed class Crc16Calculator
{

    private ASCIIEncoding encoding;
    /// <summary>
    /// One precomputed remainder for each possible byte value, filled once in the constructor.
    /// </summary>
    private readonly ushort[] table = new ushort[256];

    /// <summary>
    /// For each byte value, runs eight single-bit steps, applying the constant whenever the low bit
    /// of `crc ^ current` is set; index 0 never sets it, so `table[0]` is 0.
    /// </summary>
    public Crc16Calculator()
    {
        for (ushort index = 0; index < this.table.Length; index++)
        {
            ushort crc = 0;
            ushort current = index;
            for (byte bit = 0; bit < 8; bit++)
            {
                if (((crc ^ current) & 1) != 0)
                    crc = (ushort)(crc >> 1 ^ 40961);
                else
                    crc >>= 1;
                current >>= 1;
            }
            this.table[index] = crc;
        }
    }

    /// <summary>
    /// Folds each byte into the register by looking up the table with the low byte of `crc ^ byte`
    /// and XOR-ing the entry with `crc &gt;&gt; 8`; an empty array returns 0.
    /// </summary>
    public int ComputeCrc(byte[] a)
    {
        ushort crc = 0;
        for (int position = 0; position < a.Length; position++)
        {
            byte index = (byte)(crc ^ a[position]);
            crc = (ushort)(crc >> 8 ^ this.table[index]);
        }
        return crc;
    }

    /// <summary>
    /// Splits the checksum high byte first, e.g. 4660 gives {18, 52}.
    /// </summary>
    public byte[] ComputeCrcBytes(byte[] a)
    {
        ushort crc = (ushort)this.ComputeCrc(a);
        byte[] result = new byte[2];
        result[0] = (byte)(crc >> 8);
        result[1] = (byte)(crc & 255);
        return result;
    }

    /// <summary>
    /// Encodes as ASCII, where characters outside that range become '?', so strings that differ
    /// only in those characters give the same checksum.
    /// </summary>
    public int ComputeCrc(string a)
    {
        this.encoding = new ASCIIEncoding();
        byte[] bytes = this.encoding.GetBytes(a);
        return this.ComputeCrc(bytes);
    }

}

/// <summary>
/// Base for values whose equality depends only on one boolean.
/// </summary>
internal class BoolFlagBase : EquatableBase
{

    private readonly bool flag;

    public BoolFlagBase(bool a)
    {
        this.flag = a;
    }

    public bool GetFlag()
    {
        return this.flag;
    }

    protected bool IsFlagEqual(BoolFlagBase a)
    {
        return this.flag == a.flag;
    }

    /// <summary>
    /// Any `BoolFlagBase`, including a subclass instance, is equal when the flags match; the cast
    /// to `object` makes the null test a reference check that ignores any overloaded `==`.
    /// </summary>
    public override bool Equals(object a)
    {
        BoolFlagBase other = a as BoolFlagBase;
        return (object)other != null && this.IsFlagEqual(other);
    }

    /// <summary>
    /// Hashing the flag alone matches `Equals`, so equal instances hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return this.flag.GetHashCode();
    }

}

/// <summary>
/// Chooses the `DataItem` box that matches a type and stores the value in it.
/// </summary>
internal static class ValueWrapperFactory
{

    /// <summary>
    /// True for the exact type or a derived class; for sealed value types such as `int` only the
    /// exact match applies, while `Array` also covers every array type.
    /// </summary>
    private static bool IsTypeOf<T>(Type a)
    {
        Type target = typeof(T);
        return (object)a == (object)target || a.IsSubclassOf(target);
    }

    public static DataItem Wrap(object a, Type type)
    {
        // Without a type, the value's runtime type decides; with neither type nor value, an empty
        // `ObjectItem` is returned.
        if ((object)type == null)
        {
            if (a != null)
            {
                type = a.GetType();
            }
            else
            {
                return new ObjectItem();
            }
        }
        // By-reference and pointer types are replaced by their element type, so `int&` is handled
        // as `int`; arrays keep their own type.
        if (type.HasElementType && !type.IsArray)
        {
            type = type.GetElementType();
        }
        DataItem item;
        // Declared `object` still records the value's real runtime type on the box, unless that
        // type is plain `object`.
        if ((object)type == (object)typeof(object))
        {
            item = new ObjectItem();
            if (a != null && (object)a.GetType() != (object)typeof(object))
            {
                item.SetItemType(a.GetType());
            }
        }
        else if (IsTypeOf<Array>(type))
        {
            item = new ArrayItem();
        }
        else if (IsTypeOf<string>(type))
        {
            item = new StringItem();
        }
        else if (IsTypeOf<IntPtr>(type))
        {
            item = new IntPtrItem();
        }
        else if (IsTypeOf<UIntPtr>(type))
        {
            item = new UIntPtrItem();
        }
        else if (IsTypeOf<ulong>(type))
        {
            // For example, `Wrap(5, typeof(ulong))` makes a `UInt64Box`, and the final `Value`
            // assignment turns the boxed `int` 5 into 5UL.
            item = new UInt64Box();
        }
        else if (IsTypeOf<uint>(type))
        {
            item = new UInt32Item();
        }
        else if (IsTypeOf<ushort>(type))
        {
            item = new UInt16Item();
        }
        else if (IsTypeOf<long>(type))
        {
            item = new Int64Item();
        }
        else if (IsTypeOf<int>(type))
        {
            item = new Int32Item();
        }
        else if (IsTypeOf<short>(type))
        {
            item = new Int16Item();
        }
        else if (IsTypeOf<byte>(type))
        {
            item = new ByteItem();
        }
        else if (IsTypeOf<sbyte>(type))
        {
            item = new SByteItem();
        }
        else if (IsTypeOf<double>(type))
        {
            item = new DoubleItem();
        }
        else if (IsTypeOf<float>(type))
        {
            item = new SingleItem();
        }
        else if (IsTypeOf<bool>(type))
        {
            item = new BoolItem();
        }
        else if (IsTypeOf<char>(type))
        {
            item = new CharItem();
        }
        else if (type.IsGenericType && (object)type.GetGenericTypeDefinition() == (object)typeof(Nullable<>))
        {
            // `Nullable<T>` is tested before the general value-type branch and is kept as an
            // `ObjectItem` whose item type is the nullable type.
            ObjectItem nullableItem = new ObjectItem();
            nullableItem.SetItemType(type);
            item = nullableItem;
        }
        else
        {
            // Enum and struct boxes receive their value in the constructor and return early,
            // skipping the final `Value` assignment.
            if (IsTypeOf<Enum>(type))
            {
                Enum enumValue;
                if (a == null)
                {
                    // With no value, `Activator.CreateInstance` yields the enum's zero value.
                    enumValue = (Enum)Activator.CreateInstance(type);
                }
                else
                {
                    enumValue = (Enum)Enum.ToObject(type, a);
                }
                return new EnumItem(enumValue);
            }
            // Other structs get a default instance when the value is null.
            if (IsTypeOf<ValueType>(type))
            {
                if (a == null)
                {
                    return new StructItem(Activator.CreateInstance(type));
                }
                // A value of a different type is converted if possible; if conversion throws, the
                // error is swallowed and the original value is stored unchanged.
                if ((object)a.GetType() != (object)type)
                {
                    try
                    {
                        a = Convert.ChangeType(a, type);
                    }
                    catch
                    {
                    }
                }
                return new StructItem(a);
            }
            // Reference types not matched above fall back to `ObjectItem`.
            item = new ObjectItem();
        }
        // Null values leave the new box at its default content.
        if (a != null)
        {
            item.Value = a;
        }
        return item;
    }

}

internal static class TagUtil
{

    /// <summary>
    /// -16777216 has only the top eight bits set, so only bits 24–31 survive, e.g. 0x12345678
    /// becomes 0x12000000.
    /// </summary>
    public static TagKind ToTag(int a)
    {
        return (TagKind)(a & -16777216);
    }

}

/// <summary>
/// Plain holder of a tag, a count and a type spec.
/// </summary>
internal sealed class EntryDescriptor
{

    private TypeTag tag;
    private int count;
    private TypeSpecBase spec;

    public TypeTag GetTag()
    {
        return this.tag;
    }

    public void SetTag(TypeTag a)
    {
        this.tag = a;
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int a)
    {
        this.count = a;
    }

    public TypeSpecBase GetSpec()
    {
        return this.spec;
    }

    public void SetSpec(TypeSpecBase a)
    {
        this.spec = a;
    }

}

/// <summary>
/// Feeds input to subclasses in 4-byte blocks and keeps a running byte count used for padding at
/// the end.
/// </summary>
internal abstract class DigestBase : Digest
{

    private long byteCount;
    private int bufferOffset;
    /// <summary>
    /// Partial block; `bufferOffset` is the number of bytes it currently holds.
    /// </summary>
    private readonly byte[] buffer = new byte[4];

    /// <summary>
    /// Works in three phases: finish a partly filled buffer byte by byte, pass whole blocks
    /// straight from the input, then buffer the rest.
    /// </summary>
    public void Update(byte[] a, int offset, int length)
    {
        // Runs only while the buffer is part full, so direct block processing starts on a block
        // boundary.
        while (this.bufferOffset != 0 && length > 0)
        {
            this.UpdateByte(a[offset]);
            offset += 1;
            length -= 1;
        }
        // Uses `>` rather than `>=`, so a final exact block goes through `UpdateByte`, which
        // processes it as soon as the buffer fills.
        while (length > this.buffer.Length)
        {
            this.ProcessBlock(a, offset);
            offset += this.buffer.Length;
            length -= this.buffer.Length;
            this.byteCount += this.buffer.Length;
        }
        // Bytes left here stay in the buffer until later input or `Finish` fills it.
        while (length > 0)
        {
            this.UpdateByte(a[offset]);
            offset += 1;
            length -= 1;
        }
    }

    /// <summary>
    /// Processes and empties the buffer as soon as its fourth byte arrives; padding bytes are
    /// counted too.
    /// </summary>
    public void UpdateByte(byte a)
    {
        this.buffer[this.bufferOffset++] = a;
        if (this.bufferOffset == this.buffer.Length)
        {
            this.ProcessBlock(this.buffer, 0);
            this.bufferOffset = 0;
        }
        this.byteCount += 1;
    }

    /// <summary>
    /// Call once after all input; it pads, then passes the length, then lets the subclass close, in
    /// that order.
    /// </summary>
    public void Finish()
    {
        // The bit length is taken before padding, since the padding bytes below also raise
        // `byteCount`.
        long bitLength = this.byteCount << 3;
        // A single 0x80 byte marks the end, followed by zeros up to the next block boundary; e.g.
        // 5 bytes of input give bit length 40, and 0x80 plus two zeros fill the second block.
        this.UpdateByte((byte)128);
        while (this.bufferOffset != 0)
        {
            this.UpdateByte((byte)0);
        }
        // The subclass receives the original bit length only after the padded block has been
        // processed.
        this.ProcessLength(bitLength);
        this.FinishBlock();
    }

    /// <summary>
    /// Clears the shared count and buffer; subclasses that override it also hold their own state.
    /// </summary>
    public virtual void Reset()
    {
        this.byteCount = 0;
        this.bufferOffset = 0;
        for (int a = 0; a < this.buffer.Length; a++)
        {
            this.buffer[a] = 0;
        }
    }

    internal abstract void FinishBlock();

    internal abstract void ProcessLength(long p0);

    /// <summary>
    /// Receives a buffer and an offset from which one 4-byte block is read.
    /// </summary>
    internal abstract void ProcessBlock(byte[] p0, int p1);

    public abstract int DigestTo(byte[] p0, int p1);

    public abstract int GetDigestLength();

}
