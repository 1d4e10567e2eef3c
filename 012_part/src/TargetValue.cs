/*
 * Holds a reference to another ValueBase as a value of kind 6. Assign accepts only another kind-6
 * value, takes its avs and target reference, and throws ArgumentOutOfRangeException for any other
 * kind. Clone gives the new instance the same target object, not a clone of it.
 */
using System;

internal sealed class TargetValue : NullValueBase
{
    ValueBase target;

    public TargetValue()
    {
    }

    public ValueBase GetTarget()
    {
        return target;
    }

    public void SetTarget(ValueBase value)
    {
        target = value;
    }

    public override int Kind
    {
        get { return 6; }
    }

    public override ValueBase Assign(ValueBase other)
    {
        avs(other.avs());
        int discriminator = other.Kind;
        if (discriminator == 6) SetTarget(((TargetValue)other).GetTarget());
        else throw new ArgumentOutOfRangeException();
        return this;
    }

    public override ValueBase Clone()
    {
        TargetValue c = new TargetValue();
        c.SetTarget(GetTarget());
        c.avs(avs());
        return c;
    }
}
