using System;

internal sealed class ProtocolRecord : ListItem
{
	private readonly Owner source;

	private readonly ExpressionBuilder builder;

	private readonly KeyedDescriptor rootNode;

	private readonly BigNumber upperMask;

	private readonly BigNumber lowerMask;

	private readonly byte[] keyBytes;

	/// <summary>
	/// Arrays and numbers are stored as given, not copied.
	/// </summary>
	public ProtocolRecord(Owner source, KeyedDescriptor rootNode, BigNumber lowerMask, BigNumber upperMask, byte[] keyBytes)
	{
		this.source = source;
		this.rootNode = rootNode;
		this.lowerMask = lowerMask;
		this.upperMask = upperMask;
		this.keyBytes = keyBytes;
		if (source is BinaryCurve)
		{
			builder = new ExpressionBuilder(((BinaryCurve)source).GetModulus());
			return;
		}
		// If source is neither a BinaryCurve nor a DigestType, builder stays null.
		if (source is DigestType)
		{
			DigestType digestType = (DigestType)source;
			builder = new ExpressionBuilder(digestType.GetDegree(), digestType.GetK1(), digestType.GetK2(), digestType.GetK3());
		}
	}

	public Owner GetSource()
	{
		return source;
	}

	public KeyedDescriptor GetRootNode()
	{
		return rootNode;
	}

	public BigNumber GetUpperMask()
	{
		return upperMask;
	}

	public BigNumber GetLowerMask()
	{
		return lowerMask;
	}

	public byte[] GetKeyBytes()
	{
		return keyBytes;
	}

	public override ElementBase ToEncodable()
	{
		// Encoded in order: version 1, builder, source with key bytes, root node and lower mask.
		ItemSource items = new ItemSource(new EncodedInteger(1), builder, new SignatureContainer(source, keyBytes), new ElementFactory(rootNode), new EncodedInteger(lowerMask));
		// Upper mask is appended only when it differs from one.
		if (!upperMask.Equals(BigNumber.One))
		{
			items.AddRange(new ListItem[] { new EncodedInteger(upperMask) });
		}
		return new DataList(items);
	}
}
