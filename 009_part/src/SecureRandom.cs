/*
 * A Random subclass whose overridden members draw bytes from an OutputStream Source instead of
 * Random's own state, and which writes its seeds into that same Source. A shared instance over OS
 * entropy is created lazily and seeds each new default instance, which hashes through SHA-1.
 */
using System;

internal class SecureRandom : Random
{
    private static readonly double TwoPow64 = Math.Pow(2d, 64d);

    private static SecureRandom shared;

    protected OutputStream Source;

    public SecureRandom()
        : base(0)
    {
        Source = new HashWriter(new Sha1Digest());
        FillBytes(GetSharedBytes(8));
    }

    public SecureRandom(OutputStream source)
        : base(0)
    {
        Source = source;
    }

    private static SecureRandom GetShared()
    {
        if (shared == null)
        {
            // On first use the shared generator is mixed with the clock ticks and a time-based
            // seed. Then 1 to 32 bytes are drawn and dropped, since Next(32) gives 0 to 31.
            shared = new SecureRandom(new BlockBufferedStream(new HashWriter(new OsEntropySource()), 32));
            shared.SeedWith(DateTime.Now.Ticks);
            shared.FillBytes(new TimeSeed().bmr(24, true));
            shared.NextBytesOf(1 + shared.Next(32));
        }
        return shared;
    }

    public virtual byte[] NextBytesOf(int length)
    {
        // Mixes the current ticks into Source before every read.
        SeedWith(DateTime.Now.Ticks);
        byte[] result = new byte[length];
        NextBytes(result);
        return result;
    }

    public static byte[] GetSharedBytes(int length)
    {
        return GetShared().NextBytesOf(length);
    }

    public override int Next()
    {
        int value;
        do
        {
            // Clearing the sign bit gives 0 to int.MaxValue. int.MaxValue is drawn again so the
            // upper bound stays exclusive, as in Random.Next.
            value = NextInt32() & int.MaxValue;
        }
        while (value == int.MaxValue);
        return value;
    }

    public override int Next(int maxValue)
    {
        if (maxValue < 2)
        {
            if (maxValue < 0)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-903198081));
            }
            return 0;
        }
        // For a power-of-two bound, 31 random bits are scaled and the top ones kept: for 8 and
        // bits 0x7FFFFFFF, (8 * 0x7FFFFFFF) >> 31 = 7.
        if ((maxValue & -maxValue) == maxValue)
        {
            int bits = NextInt32() & int.MaxValue;
            return (int)(((long)maxValue * bits) >> 31);
        }
        int raw, result;
        // Rejects draws from the last partial block, where raw - result + (maxValue - 1) overflows
        // past int.MaxValue, so every remainder is equally likely.
        do
        {
            raw = NextInt32() & int.MaxValue;
            result = raw % maxValue;
        }
        while (raw - result + (maxValue - 1) < 0);
        return result;
    }

    public override int Next(int minValue, int maxValue)
    {
        if (maxValue <= minValue)
        {
            if (maxValue != minValue)
            {
                throw new ArgumentException(ResourceStrings.GetString(-903198100));
            }
            return minValue;
        }
        int range = maxValue - minValue;
        // A negative range means maxValue - minValue overflowed, as from int.MinValue to
        // int.MaxValue. Full 32-bit draws are then repeated until one lands in [minValue,
        // maxValue).
        if (range > 0)
        {
            return minValue + Next(range);
        }
        int candidate;
        do
        {
            candidate = NextInt32();
        }
        while (candidate < minValue || candidate >= maxValue);
        return candidate;
    }

    public override void NextBytes(byte[] buffer)
    {
        Source.WriteAll(buffer);
    }

    public override double NextDouble()
    {
        return Convert.ToDouble((ulong)NextInt64()) / TwoPow64;
    }

    public virtual int NextInt32()
    {
        byte[] bytes = new byte[4];
        NextBytes(bytes);
        int result = 0;
        for (int i = 0; i < 4; i++)
        {
            // Assembles the four bytes big-endian.
            result = (result << 8) + (bytes[i] & 255);
        }
        return result;
    }

    public virtual long NextInt64()
    {
        // The low word is cast through uint so its sign bit does not spread into the high 32 bits.
        return ((long)(uint)NextInt32() << 32) | (uint)NextInt32();
    }

    public virtual void FillBytes(byte[] seed)
    {
        Source.Write(seed);
    }

    public virtual void SeedWith(long seed)
    {
        Source.Write(seed);
    }
}
