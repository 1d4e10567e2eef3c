/*
 * Refers to one element of an array: Value reads or writes it through the stored array and index
 * vector. Clone and CopyFrom pass the same array and index objects on, and IsEqual matches two
 * references that name the same array instance and equal indices.
 */
using System;

internal sealed class ArrayElementReference : EquatableValue
{
    private Array array;
    private int[] indices;

    public ArrayElementReference()
    {
    }

    public Array GetArray()
    {
        return array;
    }

    public void SetArray(Array value)
    {
        array = value;
    }

    public int[] GetIndices()
    {
        return indices;
    }

    public void SetIndices(int[] value)
    {
        indices = value;
    }

    public override object Value
    {
        // Array.GetValue needs one index per dimension, so an element of a two-dimensional array
        // needs two entries in indices.
        get { return GetArray().GetValue(GetIndices()); }
        set { GetArray().SetValue(value, GetIndices()); }
    }

    public override CopyableValue Clone()
    {
        ArrayElementReference copy = new ArrayElementReference();
        copy.SetArray(GetArray());
        copy.SetIndices(GetIndices());
        copy.SetState(GetState());
        copy.SetTag(GetTag());
        return copy;
    }

    public override ValueKind Kind
    {
        get { return ValueKind.ArrayElement; }
    }

    public override CopyableValue CopyFrom(CopyableValue source)
    {
        SetTag(source.GetTag());
        ValueKind kind = source.Kind;
        if (kind == ValueKind.ArrayElement)
        {
            ArrayElementReference other = (ArrayElementReference)source;
            SetArray(other.GetArray());
            SetIndices(other.GetIndices());
            SetState(other.GetState());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override bool IsEqual(EquatableValue other)
    {
        // An argument of any other class throws InvalidCastException here; state and tag take no
        // part in the comparison.
        ArrayElementReference reference = (ArrayElementReference)other;
        return GetArray() == reference.GetArray() && ArrayComparer.AreEqual(GetIndices(), reference.GetIndices());
    }
}
