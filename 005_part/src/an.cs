using System;
using System.Management;

internal sealed class IntPtrVariant : Variant
{
    nint handle;

    /// <summary>獲取值。</summary>
    public nint GetHandle()
    {
        return this.handle;
    }

    /// <summary>設置值。</summary>
    public void SetHandle(nint a)
    {
        this.handle = a;
    }

    public override Variant Clone()
    {
        IntPtrVariant copy = new IntPtrVariant();
        copy.SetHandle(this.handle);
        // A clone copies both the handle and the aay value.
        copy.aay(this.aay());
        return copy;
    }

    public override object Value
    {
        get
        {
            return this.GetHandle();
        }

        set
        {
            // The value must be a boxed nint. Any other boxed type throws InvalidCastException on
            // unboxing.
            this.SetHandle((nint)value);
        }
    }

    public override VariantKind Kind
    {
        get
        {
            return VariantKind.IntPtr;
        }
    }

    public override Variant CopyFrom(Variant a)
    {
        // aay is taken over before the kind is checked, so an unsupported kind throws after this
        // value has already changed.
        this.aay(a.aay());
        switch (a.Kind) {
            case VariantKind.IntPtr: {
                    this.SetHandle(((IntPtrVariant)a).GetHandle());
                    break;
                }
            case VariantKind.Int16: {
                    this.SetHandle((IntPtr)(int)((Int16Variant)a).aba());
                    break;
                }
            case VariantKind.Int32: {
                    this.SetHandle((IntPtr)(int)((Int32Variant)a).aja());
                    break;
                }
            case VariantKind.Int64: {
                    // In a 32-bit process, the IntPtr conversion from long throws
                    // OverflowException for values outside the int range. The same applies to the
                    // Decimal, UInt64, Boolean, Char and Double cases.
                    this.SetHandle((IntPtr)((Int64Variant)a).baq());
                    break;
                }
            case VariantKind.Single: {
                    // The int cast drops the fraction, e.g. 3.7 becomes 3.
                    this.SetHandle((IntPtr)(int)((SingleVariant)a).bhw());
                    break;
                }
            case VariantKind.UInt16: {
                    this.SetHandle((IntPtr)(int)((UInt16Variant)a).GetUInt16());
                    break;
                }
            case VariantKind.Decimal: {
                    this.SetHandle((IntPtr)(long)((DecimalVariant)a).kz());
                    break;
                }
            case VariantKind.UInt32: {
                    this.SetHandle((IntPtr)((UInt32Variant)a).Value());
                    break;
                }
            case VariantKind.UInt64: {
                    // In an unchecked context, values above long.MaxValue wrap to negative in the
                    // long cast.
                    this.SetHandle((IntPtr)(long)((UInt64Variant)a).abx());
                    break;
                }
            case VariantKind.String: {
                    this.SetHandle((nint)((StringVariant)a).nj());
                    break;
                }
            case VariantKind.Boolean: {
                    this.SetHandle((IntPtr)(long)((BooleanVariant)a).kr());
                    break;
                }
            case VariantKind.Char: {
                    this.SetHandle(new IntPtr(Convert.ToInt64(((CharVariant)a).bhu())));
                    break;
                }
            case VariantKind.Double: {
                    this.SetHandle((IntPtr)(long)((DoubleVariant)a).bmu());
                    break;
                }
            case VariantKind.Pointer: {
                    dn pointer = (dn)a;
                    this.SetHandle(pointer.bve());
                    break;
                }
            default:
                // Any kind not listed above is rejected.
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}

[System.Reflection.DefaultMember("Item")]
internal sealed class ExpressionList : System.Collections.IEnumerable
{
    readonly System.Collections.ArrayList items = new System.Collections.ArrayList();

    /// <summary>
    /// With no arguments the list starts empty. A null array throws when foreach reaches it.
    /// </summary>
    public ExpressionList(params Node[] a)
    {
        this.AddRange(a);
    }

    public int GetCount()
    {
        return this.items.Count;
    }

    /// <summary>返回一個迭代器，該迭代器在陣列上迭代。</summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    /// <summary>向列表末尾添加引數。</summary>
    /// <param name="a">要加入的元素的陣列。</param>
    public void AddRange(Node[] a)
    {
        foreach (Node node in a)
        {
            this.items.Add(node);
        }
    }
}

internal abstract class TypedNode : cd
{
    System.Type targetType;

    public abstract object GetValue();

    public abstract void SetValue(object p0);

    public abstract bool Matches(TypedNode p0);

    protected TypedNode()
    {
    }

    /// <summary>獲取型別。</summary>
    public System.Type GetTargetType()
    {
        return targetType;
    }

    /// <summary>設置型別。</summary>
    public void SetTargetType(System.Type a)
    {
        this.targetType = a;
    }
}

[System.Reflection.DefaultMember("Item")]
internal abstract class ValueList : Expression, System.Collections.IEnumerable
{
    readonly System.Collections.ArrayList items;

    /// <summary>
    /// a is only the initial capacity. A negative value makes ArrayList throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    protected internal ValueList(int a)
    {
        this.items = new System.Collections.ArrayList(a);
    }

    public int GetCount()
    {
        return this.items.Count;
    }

    /// <summary>獲取迭代器。</summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
        return items.GetEnumerator();
    }

    protected internal void Add(Node a)
    {
        this.items.Add(a);
    }

    /// <summary>
    /// Two lists match only if they have the same count and every pair matches in order. Each
    /// element is compared through AsInstruction().Equals.
    /// </summary>
    protected override bool MatchesCore(Expression a)
    {
        ValueList t = a as ValueList;
        if (t == null)
        {
            return false;
        }
        if (this.GetCount() != t.GetCount())
            return false;
        System.Collections.IEnumerator ie1 = this.GetEnumerator();
        System.Collections.IEnumerator ie2 = t.GetEnumerator();
        while (ie1.MoveNext() && ie2.MoveNext())
        {
            if (!(((Node)(ie1.Current)).AsInstruction().Equals(ie2.Current)))
                return false;
        }
        return true;
    }

    /// <summary>
    /// This is an XOR of element hashes, so order does not matter and nulls are skipped. Equal
    /// pairs cancel out: [x, x] gives 0, the same as an empty list.
    /// </summary>
    protected override int SizeCore()
    {
        int hash = 0;
        foreach (object obj in this)
        {
            if (obj != null)
                hash ^= obj.GetHashCode();
        }

        return hash;
    }

    public override string ToString()
    {
        return ListFormatter.FormatList(items);
    }
}
