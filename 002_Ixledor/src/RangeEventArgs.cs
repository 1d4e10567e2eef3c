/*
 * Event data carrying a fixed minimum and maximum, plus an IsChanged flag that starts as false and
 * that handlers may set.
 */
using System;

public sealed class RangeEventArgs : EventArgs
{
    private bool isChanged;
    private int minimum;
    private int maximum;

    public RangeEventArgs(int minimum, int maximum)
    {
        this.minimum = minimum;
        this.maximum = maximum;
    }

    public int Minimum
    {
        get { return minimum; }
    }

    public int Maximum
    {
        get { return maximum; }
    }

    public bool IsChanged
    {
        get { return isChanged; }
        set { isChanged = value; }
    }
}
