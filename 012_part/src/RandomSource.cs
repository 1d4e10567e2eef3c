/*
 * A System.Random whose overrides draw bytes from an IBlockWriter source; Seed mixes bytes or a
 * long into that source. A lazily built shared instance is seeded from the clock and a
 * RandomBytesSource. It backs GetRandomBytes and supplies the 8-byte seed for each instance made
 * with the default constructor.
 */
using System;

internal class RandomSource : System.Random
{
    private static RandomSource instance = null;
    private static readonly double Scale64 = Math.Pow(2.0, 64.0);
    protected IBlockWriter source;

    public RandomSource() : base(0)
    {
        this.source = new ah(new Sha1Digest());
        this.Seed(GetRandomBytes(8));
    }

    public RandomSource(IBlockWriter writer) : base(0)
    {
        this.source = writer;
    }

    private static RandomSource GetInstance()
    {
        if (instance == null)
        {
            instance = new RandomSource(new cc(new ah(new Sha256Algorithm()), 0x20));
            instance.Seed(DateTime.Now.Ticks);
            instance.Seed(new RandomBytesSource().GenerateBytes(0x18, true));
            // Draws and discards 1 to 32 bytes, since Next(0x20) returns 0 to 31.
            instance.GenerateBytes(1 + instance.Next(0x20));
        }
        return instance;
    }

    public virtual byte[] GenerateBytes(int count)
    {
        // Mixes the current clock ticks into the source before every draw.
        this.Seed(DateTime.Now.Ticks);
        byte[] buffer = new byte[count];
        this.NextBytes(buffer);
        return buffer;
    }

    public static byte[] GetRandomBytes(int count)
    {
        return GetInstance().GenerateBytes(count);
    }

    public override int Next()
    {
        int num;
        // Rejects 0x7fffffff so that the result stays below int.MaxValue, as Random.Next requires.
        while ((num = this.NextRawInt() & 0x7fffffff) == 0x7fffffff)
        {
        }
        return num;
    }

    public override int Next(int maxValue)
    {
        if (maxValue < 2)
        {
            if (maxValue < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.yv(2140617902));
            }
            return 0;
        }
        // Powers of two use the top bits: for maxValue 8 and a draw of 0x40000000, 8 * 2^30 >> 31
        // gives 4.
        if (((maxValue & -maxValue) == maxValue) && (maxValue > 0))
        {
            return (int) ((((long) maxValue) * (this.NextRawInt() & 0x7fffffff)) >> 0x1f);
        }
        int num;
        int num2;
        do
        {
            num = this.NextRawInt() & 0x7fffffff;
            num2 = num % maxValue;
        }
        while ((num - num2) > ((int.MaxValue - maxValue) + 1));
        return num2;
    }

    public override int Next(int minValue, int maxValue)
    {
        if (maxValue <= minValue)
        {
            if (maxValue != minValue)
            {
                throw new ArgumentException(StringTable.yv(2140618587));
            }
            return minValue;
        }
        int num2 = maxValue - minValue;
        // A non-positive difference means maxValue - minValue overflowed, as for -2e9 to 2e9, so
        // raw ints are drawn until one falls in range.
        if (num2 > 0)
        {
            return (minValue + this.Next(num2));
        }
        int num;
        do
        {
            num = this.NextRawInt();
        }
        while ((num < minValue) || (num >= maxValue));
        return num;
    }

    public override void NextBytes(byte[] buffer)
    {
        this.source.WriteFooter(buffer);
    }

    public override double NextDouble()
    {
        return (Convert.ToDouble((ulong) this.NextRawLong()) / Scale64);
    }

    public virtual int NextRawInt()
    {
        byte[] buffer = new byte[4];
        this.NextBytes(buffer);
        int num = 0;
        for (int i = 0; i < 4; i++)
        {
            // The bytes are combined big-endian.
            num = (num << 8) + (buffer[i] & 0xff);
        }
        return num;
    }

    public virtual long NextRawLong()
    {
        // The uint casts stop sign extension; the first draw forms the high 32 bits.
        return ((((long) ((ulong) ((uint) this.NextRawInt()))) << 0x20) | ((long) ((ulong) ((uint) this.NextRawInt()))));
    }

    public virtual void Seed(byte[] seed)
    {
        this.source.WriteBuffer(seed);
    }

    public virtual void Seed(long seed)
    {
        this.source.WriteLong(seed);
    }
}
