using System;

/// <summary>
/// Holds two keys: the first must be disabled and the second enabled.
/// </summary>
internal sealed class EndpointPair
{
    private readonly BoolKey second;
    private readonly BoolKey first;

    public EndpointPair(BoolKey first, BoolKey second)
    {
        // The first key is checked first, so when both keys are wrong the error reported is about
        // the first.
        if (first.Enabled())
            throw new ArgumentException(StringTable.Get(2140621018), StringTable.Get(2140621054));
        if (!second.Enabled())
            throw new ArgumentException(StringTable.Get(2140621027), StringTable.Get(2140620934));

        this.first = first;
        this.second = second;
    }

    public BoolKey GetSecond() { return second; }

    public BoolKey GetFirst() { return first; }
}
