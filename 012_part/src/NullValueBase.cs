/// <summary>
/// Base for values that report IsNull as true and throw InvalidOperationException whenever
/// BoxedValue is read or written.
/// </summary>
internal abstract class NullValueBase : ValueBase
{
    protected NullValueBase() { }

    public override object BoxedValue
    {
        get
        {
            throw new System.InvalidOperationException();
        }
        set
        {
            throw new System.InvalidOperationException();
        }
    }

    public override bool IsNull
    {
        get { return true; }
    }
}
