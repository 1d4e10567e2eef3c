/// <summary>
/// Computes SHA-1 over data fed as 32-bit big-endian words. Each word fills X until 16 are held,
/// then ProcessFinal expands them to 80 and runs four 20-step rounds, adding the result into A to E
/// and clearing the buffer. F counts the buffered words. The long overload first processes a block
/// if slot 14 is already taken, then stores the 64-bit length in X[14] and X[15]. ReadBytes calls
/// Finish, writes the five state words as 20 big-endian bytes at the offset, and resets so the
/// instance can hash again.
/// </summary>
internal sealed class Sha1Digest : BlockDigest
{
	private int A;

	private int B;

	private int C;

	private int D;

	private int E;

	private int F;

	private readonly int[] X = new int[80];

	public Sha1Digest()
	{
		Reset();
	}

	public override int ReadBytes(byte[] A_0, int A_1)
	{
		Finish();
		WriteInt(A, A_0, A_1);
		WriteInt(B, A_0, A_1 + 4);
		WriteInt(C, A_0, A_1 + 8);
		WriteInt(D, A_0, A_1 + 12);
		WriteInt(E, A_0, A_1 + 16);
		Reset();
		return 20;
	}

	private static int Choose(int u, int v, int w)
	{
		return (u & v) | (~u & w);
	}

	private static int Majority(int u, int v, int w)
	{
		return (u & v) | (u & w) | (v & w);
	}

	public override int ReadByte()
	{
		return 20;
	}

	private static int Parity(int u, int v, int w)
	{
		return u ^ v ^ w;
	}

	private static int RotateLeft(int value, int bits)
	{
		return (value << bits) | (int)((uint)value >> (32 - bits));
	}

	internal override void ProcessFinal()
	{
		for (int i = 16; i < 80; i++)
		{
			int t = X[i - 3] ^ X[i - 8] ^ X[i - 14] ^ X[i - 16];
			X[i] = RotateLeft(t, 1);
		}
		int a = A;
		int b = B;
		int c = C;
		int d = D;
		int e = E;
		int idx = 0;
		for (int j = 0; j < 4; j++)
		{
			e += RotateLeft(a, 5) + Choose(b, c, d) + X[idx++] + 1518500249;
			b = RotateLeft(b, 30);
			d += RotateLeft(e, 5) + Choose(a, b, c) + X[idx++] + 1518500249;
			a = RotateLeft(a, 30);
			c += RotateLeft(d, 5) + Choose(e, a, b) + X[idx++] + 1518500249;
			e = RotateLeft(e, 30);
			b += RotateLeft(c, 5) + Choose(d, e, a) + X[idx++] + 1518500249;
			d = RotateLeft(d, 30);
			a += RotateLeft(b, 5) + Choose(c, d, e) + X[idx++] + 1518500249;
			c = RotateLeft(c, 30);
		}
		for (int k = 0; k < 4; k++)
		{
			e += RotateLeft(a, 5) + Parity(b, c, d) + X[idx++] + 1859775393;
			b = RotateLeft(b, 30);
			d += RotateLeft(e, 5) + Parity(a, b, c) + X[idx++] + 1859775393;
			a = RotateLeft(a, 30);
			c += RotateLeft(d, 5) + Parity(e, a, b) + X[idx++] + 1859775393;
			e = RotateLeft(e, 30);
			b += RotateLeft(c, 5) + Parity(d, e, a) + X[idx++] + 1859775393;
			d = RotateLeft(d, 30);
			a += RotateLeft(b, 5) + Parity(c, d, e) + X[idx++] + 1859775393;
			c = RotateLeft(c, 30);
		}
		for (int l = 0; l < 4; l++)
		{
			e += RotateLeft(a, 5) + Majority(b, c, d) + X[idx++] + -1894007588;
			b = RotateLeft(b, 30);
			d += RotateLeft(e, 5) + Majority(a, b, c) + X[idx++] + -1894007588;
			a = RotateLeft(a, 30);
			c += RotateLeft(d, 5) + Majority(e, a, b) + X[idx++] + -1894007588;
			e = RotateLeft(e, 30);
			b += RotateLeft(c, 5) + Majority(d, e, a) + X[idx++] + -1894007588;
			d = RotateLeft(d, 30);
			a += RotateLeft(b, 5) + Majority(c, d, e) + X[idx++] + -1894007588;
			c = RotateLeft(c, 30);
		}
		for (int m = 0; m <= 3; m++)
		{
			e += RotateLeft(a, 5) + Parity(b, c, d) + X[idx++] + -899497514;
			b = RotateLeft(b, 30);
			d += RotateLeft(e, 5) + Parity(a, b, c) + X[idx++] + -899497514;
			a = RotateLeft(a, 30);
			c += RotateLeft(d, 5) + Parity(e, a, b) + X[idx++] + -899497514;
			e = RotateLeft(e, 30);
			b += RotateLeft(c, 5) + Parity(d, e, a) + X[idx++] + -899497514;
			d = RotateLeft(d, 30);
			a += RotateLeft(b, 5) + Parity(c, d, e) + X[idx++] + -899497514;
			c = RotateLeft(c, 30);
		}
		A += a;
		B += b;
		C += c;
		D += d;
		E += e;
		F = 0;
		for (int n = 0; n < 16; n++)
		{
			X[n] = 0;
		}
	}

	internal override void __neece345652a6e52e28d596da(byte[] A_0, int A_1)
	{
		X[F++] = ((A_0[A_1] & 0xFF) << 24) | ((A_0[A_1 + 1] & 0xFF) << 16) | ((A_0[A_1 + 2] & 0xFF) << 8) | (A_0[A_1 + 3] & 0xFF);
		if (F == 16)
		{
			ProcessFinal();
		}
	}
	
	internal override void __neece345652a6e52e28d596da(long A_0)
	{
		if (F > 14)
		{
			ProcessFinal();
		}
		X[14] = (int)(A_0 >> 32);
		X[15] = (int)(A_0 & 0xFFFFFFFFu);
	}

	public override void Reset()
	{
		base.Reset();
		A = 1732584193;
		B = -271733879;
		C = -1732584194;
		D = 271733878;
		E = -1009589776;
		F = 0;
		for (int i = 0; i != X.Length; i++)
		{
			X[i] = 0;
		}
	}

	private static void WriteInt(int value, byte[] output, int offset)
	{
		output[offset++] = (byte)((uint)value >> 24);
		output[offset++] = (byte)((uint)value >> 16);
		output[offset++] = (byte)((uint)value >> 8);
		output[offset++] = (byte)value;
	}
}
