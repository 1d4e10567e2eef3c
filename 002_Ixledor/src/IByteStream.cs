/// <summary>
/// Contract for reading and writing bytes either in blocks or one at a time.
/// </summary>
internal interface IByteStream
{
	void Write(byte[] p0, int p1, int p2);

	int Read(byte[] p0, int p1);

	int ReadByte();

	void WriteByte(byte p0);
}
