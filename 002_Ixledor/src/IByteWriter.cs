/// <summary>
/// Writer contract for whole arrays, slices, blocks and long values.
/// </summary>
internal interface IByteWriter
{
	void Write(byte[] p0);

	void WriteLong(long p0);

	void WriteBlock(byte[] p0);

	void Write(byte[] p0, int p1, int p2);
}
