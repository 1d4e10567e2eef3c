/*
 * Computes a SHA-256 digest. ProcessWord packs four bytes big-endian into the 16-word block buffer
 * x and compresses when the buffer is full. ProcessLength puts the 64-bit bit count into the last
 * two words. ReadBytes finishes the message, writes out the eight chaining words and resets. The
 * chaining state h1..h8 and the position xOff are shared by all these methods, so a digest must be
 * read before the instance starts a new message.
 */
using System;

internal sealed class Sha256Algorithm : BlockDigest
{
    private int h1;
    private int h2;
    private int h3;
    private int h4;
    private int h5;
    private int h6;
    private int h7;
    private int h8;
    private int xOff;
    private readonly int[] x = new int[64];

    public Sha256Algorithm()
    {
        Reset();
    }

    /// <summary>
    /// Holds one constant per compression step, 64 in all, indexed by the same counter k that walks
    /// the schedule.
    /// </summary>
    internal static readonly int[] RoundConstants = new int[]
    {
        1116352408, 1899447441, -1245643825, -373957723, 961987163, 1508970993, -1841331548, -1424204075,
        -670586216, 310598401, 607225278, 1426881987, 1925078388, -2132889090, -1680079193, -1046744716,
        -459576895, -272742522, 264347078, 604807628, 770255983, 1249150122, 1555081692, 1996064986,
        -1740746414, -1473132947, -1341970488, -1084653625, -958395405, -710438585, 113926993, 338241895,
        666307205, 773529912, 1294757372, 1396182291, 1695183700, 1986661051, -2117940946, -1838011259,
        -1564481375, -1474664885, -1035236496, -949202525, -778901479, -694614492, -200395387, 275423344,
        430227734, 506948616, 659060556, 883997877, 958139571, 1322822218, 1537002063, 1747873779,
        1955562222, 2024104815, -2067236844, -1933114872, -1866530822, -1538233109, -1090935817, -965641998
    };

    private static int Ch(int x, int y, int z)
    {
        return (x & y) ^ (~x & z);
    }

    private static int Maj(int x, int y, int z)
    {
        return (x & y) ^ (x & z) ^ (y & z);
    }

    /// <summary>
    /// Casting to uint makes &gt;&gt; a logical shift, so each shift pair forms a true 32-bit
    /// rotation without smearing in the sign bit.
    /// </summary>
    private static int Sum0(int x)
    {
        return (int)(((uint)x >> 2 | (uint)x << 30) ^ ((uint)x >> 13 | (uint)x << 19) ^ ((uint)x >> 22 | (uint)x << 10));
    }

    private static int Sum1(int x)
    {
        return (int)(((uint)x >> 6 | (uint)x << 26) ^ ((uint)x >> 11 | (uint)x << 21) ^ ((uint)x >> 25 | (uint)x << 7));
    }

    /// <summary>
    /// Unlike Sum0 and Sum1, the last term is a plain shift, not a rotation.
    /// </summary>
    private static int Theta0(int x)
    {
        return (int)(((uint)x >> 7 | (uint)x << 25) ^ ((uint)x >> 18 | (uint)x << 14) ^ ((uint)x >> 3));
    }

    private static int Theta1(int x)
    {
        return (int)(((uint)x >> 17 | (uint)x << 15) ^ ((uint)x >> 19 | (uint)x << 13) ^ ((uint)x >> 10));
    }

    private void UnpackWord(int word, byte[] output, int offset)
    {
        // Writes the most significant byte first, so 0x01020304 is stored as 01 02 03 04.
        output[offset] = (byte)(word >> 24);
        output[offset + 1] = (byte)(word >> 16);
        output[offset + 2] = (byte)(word >> 8);
        output[offset + 3] = (byte)word;
    }

    /// <summary>
    /// Needs 32 bytes of room from offset. The Reset afterwards wipes the state, so the same digest
    /// cannot be read twice.
    /// </summary>
    public override int ReadBytes(byte[] output, int offset)
    {
        Finish();
        UnpackWord(h1, output, offset);
        UnpackWord(h2, output, offset + 4);
        UnpackWord(h3, output, offset + 8);
        UnpackWord(h4, output, offset + 12);
        UnpackWord(h5, output, offset + 16);
        UnpackWord(h6, output, offset + 20);
        UnpackWord(h7, output, offset + 24);
        UnpackWord(h8, output, offset + 28);
        Reset();
        return 32;
    }

    /// <summary>
    /// Returns 32, the number of bytes ReadBytes writes, without reading any state.
    /// </summary>
    public override int ReadByte()
    {
        return 32;
    }

    internal override void ProcessFinal()
    {
        // Expands the 16 block words to 64, with each new word mixing four earlier ones; int
        // addition wraps modulo 2^32.
        for (int t = 16; t <= 63; t++)
        {
            x[t] = Theta1(x[t - 2]) + x[t - 7] + Theta0(x[t - 15]) + x[t - 16];
        }

        int a = h1;
        int b = h2;
        int c = h3;
        int d = h4;
        int e = h5;
        int f = h6;
        int g = h7;
        int h = h8;
        int k = 0;

        // Eight passes of eight unrolled steps make 64 steps. The roles of a..h rotate through the
        // statements instead of being shifted, and k ends at 64.
        for (int round = 0; round < 8; round++)
        {
            h += Sum1(e) + Ch(e, f, g) + RoundConstants[k] + x[k++];
            d += h;
            h += Sum0(a) + Maj(a, b, c);

            g += Sum1(d) + Ch(d, e, f) + RoundConstants[k] + x[k++];
            c += g;
            g += Sum0(h) + Maj(h, a, b);

            f += Sum1(c) + Ch(c, d, e) + RoundConstants[k] + x[k++];
            b += f;
            f += Sum0(g) + Maj(g, h, a);

            e += Sum1(b) + Ch(b, c, d) + RoundConstants[k] + x[k++];
            a += e;
            e += Sum0(f) + Maj(f, g, h);

            d += Sum1(a) + Ch(a, b, c) + RoundConstants[k] + x[k++];
            h += d;
            d += Sum0(e) + Maj(e, f, g);

            c += Sum1(h) + Ch(h, a, b) + RoundConstants[k] + x[k++];
            g += c;
            c += Sum0(d) + Maj(d, e, f);

            b += Sum1(g) + Ch(g, h, a) + RoundConstants[k] + x[k++];
            f += b;
            b += Sum0(c) + Maj(c, d, e);

            a += Sum1(f) + Ch(f, g, h) + RoundConstants[k] + x[k++];
            e += a;
            a += Sum0(b) + Maj(b, c, d);
        }

        h1 += a;
        h2 += b;
        h3 += c;
        h4 += d;
        h5 += e;
        h6 += f;
        h7 += g;
        h8 += h;

        // Only words 0 to 15 need clearing, because the next compression rewrites words 16 to 63
        // in full.
        xOff = 0;
        Array.Clear(x, 0, 16);
    }

    internal override void ProcessLength(long bitLength)
    {
        // The length needs slots 14 and 15. With xOff at 15 there is no room, so the block is
        // compressed and the length goes into a fresh, zeroed block.
        if (xOff > 14)
        {
            ProcessFinal();
        }
        // Stores the high and low 32 bits of the bit count; for example, 2^32 + 8 bits gives x[14]
        // = 1 and x[15] = 8.
        x[14] = (int)(bitLength >> 32);
        x[15] = (int)(bitLength & 4294967295L);
    }

    internal override void ProcessWord(byte[] input, int offset)
    {
        x[xOff++] = (input[offset] & 255) << 24 | (input[offset + 1] & 255) << 16 | (input[offset + 2] & 255) << 8 | input[offset + 3] & 255;
        if (xOff == 16)
        {
            ProcessFinal();
        }
    }

    public override void Reset()
    {
        base.Reset();
        h1 = 1779033703;
        h2 = -1150833019;
        h3 = 1013904242;
        h4 = -1521486534;
        h5 = 1359893119;
        h6 = -1694144372;
        h7 = 528734635;
        h8 = 1541459225;
        xOff = 0;
        // Clears all 64 schedule words, whereas ProcessFinal clears only the first 16.
        for (int i = 0; i != x.Length; i++)
        {
            x[i] = 0;
        }
    }
}
