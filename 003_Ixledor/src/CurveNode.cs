using System;

internal sealed class CurveNode : Record
{
	private readonly Algorithm algorithm;

	private readonly SuiteKey suiteKey;

	private readonly byte[] seed;

	/// <summary>
	/// Accepts only KeyDerivation or KeyParameters; any other algorithm throws ArgumentException.
	/// </summary>
	public CurveNode(Algorithm algorithm, byte[] seed)
	{
		if (algorithm == null)
		{
			throw new ArgumentNullException(StringDecoder.Decode(1035194058));
		}
		this.algorithm = algorithm;
		this.seed = ByteUtil.Clone(seed);
		if (algorithm is KeyDerivation)
		{
			suiteKey = StringKeys.KeyYm;
			return;
		}
		if (!(algorithm is KeyParameters))
		{
			throw new ArgumentException(StringDecoder.Decode(1035194055));
		}
		suiteKey = StringKeys.KeyYn;
	}

	public override ProviderInfo BuildEncoding()
	{
		RecordSet records = new RecordSet(new Record[0]);
		// Both accepted kinds set one of these keys, so a and b are always written in that order.
		// The seed follows only when it is non-null.
		if (suiteKey.Equals((object)StringKeys.KeyYm) || suiteKey.Equals((object)StringKeys.KeyYn))
		{
			records.AddAll(new Record[] { new CountedEntry(algorithm.GetA()).BuildRecord() });
			records.AddAll(new Record[] { new CountedEntry(algorithm.GetB()).BuildRecord() });
		}
		if (seed != null)
		{
			records.AddAll(new Record[] { new OctetStringNode(seed) });
		}
		return new EntryList(records);
	}
}
