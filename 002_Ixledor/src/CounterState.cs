/// <summary>
/// Type descriptor whose kind is Range. It carries lower and upper integer bounds that can be set
/// freely, with no check that lower is not above upper.
/// </summary>
internal sealed class CounterState : TypeDescriptorBase
{
    private int lowerBound;
    private int upperBound;

    public int LowerBound
    {
        get { return lowerBound; }
        set { lowerBound = value; }
    }

    public int UpperBound
    {
        get { return upperBound; }
        set { upperBound = value; }
    }

    public override ElementKind GetKind()
    {
        return ElementKind.Range;
    }
}
