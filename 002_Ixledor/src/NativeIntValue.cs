/*
 * Holds a native-size integer as a gc value and reports Kind 2. CopyFrom first copies the source's
 * atu() setting. It then converts the source's value into an IntPtr according to the source's Kind
 * code.
 */
using System;

internal sealed class NativeIntValue : gc {
    private System.IntPtr value;

    public NativeIntValue() {
    }

    public System.IntPtr Value() {
        return value;
    }

    public void Value(System.IntPtr value) {
        this.value = value;
    }

    /// <summary>
    /// Creates a new instance that carries the same IntPtr and atu() value.
    /// </summary>
    public override gc __n8bede14432fa4aa0fe5bbd23() {
        NativeIntValue result = new NativeIntValue();
        result.Value(value);
        result.atu(atu());
        return result;
    }

    public override object BoxedValue {
        get {
            return (object)Value();
        }
        set {
            Value((System.IntPtr)value);
        }
    }

    public override int Kind {
        get {
            return 2;
        }
    }

    public override gc CopyFrom(gc value) {
        atu(value.atu());
        int val = value.Kind;
        // Kinds not listed here throw ArgumentOutOfRangeException, after atu has already been
        // overwritten from the source.
        switch (val) {
        case 2:
            Value(((NativeIntValue)value).Value());
            break;
        case 0:
            Value((System.IntPtr)(int)((gd)value).atw());
            break;
        case 14:
            Value((System.IntPtr)(int)((kl)value).byz());
            break;
        case 9:
            Value((System.IntPtr)((nb)value).cnr());
            break;
        case 18:
            Value((System.IntPtr)(int)((bn)value).acl());
            break;
        case 4:
            Value((System.IntPtr)(int)((UShortValue)value).GetValue());
            break;
        case 11:
            // In a 32-bit process, values cast through long throw OverflowException when they fall
            // outside the IntPtr range.
            Value((System.IntPtr)(long)((io)value).bfn());
            break;
        case 3:
            Value((System.IntPtr)((o)value).rw());
            break;
        case 1:
            Value((System.IntPtr)(long)((ULongValue)value).GetValue());
            break;
        case 20:
            Value((System.IntPtr)((ObjectValue)value).GetValue());
            break;
        case 15:
            Value((System.IntPtr)(long)((hz)value).bek());
            break;
        case 7:
            Value(new System.IntPtr(System.Convert.ToInt64(((bc)value).aar())));
            break;
        case 16:
            // Doubles are truncated toward zero before conversion, so 3.9 becomes 3 and -3.9
            // becomes -3.
            Value((System.IntPtr)(long)((DoubleValue)value).GetValue());
            break;
        case 22:
            kq source = (kq)value;
            Value(source.dmy());
            break;
        default:
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
