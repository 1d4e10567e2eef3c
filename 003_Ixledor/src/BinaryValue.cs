internal sealed class BinaryValue : ProviderInfo
{
	private readonly byte[] bytes;

	public BinaryValue(Context value)
	{
		if (value == null)
		{
			throw new global::System.ArgumentNullException(StringDecoder.Decode(1035183089));
		}
		// Keeps the signed byte form, which AsBigInteger turns back into the same value.
		bytes = value.ToByteArray();
	}

	public BinaryValue(int value)
	{
		bytes = Context.ValueOf(value).ToByteArray();
	}

	public Context AsBigInteger()
	{
		return new Context(bytes);
	}

	protected override bool IsEqualTo(ProviderInfo other)
	{
		BinaryValue binaryValue = (object)other as BinaryValue;
		if (binaryValue == null)
		{
			return false;
		}
		return ByteUtil.AreEqual(bytes, binaryValue.bytes);
	}

	protected override int ComputeHash()
	{
		int num = 0;
		for (int i = 0; i != bytes.Length; i++)
		{
			// Shifts by i % 4, so shifts stay between 0 and 3 and byte position matters: bytes {1,
			// 1} hash to 1 ^ 2 = 3.
			num ^= (bytes[i] & 0xFF) << i % 4;
		}
		return num;
	}

	internal override void WriteTo(PacketWriter writer)
	{
		writer.WriteEncoded(2, bytes);
	}

	public override string ToString()
	{
		return AsBigInteger().ToString();
	}
}
