/// <summary>
/// Holds an Interval, and each Create call returns a new ByteArrayEntry built from
/// interval.ToBytes().
/// </summary>
internal sealed class ByteRecordProvider : Block
{
    private readonly Interval interval;

    /// <summary>Constructor.</summary>
    public ByteRecordProvider(Interval val)
    {
        interval = val;
    }

    public override CommandBase Create()
    {
        return new ByteArrayEntry(interval.ToBytes());
    }
}
