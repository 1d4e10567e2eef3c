/// <summary>
/// Bundles an Algorithm, a Message and two Context values with an optional byte array, all required
/// except the array. The shorter constructors chain to the full one, defaulting kind to Context.abx
/// and the array to null. Equality and hashing cover the same five members.
/// </summary>
internal sealed class CipherSuite
{
	internal Algorithm Name;

	internal Message Context;

	internal Context Kind;

	internal Context Role;

	internal byte[] Extra;

	public CipherSuite(Algorithm algorithm, Message message, Context role)
		: this(algorithm, message, role, global::Context.abx)
	{
	}

	public CipherSuite(Algorithm algorithm, Message message, Context role, Context kind)
		: this(algorithm, message, role, kind, null)
	{
	}

	public CipherSuite(Algorithm algorithm, Message message, Context role, Context kind, byte[] extra)
	{
		// Each required argument is checked before any field is set, so a failed call leaves no
		// partly built object; extra alone may be null and goes through ByteUtil.pv.
		if (algorithm == null)
		{
			throw new System.ArgumentNullException(StringDecoder.als(1035190971));
		}
		if (message == null)
		{
			throw new System.ArgumentNullException(StringDecoder.als(1035190964));
		}
		if (role == null)
		{
			throw new System.ArgumentNullException(StringDecoder.als(1035190913));
		}
		if (kind == null)
		{
			throw new System.ArgumentNullException(StringDecoder.als(1035190938));
		}
		Name = algorithm;
		Context = message;
		Role = role;
		Kind = kind;
		Extra = ByteUtil.pv(extra);
	}

	public Message GetContext()
	{
		return Context;
	}

	public Context GetRole()
	{
		return Role;
	}

	protected bool MembersEqual(CipherSuite other)
	{
		// Arrays are compared by content through the two-argument ByteUtil.pv, not by reference.
		return Name.Equals((object)other.Name) && Context.Equals((object)other.Context) && Role.Equals((object)other.Role) && Kind.Equals((object)other.Kind) && ByteUtil.pv(Extra, other.Extra);
	}

	public override bool Equals(object obj)
	{
		if (obj == (object)this)
		{
			return true;
		}
		// The class is sealed, so the type test only admits CipherSuite instances.
		return obj is CipherSuite ? MembersEqual((CipherSuite)obj) : false;
	}

	public override int GetHashCode()
	{
		// XORs the hashes of exactly the members MembersEqual compares.
		return Name.GetHashCode() ^ Context.GetHashCode() ^ Role.GetHashCode() ^ Kind.GetHashCode() ^ ByteUtil.bqi(Extra);
	}
}
