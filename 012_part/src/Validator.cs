using System;

/// <summary>
/// Value-equality holder. Two instances are equal when all five fields match, with the nonce
/// compared by content.
/// </summary>
internal sealed class Validator
{
	internal Descriptor Identity;
	internal Interval Endpoint;
	internal BigNumber Options;
	internal BigNumber Credentials;
	internal byte[] nonce;
	
	public Validator(Descriptor identity, Interval endpoint, BigNumber credentials) : this(identity, endpoint, credentials, BigNumber.rj) { }
	
	public Validator(Descriptor identity, Interval endpoint, BigNumber credentials, BigNumber options) : this(identity, endpoint, credentials, options, null) { }
	
	/// <summary>
	/// The four object arguments must be non-null, and Equals and GetHashCode depend on that. Only
	/// the nonce may be null.
	/// </summary>
	public Validator(Descriptor identity, Interval endpoint, BigNumber credentials, BigNumber options, byte[] nonceBytes) {
		if (identity == null) throw new ArgumentNullException(StringTable.DecodeString(2140621811));
		if (endpoint == null) throw new ArgumentNullException(StringTable.DecodeString(2140621796));
		if (credentials == null) throw new ArgumentNullException(StringTable.DecodeString(2140621801));
		if (options == null) throw new ArgumentNullException(StringTable.DecodeString(2140621714));
		this.Identity = identity; this.Endpoint = endpoint; this.Credentials = credentials; this.Options = options;
		this.nonce = ByteArrayUtil.CloneBytes(nonceBytes);
	}
	public Interval GetEndpoint() {
		return Endpoint;
	}
	
	public BigNumber GetCredentials() {
		return Credentials;
	}
	protected bool IsEqualTo(Validator other) {
		return Identity.Equals(other.Identity)
		    && Endpoint.Equals(other.Endpoint)
		    && Credentials.Equals(other.Credentials)
		    && Options.Equals(other.Options)
		    && ByteArrayUtil.AreEqual(nonce, other.nonce);
	}
	public override bool Equals(Object obj) {
		if(obj == this) return true;
		Validator other = obj as Validator;
		if (other == null) return false;
		return IsEqualTo(other);
	}
	/// <summary>
	/// Combines the same fields Equals compares, so equal validators hash equally.
	/// </summary>
	public override int GetHashCode() {
		return 0
			^ Identity.GetHashCode()
			^ Endpoint.GetHashCode()
			^ Credentials.GetHashCode()
			^ Options.GetHashCode()
			^ ByteArrayUtil.ComputeChecksum(nonce)
			;
	}
}
