/*
 * Contract for saving a string or a byte slice into a Stream; each Save returns an int.
 */
using System.IO;

internal interface IStreamSaver
{
	int Save(string p0, Stream p1);

	int Save(byte[] p0, int p1, int p2, Stream p3);
}
