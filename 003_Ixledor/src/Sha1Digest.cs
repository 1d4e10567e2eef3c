/// <summary>
/// Computes a SHA-1 digest on top of BlockHash. ProcessBlock packs each 4 input bytes big-endian
/// into the next of 16 message words and runs Compress when all 16 are full. Compress expands them
/// to 80 words, runs 80 steps in four groups of 20, adds the results into the chaining words h1 to
/// h5 and clears the input words. Read(byte[], int) calls Pad, writes the five words as 20
/// big-endian bytes and resets, so each digest needs a fresh run of input.
/// </summary>
internal sealed class Sha1Digest : BlockHash {
    private int h1;

    private int h2;

    private int h3;

    private int h4;

    private int h5;

    /// <summary>
    /// Index of the next message word to fill; reaching 16 triggers Compress, which sets it back to
    /// 0.
    /// </summary>
    private int wordOffset;

    /// <summary>
    /// Only words 0 to 15 hold input; words 16 to 79 are rebuilt from them by each Compress.
    /// </summary>
    private readonly int[] words = new int[80];

    public Sha1Digest() {
        Reset();
    }

    public override int Read(byte[] output, int offset) {
        Pad();
        WriteInt(h1, output, offset);
        WriteInt(h2, output, offset + 4);
        WriteInt(h3, output, offset + 8);
        WriteInt(h4, output, offset + 12);
        WriteInt(h5, output, offset + 16);
        Reset();
        return 20;
    }

    /// <summary>
    /// Bitwise select: takes y where x is 1 and z where x is 0; used in steps 0 to 19.
    /// </summary>
    private static int Choose(int x, int y, int z) {
        return x & y | ~x & z;
    }

    /// <summary>
    /// Per bit, the value held by at least two of the three inputs; used in steps 40 to 59.
    /// </summary>
    private static int Majority(int x, int y, int z) {
        return x & y | x & z | y & z;
    }

    /// <summary>
    /// Digest size in bytes.
    /// </summary>
    public override int Read() {
        return 20;
    }

    /// <summary>
    /// Used in steps 20 to 39 and 60 to 79.
    /// </summary>
    private static int Parity(int x, int y, int z) {
        return x ^ y ^ z;
    }

    internal override void Compress() {
        // Each expanded word is the XOR of four earlier words rotated left by 1; the uint cast
        // makes the right shift logical, so the sign bit is not smeared into the rotated bits.
        for (int i = 16; i < 80; i++) {
            int mixed = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
            words[i] = mixed << 1 | (int)((uint)mixed >> 31);
        }

        int stateA = h1;
        int stateB = h2;
        int stateC = h3;
        int stateD = h4;
        int stateE = h5;
        int wordIndex = 0;
        // Each loop pass is five steps. Instead of moving values between the five variables after
        // a step, the next line uses them in rotated roles, so five steps bring the roles back and
        // four passes make 20 steps.
        for (int round = 0; round < 4; round++) {
            // One step: add A rotated left by 5, the round function of B, C and D, the next
            // message word and the round constant into E, then rotate B left by 30.
            stateE += (stateA << 5 | (int)((uint)stateA >> 27)) + Choose(stateB, stateC, stateD) + words[wordIndex++] + 1518500249;
            stateB = (stateB << 30 | (int)((uint)stateB >> 2));
            stateD += (stateE << 5 | (int)((uint)stateE >> 27)) + Choose(stateA, stateB, stateC) + words[wordIndex++] + 1518500249;
            stateA = (stateA << 30 | (int)((uint)stateA >> 2));
            stateC += (stateD << 5 | (int)((uint)stateD >> 27)) + Choose(stateE, stateA, stateB) + words[wordIndex++] + 1518500249;
            stateE = (stateE << 30 | (int)((uint)stateE >> 2));
            stateB += (stateC << 5 | (int)((uint)stateC >> 27)) + Choose(stateD, stateE, stateA) + words[wordIndex++] + 1518500249;
            stateD = (stateD << 30 | (int)((uint)stateD >> 2));
            stateA += (stateB << 5 | (int)((uint)stateB >> 27)) + Choose(stateC, stateD, stateE) + words[wordIndex++] + 1518500249;
            stateC = (stateC << 30 | (int)((uint)stateC >> 2));
        }

        for (int round = 0; round < 4; round++) {
            stateE += (stateA << 5 | (int)((uint)stateA >> 27)) + Parity(stateB, stateC, stateD) + words[wordIndex++] + 1859775393;
            stateB = (stateB << 30 | (int)((uint)stateB >> 2));
            stateD += (stateE << 5 | (int)((uint)stateE >> 27)) + Parity(stateA, stateB, stateC) + words[wordIndex++] + 1859775393;
            stateA = (stateA << 30 | (int)((uint)stateA >> 2));
            stateC += (stateD << 5 | (int)((uint)stateD >> 27)) + Parity(stateE, stateA, stateB) + words[wordIndex++] + 1859775393;
            stateE = (stateE << 30 | (int)((uint)stateE >> 2));
            stateB += (stateC << 5 | (int)((uint)stateC >> 27)) + Parity(stateD, stateE, stateA) + words[wordIndex++] + 1859775393;
            stateD = (stateD << 30 | (int)((uint)stateD >> 2));
            stateA += (stateB << 5 | (int)((uint)stateB >> 27)) + Parity(stateC, stateD, stateE) + words[wordIndex++] + 1859775393;
            stateC = (stateC << 30 | (int)((uint)stateC >> 2));
        }

        for (int round = 0; round < 4; round++) {
            stateE += (stateA << 5 | (int)((uint)stateA >> 27)) + Majority(stateB, stateC, stateD) + words[wordIndex++] - 1894007588;
            stateB = (stateB << 30 | (int)((uint)stateB >> 2));
            stateD += (stateE << 5 | (int)((uint)stateE >> 27)) + Majority(stateA, stateB, stateC) + words[wordIndex++] - 1894007588;
            stateA = (stateA << 30 | (int)((uint)stateA >> 2));
            stateC += (stateD << 5 | (int)((uint)stateD >> 27)) + Majority(stateE, stateA, stateB) + words[wordIndex++] - 1894007588;
            stateE = (stateE << 30 | (int)((uint)stateE >> 2));
            stateB += (stateC << 5 | (int)((uint)stateC >> 27)) + Majority(stateD, stateE, stateA) + words[wordIndex++] - 1894007588;
            stateD = (stateD << 30 | (int)((uint)stateD >> 2));
            stateA += (stateB << 5 | (int)((uint)stateB >> 27)) + Majority(stateC, stateD, stateE) + words[wordIndex++] - 1894007588;
            stateC = (stateC << 30 | (int)((uint)stateC >> 2));
        }

        for (int round = 0; round <= 3; round++) {
            stateE += (stateA << 5 | (int)((uint)stateA >> 27)) + Parity(stateB, stateC, stateD) + words[wordIndex++] - 899497514;
            stateB = (stateB << 30 | (int)((uint)stateB >> 2));
            stateD += (stateE << 5 | (int)((uint)stateE >> 27)) + Parity(stateA, stateB, stateC) + words[wordIndex++] - 899497514;
            stateA = (stateA << 30 | (int)((uint)stateA >> 2));
            stateC += (stateD << 5 | (int)((uint)stateD >> 27)) + Parity(stateE, stateA, stateB) + words[wordIndex++] - 899497514;
            stateE = (stateE << 30 | (int)((uint)stateE >> 2));
            stateB += (stateC << 5 | (int)((uint)stateC >> 27)) + Parity(stateD, stateE, stateA) + words[wordIndex++] - 899497514;
            stateD = (stateD << 30 | (int)((uint)stateD >> 2));
            stateA += (stateB << 5 | (int)((uint)stateB >> 27)) + Parity(stateC, stateD, stateE) + words[wordIndex++] - 899497514;
            stateC = (stateC << 30 | (int)((uint)stateC >> 2));
        }

        // Adds the working values back into the chaining words, then clears the 16 input words and
        // the offset for the next block.
        h1 += stateA;
        h2 += stateB;
        h3 += stateC;
        h4 += stateD;
        h5 += stateE;
        wordOffset = 0;
        for (int i = 0; i < 16; i++) {
            words[i] = 0;
        }
    }

    /// <summary>
    /// If words 14 or 15 already hold message data, Compress runs first so the 64-bit count goes
    /// into a fresh block.
    /// </summary>
    internal override void WriteLength(long bitLength) {
        if (wordOffset > 14)
            Compress();
        // High 32 bits in word 14, low 32 bits in word 15: a 1000-bit message stores 0 and 1000.
        words[14] = (int)(bitLength >> 32);
        words[15] = (int)(bitLength & 0xFFFFFFFF);
    }

    internal override void ProcessBlock(byte[] input, int offset) {
        // Big-endian packing: bytes 01 02 03 04 give the word 0x01020304.
        words[wordOffset++] = (input[offset] & 0xFF) << 24 | (input[offset + 1] & 0xFF) << 16 | (input[offset + 2] & 0xFF) << 8 | input[offset + 3] & 0xFF;
        if (wordOffset == 16)
            Compress();
    }

    /// <summary>
    /// Clears all 80 words, not only the 16 input words.
    /// </summary>
    public override void Reset() {
        base.Reset();
        h1 = 1732584193;
        h2 = -271733879;
        h3 = -1732584194;
        h4 = 271733878;
        h5 = -1009589776;
        wordOffset = 0;
        for (int i = 0; i != words.Length; i++)
            words[i] = 0;
    }

    /// <summary>
    /// Writes value most significant byte first into four bytes starting at offset.
    /// </summary>
    private static void WriteInt(int value, byte[] output, int offset) {
        output[offset++] = (byte)(value >> 24);
        output[offset++] = (byte)(value >> 16);
        output[offset++] = (byte)(value >> 8);
        output[offset++] = (byte)value;
    }
}
