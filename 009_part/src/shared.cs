/*
 * Collects the program's supporting types. Two typed value wrappers report a ValueKind and copy
 * values from other wrappers through AssignFrom, which dispatches on the source's kind. ListItem
 * and EncodedInteger expose an ElementBase form that drives equality, hashing and byte encoding
 * through Writer, and SignatureContainer builds such a form as a DataList. ByteStream keeps an
 * in-memory buffer using absolute origin, position, length and capacity indices. Sha1Digest runs
 * the SHA-1 compression on words its base class feeds it, and BlockBufferedStream hands out bytes
 * from a window that it refreshes through an inner stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

/// <summary>
/// Wraps a ushort. GetKind reports UShort, so other wrappers' AssignFrom can cast an instance of
/// this class back and read it.
/// </summary>
class UInt16Variant : TypedValue   {
   private ushort value;

   public UInt16Variant () {
   }

   public ushort Value () {
      return value;
   }

   public void Value (ushort newValue) {
      value = newValue;
   }

   [System.Runtime.CompilerServices.SpecialName]
   public override object ObjectValue () {
      return Value();
   }

   [System.Runtime.CompilerServices.SpecialName]
   public override void SetValue2 (object boxed) {
      // In an unchecked context the explicit casts below keep the low 16 bits and drop fractions.
      // For example, the int 65537 becomes 1, the short -1 becomes 65535 and 3.9 becomes 3.
      if (boxed is short) {
         Value((ushort)(((short)boxed)));
         return;
      }
      if (boxed is int) {
         Value((ushort)(((int)boxed)));
         return;
      }
      if (boxed is long) {
         Value((ushort)(((long)boxed)));
         return;
      }
      if (boxed is uint) {
         Value((ushort)(((uint)boxed)));
         return;
      }
      if (boxed is ulong) {
         Value((ushort)(((ulong)boxed)));
         return;
      }
      if (boxed is float) {
         Value((ushort)(((float)boxed)));
         return;
      }
      if (boxed is double) {
         Value((ushort)(((double)boxed)));
         return;
      }
      // Any other boxed type, such as byte, bool or string, goes through Convert.ToUInt16. Unlike
      // the casts above it throws OverflowException when the value is out of range, and it turns
      // null into 0.
      Value(Convert.ToUInt16(boxed));
   }

   /// <summary>
   /// Both the value and the tag are carried over, so the copy is independent of this instance for
   /// later Value calls.
   /// </summary>
   public override TypedValue Copy () {
      var copy = new UInt16Variant();
      copy.Value(Value());
      copy.Tag(Tag());
      return copy;
   }

   [System.Runtime.CompilerServices.SpecialName]
   public override ValueKind GetKind () {
      return ValueKind.UShort;
   }

   /// <summary>
   /// Copies the source's tag first and then picks a branch by the source's reported kind. Each
   /// branch casts to the class that matches that kind, so a source whose GetKind disagrees with
   /// its class fails with InvalidCastException.
   /// </summary>
   public override TypedValue AssignFrom (TypedValue source) {
      Tag(source.Tag());
      var kind = source.GetKind();
      if (kind == ValueKind.Bool) {
         // A bool becomes 1 for true and 0 for false through Convert.ToByte.
         Value((ushort)(Convert.ToByte(((BoolValue)source).GetBool())));
      }
      else if (kind == ValueKind.Byte) {
         Value((ushort)(((ByteValue)source).GetByte()));
      }
      else if (kind == ValueKind.Short) {
         Value((ushort)(((ShortValue)source).Value()));
      }
      else if (kind == ValueKind.Int) {
         Value((ushort)(((IntValue)source).GetIntValue()));
      }
      else if (kind == ValueKind.SByte) {
         Value((ushort)(((SByteValue)source).GetValue()));
      }
      else if (kind == ValueKind.UShort) {
         Value(((UInt16Variant)source).Value());
      }
      else if (kind == ValueKind.UInt) {
         Value((ushort)(((UIntValue)source).ReadValue()));
      }
      else if (kind == ValueKind.Long) {
         Value((ushort)(((LongValue)source).GetLong()));
      }
      else if (kind == ValueKind.ULong) {
         Value((ushort)(((ULongValue)source).GetUlong()));
      }
      else if (kind == ValueKind.Enum) {
         // Enum and Object sources go through Convert, so an out-of-range value throws here
         // instead of wrapping as the casts do.
         Value(Convert.ToUInt16(((EnumValue)source).GetEnum()));
      }
      else if (kind == ValueKind.Object) {
         Value(Convert.ToUInt16(((ObjectValue)source).ReadPayload()));
      }
      else if (kind == ValueKind.NativeInt) {
         // A native int is narrowed to int first and then to ushort, so only its low 16 bits
         // survive.
         Value((ushort)(int)(((NativeIntValue)source).GetNativeValue()));
      }
      else if (kind == ValueKind.NativeUInt) {
         Value((ushort)(uint)(((NUIntValue)source).GetNativeUnsigned()));
      }
      else if (kind == ValueKind.Float) {
         Value((ushort)(((FloatValue)source).GetFloat()));
      }
      else if (kind == ValueKind.Double) {
         Value((ushort)(((DoubleValue)source).GetDouble()));
      }
      else {
         // An unlisted kind throws, but the tag has already been replaced by the source's tag at
         // this point.
         throw new ArgumentOutOfRangeException();
      }
      // Returns this instance so callers can chain calls.
      return this;
   }
}
/// <summary>
/// Base for items defined by their ElementBase form: Equals, GetHashCode and both encodings all go
/// through ToEncodable.
/// </summary>
abstract class ListItem : Identity   {
   public abstract ElementBase ToEncodable ();

   protected ListItem () {
   }

   /// <summary>
   /// An item equals itself, never equals a non-Identity, and otherwise equals an item whose
   /// ToEncodable result is the same instance or matches by Matches.
   /// </summary>
   public sealed override bool Equals (object obj) {
      if (obj != this) {
         if (!(obj is Identity other)) {
            return false;
         }
         var mine = ToEncodable();
         var theirs = other.ToEncodable();
         if (!ReferenceEquals(mine, theirs)) {
            return mine.Matches(theirs);
         }
      }
      return true;
   }

   /// <summary>
   /// Encodes with the default encoding name and turns an IOException into a null result instead of
   /// letting it propagate.
   /// </summary>
   public byte[] GetEncoded () {
      try {
         return GetEncoded(ResourceStrings.GetString(-903210215));
      } catch (IOException) {
         return null;
      }
   }

   public byte[] GetDerEncoded () {
      var stream = new MemoryStream();
      new StreamEncoder(stream).WriteObject(this);
      return stream.ToArray();
   }

   /// <summary>
   /// The default name writes through a plain Writer, and any other name falls back to
   /// GetDerEncoded with a StreamEncoder. A null name throws when Equals is called on it.
   /// </summary>
   public byte[] GetEncoded (string encoding) {
      if (encoding.Equals(ResourceStrings.GetString(-903210215))) {
         var stream = new MemoryStream();
         new Writer(stream).WriteObject(this);
         return stream.ToArray();
      }
      return GetDerEncoded();
   }

   /// <summary>
   /// The hash is the encodable form's Rank, so any two items that Matches accepts must produce
   /// equal ranks to stay consistent with Equals.
   /// </summary>
   public sealed override int GetHashCode () {
      return ToEncodable().Rank();
   }
}
/// <summary>
/// Mutable holder of four change details, each with a paired getter and setter.
/// </summary>
class ChangedEventArgs : EventArgs   {
   private string name;
   private long size;
   private string path;
   private string owner;

   public ChangedEventArgs (string name, long size, string path, string owner) {
      this.name = name;
      this.size = size;
      this.path = path;
      this.owner = owner;
   }

   public string Name () {
      return name;
   }

   public void Name (string value) {
      this.name = value;
   }

   public long Size () {
      return size;
   }

   public void Size (long value) {
      this.size = value;
   }

   public string Path () {
      return path;
   }

   public void Path (string value) {
      this.path = value;
   }

   public string Owner () {
      return owner;
   }

   public void Owner (string value) {
      this.owner = value;
   }
}
/// <summary>
/// A Writer with no added behaviour. GetDerEncoded selects it by type.
/// </summary>
class StreamEncoder : Writer   {
   public StreamEncoder (Stream stream) : base(stream)  {
   }
}
internal class ValueEncoder
{
   /// <summary>
   /// Returns the BigNumber's unsigned byte form. HashAlgorithmId stores this result as
   /// encodedLabel.
   /// </summary>
   public static byte[] Encode (BigNumber number) {
      return number.ToByteArrayUnsigned();
   }
}

/// <summary>
/// Integer element that keeps the BigNumber's byte form. Equality compares those bytes and Write
/// emits them under tag 2.
/// </summary>
class EncodedInteger : ElementBase   {
   private readonly byte[] bytes;

   public EncodedInteger (BigNumber number) {
      // A null number is rejected before ToByteArray is called.
      if (number == null) {
         throw new ArgumentNullException(ResourceStrings.GetString(-903208882));
      }
      bytes = number.ToByteArray();
   }

   public EncodedInteger (int number) {
      bytes = BigNumber.ValueOf(number).ToByteArray();
   }

   public BigNumber AsValue () {
      return new BigNumber(bytes);
   }

   protected override bool IsSameAs (ElementBase other) {
      var integer = other as EncodedInteger;
      if (integer == null) {
         return false;
      }
      return ByteArrays.AreEqual(bytes, integer.bytes);
   }

   /// <summary>
   /// XORs each byte shifted left by its index modulo 4. For bytes {0x01, 0x02} this gives 1 ^ (2
   /// &lt;&lt; 1) = 5. Each term is at most 255 &lt;&lt; 3 = 2040, so the rank is always below
   /// 2048.
   /// </summary>
   protected override int GetRank () {
      int hash = 0;
      for (var i = 0; i != bytes.Length; i++) {
         hash ^= (bytes[i] & 255) << (i % 4);
      }
      return hash;
   }

   internal override void Write (Writer writer) {
      // Writes the stored bytes under tag number 2 through the shared Writer.
      writer.WriteTagged(2, bytes);
   }

   /// <summary>
   /// Builds a new BigNumber from the bytes on every call and prints that value.
   /// </summary>
   public override string ToString () {
      return AsValue().ToString();
   }
}
/// <summary>
/// Holds null or a boxed value type and reports the Struct kind. Reference types are refused in
/// both the constructor and the setter.
/// </summary>
class ObjectVariant : TypedValue   {
   private object value;

   public ObjectVariant (object initial) {
      // Only value types or null are accepted, so a string or any class instance throws
      // ArgumentException.
      if (initial != null && !(initial is ValueType)) {
         throw new ArgumentException();
      }
      value = initial;
   }

   public object Value () {
      return value;
   }

   public void Value (object newValue) {
      if (newValue != null && !(newValue is ValueType)) {
         throw new ArgumentException();
      }
      value = newValue;
   }

   [System.Runtime.CompilerServices.SpecialName]
   public override object ObjectValue () {
      return Value();
   }

   [System.Runtime.CompilerServices.SpecialName]
   public override void SetValue2 (object boxed) {
      Value(boxed);
   }

   [System.Runtime.CompilerServices.SpecialName]
   public override ValueKind GetKind () {
      return ValueKind.Struct;
   }

   /// <summary>
   /// Copies the source's tag and then takes the value according to the source's kind. Values from
   /// other kinds pass through the same ValueType check, so a reference-type payload throws.
   /// </summary>
   public override TypedValue AssignFrom (TypedValue source) {
      Tag(source.Tag());
      var kind = source.GetKind();
      if (kind == ValueKind.Object) {
         Value(((ObjectValue)source).ReadPayload());
      }
      else if (kind == ValueKind.Struct) {
         // While this instance holds nothing, it adopts the source's box itself, so both wrappers
         // then refer to the same boxed struct.
         if (Value() == null) {
            Value(((ObjectVariant)source).Value());
         }
         else {
            var other = ((ObjectVariant)source).Value();
            var type = Value().GetType();
            // A struct type is sealed, so IsAssignableFrom holds only when the source's box has
            // exactly the current struct type. Only then are fields copied instead of the box
            // being replaced.
            if (other != null && !type.IsPrimitive && !type.IsEnum && type.IsAssignableFrom(other.GetType())) {
               foreach (var field in type.GetFields(System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.GetField | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.SetField)) {
                  // FieldInfo.SetValue writes into the existing box held in value, so every holder
                  // of that same box sees the change.
                  field.SetValue(Value() , field.GetValue(other));
               }
            }
            else {
               Value(other);
            }
         }
      }
      else {
         // For other kinds the source's ObjectValue must be a value type or null, or Value throws.
         Value(source.ObjectValue());
      }
      return this;
   }

   /// <summary>
   /// The copy receives the same box reference, so a later field-by-field AssignFrom on either
   /// instance changes the struct seen by both.
   /// </summary>
   public override TypedValue Copy () {
      var copy = new ObjectVariant(value);
      copy.Tag(Tag());
      return copy;
   }
}
/// <summary>
/// Pairs an Owner with a byte array and encodes them as a list whose first two entries come from
/// the owner's parameters.
/// </summary>
class SignatureContainer : ListItem   {
   private readonly Owner owner;
   private readonly Kind kind;
   private readonly byte[] data;

   public SignatureContainer (Owner owner, byte[] data) {
      if (owner == null) {
         throw new ArgumentNullException(ResourceStrings.GetString(-903201421));
      }
      this.owner = owner;
      this.data = ByteArrays.CopyOf(data);
      // The kind is chosen from the owner's runtime type: BinaryCurve gives Name01, DigestType
      // gives Name02, and any other owner type throws ArgumentException.
      switch (owner) {
         case BinaryCurve _: {
            kind = KnownNames.Name01;
            break;
         }
         case DigestType _: {
            kind = KnownNames.Name02;
            break;
         }
         default: {
            throw new ArgumentException(ResourceStrings.GetString(-903201416));
         }
      }
   }

   /// <summary>
   /// The order of entries is fixed: first parameter, second parameter, then the data as HexBytes.
   /// Reordering them changes the encoded bytes and the results of Equals and GetHashCode.
   /// </summary>
   public override ElementBase ToEncodable () {
      var items = new ItemSource(new ListItem[0]);
      if (kind.Equals(KnownNames.Name01) || kind.Equals(KnownNames.Name02)) {
         items.AddRange(new ListItem[] { new SequenceFactory(owner.FirstParameter()).ToEncodable() });
         items.AddRange(new ListItem[] { new SequenceFactory(owner.SecondParameter()).ToEncodable() });
      }
      // When data is null, the list holds only the two parameter entries.
      if (data != null) {
         items.AddRange(new ListItem[] { new HexBytes(data) });
      }
      return new DataList(items);
   }
}
/// <summary>
/// Bundles a kind marker, a label and the unsigned byte form of a number given as text. Instances
/// come only from the two factory methods.
/// </summary>
class HashAlgorithmId   {
   private LazyHolder kind;
   private string label;
   public readonly byte[] encodedLabel;

   private HashAlgorithmId (LazyHolder kind, string label, string number) {
      // The number text is parsed into a BigNumber and then reduced to unsigned bytes through
      // ValueEncoder.
      encodedLabel = ValueEncoder.Encode(new BigNumber(number));
      SetKind(kind);
      SetLabel(label);
   }

   public LazyHolder Kind () {
      return kind;
   }

   private void SetKind (LazyHolder value) {
      kind = value;
   }

   public string Label () {
      return label;
   }

   private void SetLabel (string value) {
      label = value;
   }

   /// <summary>
   /// Each call builds a new instance with its label and number texts looked up through
   /// ResourceStrings.
   /// </summary>
   public static HashAlgorithmId CreatePrimary () {
      return new HashAlgorithmId(new PrimaryKind(), ResourceStrings.GetString(-903195291), ResourceStrings.GetString(-903195378));
   }

   public static HashAlgorithmId CreateSecondary () {
      return new HashAlgorithmId(new SecondaryKind(), ResourceStrings.GetString(-903195194), ResourceStrings.GetString(-903195160));
   }

   private static BigNumber FromHex (string hex) {
      return new BigNumber(1, HexCodec2.DecodeFromString(hex));
   }

   /// <summary>
   /// Empty marker subclasses: callers can tell the two identifiers apart by the runtime type of
   /// Kind.
   /// </summary>
   class PrimaryKind : LazyHolder   {
      public PrimaryKind () {
      }
   }

   class SecondaryKind : LazyHolder   {
      public SecondaryKind () {
      }
   }
}
/// <summary>
/// A handle whose identity is its integer key alone. The owner plays no part in equality or
/// hashing.
/// </summary>
class Handle   {
   private readonly OwnerRef owner;
   private int key;

   public Handle (int key, OwnerRef owner) {
      this.key = key;
      this.owner = owner;
   }

   public OwnerRef Owner () {
      return owner;
   }

   public int Key () {
      return key;
   }

   /// <summary>
   /// Changing the key changes both equality and the hash, so a handle must not be rekeyed while it
   /// is stored in a hashed collection.
   /// </summary>
   public void Key (int value) {
      this.key = value;
   }

   public override bool Equals (object obj) {
      // The is test turns a null or foreign object into false. EqualsKey itself throws on a null
      // argument.
      return obj is Handle && EqualsKey((Handle)obj);
   }

   public bool EqualsKey (Handle other) {
      return other.key == key;
   }

   /// <summary>
   /// Two nulls compare equal and a single null compares unequal. Only two non-null handles reach
   /// the key comparison.
   /// </summary>
   public static bool operator == (Handle left, Handle right) {
      if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) {
         return ReferenceEquals(left, right);
      }
      return left.EqualsKey(right);
   }

   public static bool operator != (Handle left, Handle right) {
      return !(left == right);
   }

   public override int GetHashCode () {
      return key.GetHashCode();
   }

   public override string ToString () {
      return key.ToString();
   }
}
class Resources   {
   private static DescriptorTable table;
   [System.ThreadStatic]
   private static Stream resourceStream;

   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
   public static MethodInterpreter GetInstance () {
      if (table != null) {
         return new MethodInterpreter(table);
      }
      table = new DescriptorTable();
      return new MethodInterpreter(table);
   }

   /// <summary>
   /// The field is thread-static, so each thread opens its own manifest resource stream on first
   /// use and reuses it afterwards. If the resource is absent the result is null, and the next call
   /// tries again.
   /// </summary>
   public static Stream GetResourceStream () {
      if (resourceStream != null) {
         return resourceStream;
      }
      resourceStream = typeof(Resources).Assembly.GetManifestResourceStream("10c20ed489a64406b9e538e7361178b1");
      return resourceStream;
   }
}
/// <summary>
/// In-memory stream over a byte array. origin, position, length and capacity are absolute indices
/// into buffer, while the public Length, Position and Capacity subtract origin.
/// </summary>
class ByteStream : IDisposable   {
   private byte[] buffer;
   private int origin;
   private int position;
   private int length;
   private int capacity;
   private bool expandable;
   private bool writable;
   private bool exposable;
   private bool isOpen;
   private bool disposed;

   public ByteStream () : this(0) {
   }

   /// <summary>
   /// Owns a new, expandable and exposable buffer that starts with length 0. A negative capacity
   /// throws.
   /// </summary>
   public ByteStream (int initialCapacity) {
      if (initialCapacity < 0) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903216235), ResourceStrings.GetString(-903216230));
      }
      this.buffer = new byte[initialCapacity];
      capacity = initialCapacity;
      expandable = true;
      writable = true;
      exposable = true;
      origin = 0;
      isOpen = true;
   }

   public ByteStream (byte[] data) : this(data, true) {
   }

   /// <summary>
   /// Wraps the caller's array directly as a fixed-size stream, so writes land in that array.
   /// GetByteArray refuses access here.
   /// </summary>
   public ByteStream (byte[] data, bool canWrite) {
      if (data == null) {
         throw new ArgumentNullException(ResourceStrings.GetString(-903216224), ResourceStrings.GetString(-903216307));
      }
      this.buffer = data;
      length = capacity = data.Length;
      writable = canWrite;
      exposable = false;
      origin = 0;
      isOpen = true;
   }

   public ByteStream (byte[] data, int index, int count) : this(data, index, count, true, false) {
   }

   public ByteStream (byte[] data, int index, int count, bool canWrite) : this(data, index, count, canWrite, false) {
   }

   /// <summary>
   /// Views a slice of the caller's array. With index 10 and count 5, origin and position become
   /// 10, length and capacity become 15, and Length() reports 5.
   /// </summary>
   public ByteStream (byte[] data, int index, int count, bool canWrite, bool publiclyVisible) {
      if (data == null) {
         throw new ArgumentNullException(ResourceStrings.GetString(-903216555), ResourceStrings.GetString(-903216307));
      }
      if (index < 0) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903216550), ResourceStrings.GetString(-903216280));
      }
      if (count < 0) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903216561), ResourceStrings.GetString(-903216280));
      }
      // Rejects a slice that would run past the end of the array.
      if ((data.Length - index) < count) {
         throw new ArgumentException(ResourceStrings.GetString(-903217050));
      }
      this.buffer = data;
      origin = position = index;
      length = capacity = index + count;
      writable = canWrite;
      exposable = publiclyVisible;
      expandable = false;
      isOpen = true;
   }

   public bool CanRead () {
      return isOpen;
   }

   public bool CanSeek () {
      return isOpen;
   }

   public bool CanWrite () {
      return writable;
   }

   public void Close () {
      Dispose2(true);
      GC.SuppressFinalize(this);
   }

   public void Dispose () {
      Close();
   }

   /// <summary>
   /// Runs once. A disposing call clears the open, write and expand flags but keeps the buffer, and
   /// ToArray has no open check.
   /// </summary>
   protected void Dispose2 (bool disposing) {
      if (!disposed) {
         if (disposing) {
            isOpen = false;
            writable = false;
            expandable = false;
         }
         disposed = true;
      }
   }

   /// <summary>
   /// Grows to the largest of required, 256 and twice the current capacity. Capacity 0 with 10
   /// required gives 256, and capacity 300 with 301 required gives 600. Returns true only when it
   /// reallocated, which gives a zero-filled array that callers then need not clear.
   /// </summary>
   private bool EnsureCapacity (int required) {
      if (required < 0) {
         // A negative requirement comes from an int overflow in the caller's end computation.
         throw new IOException(ResourceStrings.GetString(-903216524));
      }
      if (required > capacity) {
         var newCapacity = required;
         if (newCapacity < 256) {
            newCapacity = 256;
         }
         if (newCapacity < (capacity * 2)) {
            newCapacity = (capacity * 2);
         }
         Capacity(newCapacity);
         return true;
      }
      return false;
   }

   public void Flush () {
   }

   public byte[] GetByteArray () {
      if (!exposable) {
         throw new UnauthorizedAccessException(ResourceStrings.GetString(-903216534));
      }
      return buffer;
   }

   internal byte[] RawBuffer () {
      return buffer;
   }

   /// <summary>
   /// Hands out absolute bounds of the visible region for code that reads buffer directly.
   /// </summary>
   internal void GetSegment (out int offset, out int end) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      offset = origin;
      end = length;
   }

   internal int ReadPosition () {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      return position;
   }

   /// <summary>
   /// Reads four bytes little-endian: bytes 01 02 03 04 give 0x04030201. The position advances
   /// before the bounds check, and an overrun clamps the position to length before throwing.
   /// </summary>
   internal int ReadInt32 () {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      var newPosition = position = position + 4;
      var end = newPosition;
      if (end > length) {
         position = length;
         throw new Exception(ResourceStrings.GetString(-903216599));
      }
      return (((buffer[end - 4] | (buffer[end - 3] << 8)) | (buffer[end - 2] << 16)) | (buffer[end - 1] << 24));
   }

   /// <summary>
   /// Skips up to count bytes, stopping at length, and returns how many were skipped. A negative
   /// count skips nothing and returns 0.
   /// </summary>
   internal int AdvanceRead (int count) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      var available = length - position;
      if (available > count) {
         available = count;
      }
      if (available < 0) {
         available = 0;
      }
      position += available;
      return available;
   }

   public int Capacity () {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      return (capacity - origin);
   }

   /// <summary>
   /// Only expandable streams may resize, and never below length. The first length bytes are
   /// copied, which assumes origin 0, as for the owned-buffer constructor. A value of 0 leaves
   /// buffer null.
   /// </summary>
   public void Capacity (int value) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      if (value != capacity) {
         if (!expandable) {
            throw new Exception(ResourceStrings.GetString(-903216442));
         }
         if (value < length) {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903216410), ResourceStrings.GetString(-903216405));
         }
         if (value > 0) {
            var newBuffer = new byte[value];
            if (length > 0) {
               Buffer.BlockCopy(buffer, 0, newBuffer, 0, length);
            }
            buffer = newBuffer;
         }
         else {
            buffer = null;
         }
         capacity = value;
      }
   }

   public long Length () {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      return (length - origin);
   }

   public long Position () {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      return (position - origin);
   }

   /// <summary>
   /// The position is relative to origin and is not checked against length. A later write past
   /// length zero-fills the gap first.
   /// </summary>
   public void Position (long value) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      if (value < 0) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903216460), ResourceStrings.GetString(-903216280));
      }
      if (value > 2147483647L) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903216455), ResourceStrings.GetString(-903216466));
      }
      position = origin + (int)value;
   }

   /// <summary>
   /// Copies at most the bytes between position and length and returns 0 at the end. Up to 8 bytes
   /// are copied in a loop; more use Buffer.BlockCopy.
   /// </summary>
   public int Read ([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] byte[] target, int offset, int count) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      if (target == null) {
         throw new ArgumentNullException(ResourceStrings.GetString(-903215755), ResourceStrings.GetString(-903216307));
      }
      if (offset < 0) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903215750), ResourceStrings.GetString(-903216280));
      }
      if (count < 0) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903215761), ResourceStrings.GetString(-903216280));
      }
      if ((target.Length - offset) < count) {
         throw new ArgumentException(ResourceStrings.GetString(-903217050));
      }
      var available = length - position;
      if (available > count) {
         available = count;
      }
      if (available <= 0) {
         return 0;
      }
      if (available <= 8) {
         var i = available;
         while ((--i) >= 0) {
            target[offset + i] = buffer[position + i];
         }
      }
      else {
         Buffer.BlockCopy(buffer, position, target, offset, available);
      }
      position += available;
      return available;
   }

   public int ReadByte () {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      if (position >= length) {
         return -1;
      }
      return buffer[position++];
   }

   /// <summary>
   /// Checks that the target does not fall before origin. With origin 10 and position 12, Seek(-3,
   /// Current) gives 9, which throws. The return value is the absolute index, which is origin
   /// higher than Position().
   /// </summary>
   public long Seek (long offset, SeekOrigin loc) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      if (offset > 2147483647L) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903215852), ResourceStrings.GetString(-903216466));
      }
      switch (loc) {
         case SeekOrigin.Begin: {
            if (offset < 0) {
               throw new IOException(ResourceStrings.GetString(-903215847));
            }
            position = origin + (int)offset;
            break;
         }
         case SeekOrigin.Current: {
            if ((offset + position) < origin) {
               throw new IOException(ResourceStrings.GetString(-903215847));
            }
            position += (int)offset;
            break;
         }
         case SeekOrigin.End: {
            if ((length + offset) < origin) {
               throw new IOException(ResourceStrings.GetString(-903215847));
            }
            position = length + (int)offset;
            break;
         }
         default: {
            throw new ArgumentException(ResourceStrings.GetString(-903215811));
         }
      }
      return position;
   }

   /// <summary>
   /// The value is relative to origin, so the new absolute length is origin + value. Growth without
   /// reallocation clears stale bytes between the old and new length. The position is pulled back
   /// if it now lies past the end.
   /// </summary>
   public void SetLength (long value) {
      if (!writable) {
         throw new Exception(ResourceStrings.GetString(-903215652));
      }
      if (value > 2147483647L) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903215628), ResourceStrings.GetString(-903216466));
      }
      if (value < 0 || value > (int.MaxValue - origin)) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903215623), ResourceStrings.GetString(-903216466));
      }
      var newLength = origin + (int)value;
      if (!EnsureCapacity(newLength) && newLength > length) {
         Array.Clear(buffer, length, newLength - length);
      }
      length = newLength;
      if (position > newLength) {
         position = newLength;
      }
   }

   /// <summary>
   /// Returns a new array holding exactly the visible bytes from origin to length.
   /// </summary>
   public byte[] ToArray () {
      var copy = new byte[length - origin];
      Buffer.BlockCopy(buffer, origin, copy, 0, length - origin);
      return copy;
   }

   public void Write (byte[] source, int offset, int count) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      if (!writable) {
         throw new Exception(ResourceStrings.GetString(-903215652));
      }
      if (source == null) {
         throw new ArgumentNullException(ResourceStrings.GetString(-903215634), ResourceStrings.GetString(-903216307));
      }
      if (offset < 0) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903215725), ResourceStrings.GetString(-903216280));
      }
      if (count < 0) {
         throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903215720), ResourceStrings.GetString(-903216280));
      }
      if ((source.Length - offset) < count) {
         throw new ArgumentException(ResourceStrings.GetString(-903217050));
      }
      // end is the absolute index just past the written bytes; a negative end means position +
      // count overflowed.
      var end = position + count;
      if (end < 0) {
         throw new IOException(ResourceStrings.GetString(-903216524));
      }
      // When the write extends the stream from a position beyond length, the bytes from length to
      // end are cleared first. With length 5, position 8 and count 2, indices 5 to 9 are cleared,
      // then 8 and 9 are written. Reallocation makes this unnecessary.
      if (end > length) {
         var mustClear = position > length;
         if (end > capacity && EnsureCapacity(end)) {
            mustClear = false;
         }
         if (mustClear) {
            Array.Clear(buffer, length, end - length);
         }
         length = end;
      }
      // Up to 8 bytes are copied in a loop; larger counts use Buffer.BlockCopy.
      if (count <= 8) {
         var i = count;
         while ((--i) >= 0) {
            buffer[position + i] = source[offset + i];
         }
      }
      else {
         Buffer.BlockCopy(source, offset, buffer, position, count);
      }
      position = end;
   }

   public void WriteByte (byte value) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      if (!writable) {
         throw new Exception(ResourceStrings.GetString(-903215652));
      }
      // Writing at or past length extends it by one byte. Any gap between the old length and the
      // position is cleared unless the buffer was just reallocated.
      if (position >= length) {
         var newLength = position + 1;
         var mustClear = position > length;
         if (newLength >= capacity && EnsureCapacity(newLength)) {
            mustClear = false;
         }
         if (mustClear) {
            Array.Clear(buffer, length, position - length);
         }
         length = newLength;
      }
      buffer[position++] = value;
   }

   /// <summary>
   /// Writes only the visible region from origin to length to the target stream.
   /// </summary>
   public void WriteTo (Stream stream) {
      if (!isOpen) {
         throw new Exception(ResourceStrings.GetString(-903216591));
      }
      if (stream == null) {
         throw new ArgumentNullException(ResourceStrings.GetString(-903215731), ResourceStrings.GetString(-903215694));
      }
      stream.Write(buffer, origin, length - origin);
   }
}
/// <summary>
/// SHA-1 digest fed by PaddedHashBase: ProcessBlock takes 4-byte groups, ProcessLength takes the
/// bit count, and ComputeBlock finishes padding and writes the 20-byte result.
/// </summary>
class Sha1Digest : PaddedHashBase   {
   /// <summary>
   /// Holds the 80-word message schedule. Words 0 to 15 are filled from input and words 16 to 79
   /// are recomputed in each Compress.
   /// </summary>
   private readonly int[] words = new int[80];
   private int h1;
   private int h2;
   private int h3;
   private int h4;
   private int h5;
   private int wordOffset;

   public Sha1Digest () {
      Reset();
   }

   /// <summary>
   /// Needs 20 bytes from offset in output. The state is reset afterwards, so the instance can hash
   /// a new message.
   /// </summary>
   public override int ComputeBlock (byte[] output, int offset) {
      Finish();
      WriteBigEndian(h1, output, offset);
      WriteBigEndian(h2, output, offset + 4);
      WriteBigEndian(h3, output, offset + 8);
      WriteBigEndian(h4, output, offset + 12);
      WriteBigEndian(h5, output, offset + 16);
      Reset();
      return 20;
   }

   private static int Choose (int x, int y, int z) {
      return ((x & y) | (~(x) & z));
   }

   private static int Majority (int x, int y, int z) {
      return ((x & y) | (x & z) | (y & z));
   }

   public override int GetHashSize () {
      return 20;
   }

   private static int Parity (int x, int y, int z) {
      return ((x ^ y) ^ z);
   }

   /// <summary>
   /// Expands the schedule by XORing four earlier words and rotating left by 1. It then runs 80
   /// steps in four stages of 20, each stage with its own mixing function and constant. Each loop
   /// pass does five steps and rotates which variable plays each role, so no values are shuffled
   /// between variables.
   /// </summary>
   internal override void Compress () {
      int a, b, c, d, e, idx, t, round;
      for (t = 16; t < 80; t++) {
         var x = (words[t - 3] ^ words[t - 8] ^ words[t - 14] ^ words[t - 16]);
         words[t] = ((x << 1) | (int)((uint)x >> 31));
      }
      a = h1;
      b = h2;
      c = h3;
      d = h4;
      e = h5;
      idx = 0;
      for (round = 0; round < 4; round++) {
         e += ((a << 5) | (int)((uint)a >> 27)) + Choose(b, c, d) + words[idx++] + 1518500249;
         b = (b << 30) | (int)((uint)b >> 2);
         d += ((e << 5) | (int)((uint)e >> 27)) + Choose(a, b, c) + words[idx++] + 1518500249;
         a = (a << 30) | (int)((uint)a >> 2);
         c += ((d << 5) | (int)((uint)d >> 27)) + Choose(e, a, b) + words[idx++] + 1518500249;
         e = (e << 30) | (int)((uint)e >> 2);
         b += ((c << 5) | (int)((uint)c >> 27)) + Choose(d, e, a) + words[idx++] + 1518500249;
         d = (d << 30) | (int)((uint)d >> 2);
         a += ((b << 5) | (int)((uint)b >> 27)) + Choose(c, d, e) + words[idx++] + 1518500249;
         c = (c << 30) | (int)((uint)c >> 2);
      }
      for (round = 0; round < 4; round++) {
         e += ((a << 5) | (int)((uint)a >> 27)) + Parity(b, c, d) + words[idx++] + 1859775393;
         b = (b << 30) | (int)((uint)b >> 2);
         d += ((e << 5) | (int)((uint)e >> 27)) + Parity(a, b, c) + words[idx++] + 1859775393;
         a = (a << 30) | (int)((uint)a >> 2);
         c += ((d << 5) | (int)((uint)d >> 27)) + Parity(e, a, b) + words[idx++] + 1859775393;
         e = (e << 30) | (int)((uint)e >> 2);
         b += ((c << 5) | (int)((uint)c >> 27)) + Parity(d, e, a) + words[idx++] + 1859775393;
         d = (d << 30) | (int)((uint)d >> 2);
         a += ((b << 5) | (int)((uint)b >> 27)) + Parity(c, d, e) + words[idx++] + 1859775393;
         c = (c << 30) | (int)((uint)c >> 2);
      }
      for (round = 0; round < 4; round++) {
         e += ((a << 5) | (int)((uint)a >> 27)) + Majority(b, c, d) + words[idx++] + -1894007588;
         b = (b << 30) | (int)((uint)b >> 2);
         d += ((e << 5) | (int)((uint)e >> 27)) + Majority(a, b, c) + words[idx++] + -1894007588;
         a = (a << 30) | (int)((uint)a >> 2);
         c += ((d << 5) | (int)((uint)d >> 27)) + Majority(e, a, b) + words[idx++] + -1894007588;
         e = (e << 30) | (int)((uint)e >> 2);
         b += ((c << 5) | (int)((uint)c >> 27)) + Majority(d, e, a) + words[idx++] + -1894007588;
         d = (d << 30) | (int)((uint)d >> 2);
         a += ((b << 5) | (int)((uint)b >> 27)) + Majority(c, d, e) + words[idx++] + -1894007588;
         c = (c << 30) | (int)((uint)c >> 2);
      }
      for (round = 0; round <= 3; round++) {
         e += ((a << 5) | (int)((uint)a >> 27)) + Parity(b, c, d) + words[idx++] + -899497514;
         b = (b << 30) | (int)((uint)b >> 2);
         d += ((e << 5) | (int)((uint)e >> 27)) + Parity(a, b, c) + words[idx++] + -899497514;
         a = (a << 30) | (int)((uint)a >> 2);
         c += ((d << 5) | (int)((uint)d >> 27)) + Parity(e, a, b) + words[idx++] + -899497514;
         e = (e << 30) | (int)((uint)e >> 2);
         b += ((c << 5) | (int)((uint)c >> 27)) + Parity(d, e, a) + words[idx++] + -899497514;
         d = (d << 30) | (int)((uint)d >> 2);
         a += ((b << 5) | (int)((uint)b >> 27)) + Parity(c, d, e) + words[idx++] + -899497514;
         c = (c << 30) | (int)((uint)c >> 2);
      }
      // Adds the block result into the chaining values. Words 0 to 15 are then zeroed so the next
      // block, or the length, starts clean.
      h1 += a;
      h2 += b;
      h3 += c;
      h4 += d;
      h5 += e;
      wordOffset = 0;
      for (t = 0; t < 16; t++) {
         words[t] = 0;
      }
   }

   /// <summary>
   /// The 64-bit length takes words 14 and 15. If more than 14 words are already used, the current
   /// block is compressed first to make room.
   /// </summary>
   internal override void ProcessLength (long bitLength) {
      if (wordOffset > 14) {
         Compress();
      }
      words[14] = (int)((bitLength >> 32));
      words[15] = (int)((bitLength & 4294967295L));
   }

   /// <summary>
   /// Assembles four bytes big-endian into one word, and compresses once 16 words are collected.
   /// </summary>
   internal override void ProcessBlock (byte[] input, int offset) {
      words[wordOffset++] = (((input[offset] & 255) << 24) | ((input[offset + 1] & 255) << 16) | ((input[offset + 2] & 255) << 8) | (input[offset + 3] & 255));
      if (wordOffset == 16) {
         Compress();
      }
   }

   /// <summary>
   /// Restores the base class state and the five initial chaining values, and zeroes the whole
   /// schedule.
   /// </summary>
   public override void Reset () {
      base.Reset();
      h1 = 1732584193;
      h2 = -271733879;
      h3 = -1732584194;
      h4 = 271733878;
      h5 = -1009589776;
      wordOffset = 0;
      for (var i = 0; i != words.Length; i++) {
         words[i] = 0;
      }
   }

   /// <summary>
   /// Writes the most significant byte first, matching the word order used by ProcessBlock.
   /// </summary>
   private static void WriteBigEndian (int value, byte[] output, int offset) {
      output[offset++] = (byte)((value >> 24));
      output[offset++] = (byte)((value >> 16));
      output[offset++] = (byte)((value >> 8));
      output[offset++] = (byte)(value);
   }
}
/// <summary>
/// Node holding a component, a label and a flag, and reporting the Record content kind.
/// </summary>
class ContentRecord : Node {
   private Component payload;
   private string label;
   private bool flagged;

   public ContentRecord () {
   }

   public Component Payload () {
      return payload;
   }

   public void Payload (Component value) {
      payload = value;
   }

   public string Label () {
      return label;
   }

   public void Label (string value) {
      label = value;
   }

   public bool IsFlagged () {
      return flagged;
   }

   public void IsFlagged (bool value) {
      flagged = value;
   }

   [System.Runtime.CompilerServices.SpecialName]
   public override ContentKind GetContentKind () {
      return ContentKind.Record;
   }
}
class EncodingSource : ConfigSource   {
   private readonly KindInfo source;

   /// <summary>
   /// The level from info becomes an int for the base class. A null info throws during base
   /// argument evaluation.
   /// </summary>
   public EncodingSource (KindInfo info, SecureRandom random) : base(random, info.GetLevel().IntValue())  {
      source = info;
   }

   public KindInfo Source () {
      return source;
   }
}
/// <summary>
/// Fills callers' arrays from an internal window. Whenever the window is empty, it passes the whole
/// window to the inner stream's Write and then hands out those bytes.
/// </summary>
class BlockBufferedStream : OutputStream   {
   private readonly OutputStream inner;
   private readonly byte[] window;
   private int windowCount;

   public BlockBufferedStream (OutputStream inner, int windowSize) {
      if (inner == null) {
         throw new ArgumentNullException(ResourceStrings.GetString(-903200355));
      }
      // A window smaller than 2 bytes is rejected.
      if (windowSize < 2) {
         throw new ArgumentException(ResourceStrings.GetString(-903200382), ResourceStrings.GetString(-903200339));
      }
      this.inner = inner;
      this.window = new byte[windowSize];
   }

   /// <summary>
   /// Seeding the inner stream empties the window, so the next fill starts by refreshing it.
   /// </summary>
   public void Write (byte[] seed) {
      lock (this) {
         windowCount = 0;
         inner.Write(seed);
      }
   }

   public void Write (long seed) {
      lock (this) {
         windowCount = 0;
         inner.Write(seed);
      }
   }

   /// <summary>
   /// A null array throws when its length is read.
   /// </summary>
   public void WriteAll (byte[] bytes) {
      FillBytes(bytes, 0, bytes.Length);
   }

   public void Write (byte[] bytes, int start, int count) {
      FillBytes(bytes, start, count);
   }

   /// <summary>
   /// Hands out window bytes from the end backwards under lock(this). With a window of 4 and a
   /// request for 6 bytes, it refreshes, gives indices 3 to 0, refreshes again and gives indices 3
   /// and 2, leaving 2 bytes for the next call.
   /// </summary>
   private void FillBytes (byte[] bytes, int start, int count) {
      lock (this) {
         int done = 0;
         while (done < count) {
            if (windowCount < 1) {
               inner.Write(window, 0, window.Length);
               windowCount = window.Length;
            }
            bytes[start + done++] = window[--windowCount];
         }
      }
   }
}
