/*
 * Builds a fixed set of cipher-suite objects and the name lookups for them, and defines several
 * small value types used elsewhere. SuiteRegistry fills its three static tables once, in its
 * static constructor, so every later lookup reads shared instances that are already built.
 * ObjectHolder stores null or a boxed value type, and copies state from other StateBase holders
 * according to their value kind. EntryList collects Record items and writes them out as one block.
 * VersionedKey compares by version number alone, and CountedEntry turns a Provider's value into a
 * padded CountedResult.
 */
using System;
using System.Collections;

internal sealed class SuiteRegistry{
	/// <summary>
	/// Maps each SuiteId to its name. SuiteIdsByName holds the reverse mapping, and both are filled
	/// from the same decoded strings so they stay inverse to each other.
	/// </summary>
	internal static readonly System.Collections.Hashtable SuiteNames = new System.Collections.Hashtable();
	internal static readonly System.Collections.Hashtable SuiteIdsByName = new System.Collections.Hashtable();
	/// <summary>
	/// Maps each SuiteId to its CipherSuite and is filled only by the static constructor.
	/// </summary>
	internal static readonly System.Collections.Hashtable SuiteInstances = new System.Collections.Hashtable();
	static SuiteRegistry(){
		{
			// Each block builds its own Context, KeyDerivation and CipherSuite objects, so no two
			// ids share an instance even when their inputs match. akq and akt use identical
			// arguments, as do aku and aks, while akr has its own.
			Context toVHref = new Context(StringDecoder.als(1035185913));
			Context toVRef = new Context(StringDecoder.als(1035185932));
			KeyDerivation derivation = new KeyDerivation(toVHref, new Context(StringDecoder.als(1035186003)), new Context(StringDecoder.als(1035186150)));
			// The KeyDerivation is passed in directly and is also used to derive the second
			// argument, with Context.abx here and Context.abw in the last two blocks.
			CipherSuite toVHopts = new CipherSuite(derivation, derivation.__ncfa705f089e0c4c84ac7e073(Context.abx, new Context(StringDecoder.als(1035186160)), false), toVRef);
			SuiteRegistry.SuiteInstances[SuiteId.akq] = (System.Object) toVHopts;
		}
		{
			Context toVHref = new Context(StringDecoder.als(1035185913));
			Context toVRef = new Context(StringDecoder.als(1035185932));
			KeyDerivation derivation = new KeyDerivation(toVHref, new Context(StringDecoder.als(1035186003)), new Context(StringDecoder.als(1035186150)));
			CipherSuite toVHopts = new CipherSuite(derivation, derivation.__ncfa705f089e0c4c84ac7e073(Context.abx, new Context(StringDecoder.als(1035186160)), false), toVRef);
			SuiteRegistry.SuiteInstances[SuiteId.akt] = (System.Object) toVHopts;
		}
		{
			Context toVHref = new Context(StringDecoder.als(1035182084));
			Context toVRef = new Context(StringDecoder.als(1035182248));
			KeyDerivation derivation = new KeyDerivation(toVHref, new Context(StringDecoder.als(1035182332)), new Context(StringDecoder.als(1035182336)));
			CipherSuite toVHopts = new CipherSuite(derivation, derivation.__ncfa705f089e0c4c84ac7e073(Context.abx, new Context(StringDecoder.als(1035182420)), false), toVRef);
			SuiteRegistry.SuiteInstances[SuiteId.akr] = (System.Object) toVHopts;
		}
		{
			Context toVHref = new Context(StringDecoder.als(1035182584));
			Context toVRef = new Context(StringDecoder.als(1035182604));
			KeyDerivation derivation = new KeyDerivation(toVHref, new Context(StringDecoder.als(1035182672)), new Context(StringDecoder.als(1035182820)));
			CipherSuite toVHopts = new CipherSuite(derivation, derivation.__ncfa705f089e0c4c84ac7e073(Context.abw, new Context(StringDecoder.als(1035182832)), false), toVRef);
			SuiteRegistry.SuiteInstances[SuiteId.aku] = (System.Object) toVHopts;
		}
		{
			Context toVHref = new Context(StringDecoder.als(1035182584));
			Context toVRef = new Context(StringDecoder.als(1035182604));
			KeyDerivation derivation = new KeyDerivation(toVHref, new Context(StringDecoder.als(1035182672)), new Context(StringDecoder.als(1035182820)));
			CipherSuite toVHopts = new CipherSuite(derivation, derivation.__ncfa705f089e0c4c84ac7e073(Context.abw, new Context(StringDecoder.als(1035182832)), false), toVRef);
			SuiteRegistry.SuiteInstances[SuiteId.aks] = (System.Object) toVHopts;
		}
		// The same decoded string fills both tables for each id; for example, the string for
		// 1035182852 maps to akq here, and akq maps back to that string below.
		SuiteRegistry.SuiteIdsByName[StringDecoder.als(1035182852)] = (System.Object) SuiteId.akq;
		SuiteRegistry.SuiteIdsByName[StringDecoder.als(1035182951)] = (System.Object) SuiteId.akr;
		SuiteRegistry.SuiteIdsByName[StringDecoder.als(1035182918)] = (System.Object) SuiteId.aks;
		SuiteRegistry.SuiteIdsByName[StringDecoder.als(1035183033)] = (System.Object) SuiteId.akt;
		SuiteRegistry.SuiteIdsByName[StringDecoder.als(1035183005)] = (System.Object) SuiteId.aku;
		SuiteRegistry.SuiteNames[SuiteId.akq] = StringDecoder.als(1035182852);
		SuiteRegistry.SuiteNames[SuiteId.akr] = StringDecoder.als(1035182951);
		SuiteRegistry.SuiteNames[SuiteId.aks] = StringDecoder.als(1035182918);
		SuiteRegistry.SuiteNames[SuiteId.akt] = StringDecoder.als(1035183033);
		SuiteRegistry.SuiteNames[SuiteId.aku] = StringDecoder.als(1035183005);
	}
	public SuiteRegistry(){
	}
	/// <summary>
	/// Hashtable indexing yields null for an absent key, so an unregistered key makes this return
	/// null rather than throw, because casting null succeeds.
	/// </summary>
	public static CipherSuite GetSuite(SuiteKey key){
		return (CipherSuite)SuiteRegistry.SuiteInstances[key];
	}
	// End of class.
}

/// <summary>
/// Holds one value that must be null or a value type; passing a reference-type instance to the
/// constructor or setter throws ArgumentException.
/// </summary>
internal sealed class ObjectHolder : StateBase {

	private System.Object value;

	public ObjectHolder(System.Object unwrap)	{
		if (unwrap != null && !(unwrap is System.ValueType))	{
			throw new System.ArgumentException();
		}
		this.value = unwrap;
	}

	public System.Object GetStoredValue(){
		return value;
	}
	public void SetStoredValue(System.Object unwrap){
		if (unwrap != null && !(unwrap is System.ValueType)) {
			throw new System.ArgumentException();
		}
		this.value = unwrap;
	}

	public override System.Object GetValue(){
		return GetStoredValue();
	}
	public override void SetValue(System.Object unwrap){
		SetStoredValue(unwrap);
	}
	public override ValueKind GetValueKind() {
		return ValueKind.Object;
	}
	/// <summary>
	/// The jy tag is copied first and the value second, by the source holder's kind. If a Source's
	/// bas() returns a non-null reference type, SetStoredValue throws after the tag has already
	/// been copied.
	/// </summary>
	public override StateBase CopyFrom(StateBase cal){
		jy(cal.jy());
		switch(cal.GetValueKind()) {
					
			case ValueKind.Source :
			{
				SetStoredValue(((SourceHolder)cal).bas());
			}
						
				break;
					
			case ValueKind.Object :
			{
				// If the current value's type is neither primitive nor enum and can accept the
				// other value, fields are copied into the existing box. Otherwise the other value
				// replaces it, as happens when the other value is null, an int or an enum, or has
				// an unrelated type.
				if (GetStoredValue() != null) {
					System.Object otherValue = ((ObjectHolder)cal).GetStoredValue();
					System.Type otherType = GetStoredValue().GetType();
					if (otherValue != null && !otherType.IsPrimitive && !otherType.IsEnum && otherType.IsAssignableFrom(otherValue.GetType()))
					{
						foreach (System.Reflection.FieldInfo f in otherType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.GetField | System.Reflection.BindingFlags.SetField))
						{
							// FieldInfo.SetValue on the boxed object changes the box held in
							// value, so the stored struct is updated in place.
							f.SetValue(GetStoredValue(), f.GetValue(otherValue));
						}
					}
					else
					{
						SetStoredValue(otherValue);
					}
				} else {
					SetStoredValue(((ObjectHolder)cal).GetStoredValue());
				}
			}
						
				break;
					
			default:
			{
				// Every other kind goes through the generic GetValue, which is still subject to
				// the value-type check.
				SetStoredValue(cal.GetValue());
				break;
			}
				
		}
		return this;
	}
	/// <summary>
	/// The clone keeps its own copy of the boxed value and the same jy tag as this holder.
	/// </summary>
	public override StateBase __necbe91ed9d8d91c4b0141bf2() {
		ObjectHolder copy = new ObjectHolder(System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value));
		// The constructor sets only the value, so the jy tag is copied separately.
		copy.jy(jy());
		return copy;
	}
}

internal sealed class EntryList : EntryCollection {
	
	public EntryList():base(0) {
	}
	
	/// <summary>
	/// The base receives the item count, and then each record is added in order through ars.
	/// </summary>
	public EntryList(params Record[] values):base(values.Length) {
		for (int i = 0; i < values.Length; ++i) {
			this.ars(values[i]);
		}
	}
	
	public EntryList(RecordSet array):base(array.arn()) {
		foreach (Record iter in array)
		{
			this.ars(iter);
		}
	}
	
	public static readonly EntryList Empty = new EntryList();
	
	/// <summary>
	/// Encodes every element into a separate in-memory PacketWriter, then hands the collected bytes
	/// and 0x30 to output.pu in a single call; an empty list passes an empty array.
	/// </summary>
	internal override void WriteTo(PacketWriter output) {
		System.IO.MemoryStream tempStream = new System.IO.MemoryStream();
		PacketWriter tempOut = new PacketWriter(tempStream);
		foreach (Record elem in this) {
			tempOut.__n9c71a8a191fcd378795e6438(elem);
		}
		tempOut.Close();
		// MemoryStream.ToArray still returns the written bytes after Close.
		byte[] body = tempStream.ToArray();
		output.pu(0x30, body);
	}
}

/// <summary>
/// Equality and hashing use only the version, so two keys with different Scope objects but the same
/// version are equal.
/// </summary>
internal sealed class VersionedKey {
	
	private readonly Scope instance;
	
	private int version;
	
	public VersionedKey(int dispatch, Scope state) {
		this.version = dispatch;
		this.instance = state;
	}
	
	public Scope GetContext() {
		return instance;
	}
	
	public int GetVersion() {
		return version;
	}
	
	/// <summary>
	/// Changing the version changes the hash code, so a key already stored in a hash table is no
	/// longer found after this call.
	/// </summary>
	public void  SetVersion(int version) {
		this.version = version;
	}
	
	/// <summary>
	/// Passing null or any non-VersionedKey returns false, because the is test fails.
	/// </summary>
	public override bool Equals(System.Object other) {
		return other is VersionedKey && IsSameVersion((VersionedKey) other);
	}
	
	public bool IsSameVersion(VersionedKey other) {
		return other.version == version;
	}
	
	/// <summary>
	/// IsSameVersion is called on lhs and reads rhs.version directly, so a null on either side
	/// throws NullReferenceException instead of comparing.
	/// </summary>
	public static bool  operator  == (VersionedKey lhs, VersionedKey rhs) {
		return lhs.IsSameVersion(rhs);
	}
	
	public static bool  operator  != (VersionedKey lhs, VersionedKey rhs) {
		return !(lhs == rhs);
	}
	
	public override int GetHashCode() {
		return version.GetHashCode();
	}
	
	public override System.String ToString() {
		return version.ToString();
	}
}

internal sealed class CountedEntry : Record {
	
	private readonly Provider provider;
	
	public CountedEntry(Provider delegateRef) {
		provider = delegateRef;
	}
	
	/// <summary>
	/// Takes the byte length from PointEncoding for this provider and pads the provider's value to
	/// that length. The result is wrapped in a new CountedResult on every call.
	/// </summary>
	public override ProviderInfo BuildRecord() {
		int length = PointEncoding.ByteLength(provider);
		return new CountedResult(PointEncoding.PadToLength(provider.__na076af2c03a563adcce2edb1(), length));
	}
}
