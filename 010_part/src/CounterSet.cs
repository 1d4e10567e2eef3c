/// <summary>
/// Stores two int and four uint values, each read and written through its own get/set pair with no
/// checks; every field is zero until set.
/// </summary>
internal sealed class CounterSet
{
    /// <summary>
    /// Backs GetIntegerFirst and SetIntegerFirst; intPortax backs the Second pair.
    /// </summary>
    private int intPortc;
    private int intPortax;
    /// <summary>
    /// These four fields back the Unsigned First to Fourth pairs in order; none is computed from
    /// another, so each must be set separately.
    /// </summary>
    private uint intIp;
    private uint intMask;
    private uint intNetIp;
    private uint intBroadcastIp;

    public CounterSet()
    {
    }

    public int GetIntegerFirst()
    {
        return intPortc;
    }

    public void SetIntegerFirst(int a)
    {
        intPortc = a;
    }

    public int GetIntegerSecond()
    {
        return intPortax;
    }

    public void SetIntegerSecond(int a)
    {
        intPortax = a;
    }

    public uint GetUnsignedFirst()
    {
        return intIp;
    }

    public void SetUnsignedFirst(uint a)
    {
        intIp = a;
    }

    public uint GetUnsignedSecond()
    {
        return intMask;
    }

    public void SetUnsignedSecond(uint a)
    {
        intMask = a;
    }

    public uint GetUnsignedThird()
    {
        return intNetIp;
    }

    public void SetUnsignedThird(uint a)
    {
        intNetIp = a;
    }

    public uint GetUnsignedFourth()
    {
        return intBroadcastIp;
    }

    public void SetUnsignedFourth(uint a)
    {
        intBroadcastIp = a;
    }
}
