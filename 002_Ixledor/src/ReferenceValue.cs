/*
 * A Kind 6 gn value that points at another gc value. CopyFrom accepts only other Kind 6 values and
 * throws ArgumentOutOfRangeException for any other kind.
 */
using System;

internal sealed class ReferenceValue : gn {
    private gc innerValue;

    public ReferenceValue() {
    }

    public gc InnerValue() {
        return innerValue;
    }

    public void InnerValue(gc value) {
        innerValue = value;
    }

    public override int Kind {
        get {
            return 6;
        }
    }

    public override gc CopyFrom(gc value) {
        atu(value.atu());
        int val = value.Kind;
        if (val == 6) {
            InnerValue(((ReferenceValue)value).InnerValue());
        } else {
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    /// <summary>
    /// The new instance shares the same inner gc object instead of duplicating it.
    /// </summary>
    public override gc __n8bede14432fa4aa0fe5bbd23() {
        ReferenceValue result = new ReferenceValue();
        result.InnerValue(InnerValue());
        result.atu(atu());
        return result;
    }
}
