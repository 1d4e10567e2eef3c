/*
 * A Kind 24 gc value that holds either null or a boxed value type. The constructor, Value2 and the
 * BoxedValue setter all throw ArgumentException for an object of reference type. CopyFrom can
 * overwrite the fields of the held box in place instead of replacing the box.
 */
using System;
using System.Reflection;

internal sealed class ObjectValue2 : gc {
    private Object data;

    public ObjectValue2(Object data) {
        if (data != null && !(data is ValueType)) {
            throw new ArgumentException();
        }

        this.data = data;
    }

    public Object Value() {
        return data;
    }

    public void Value2(Object value) {
        if (value != null && !(value is ValueType)) {
            throw new ArgumentException();
        }

        data = value;
    }

    public override Object BoxedValue {
        get {
            return Value();
        }
        set {
            Value2(value);
        }
    }

    public override int Kind {
        get {
            return 24;
        }
    }

    public override gc CopyFrom(gc value) {
        atu(value.atu());
        int val = value.Kind;
        switch (val) {
        case 20:
            Value2(((ObjectValue)value).GetValue());
            break;
        case 24: {
                if (Value() != null) {
                    Object fromVal = ((ObjectValue2)value).Value();
                    Type t = Value().GetType();
                    // The in-place copy needs a non-null source whose type is assignable to the
                    // held value's type, and it is skipped for primitives and enums. Each instance
                    // field found is written into the existing box, so any holder of that same box
                    // sees the change.
                    if (fromVal != null && !t.IsPrimitive && !t.IsEnum && t.IsAssignableFrom(fromVal.GetType())) {
                        BindingFlags flags = BindingFlags.Public |
                                             BindingFlags.NonPublic |
                                             BindingFlags.Instance |
                                             BindingFlags.GetField |
                                             BindingFlags.SetField |
                                             BindingFlags.FlattenHierarchy;
                        foreach (FieldInfo fi in t.GetFields(flags)) {
                            fi.SetValue(Value(), fi.GetValue(fromVal));
                        }
                    } else {
                        Value2(fromVal);
                    }
                } else {
                    Value2(((ObjectValue2)value).Value());
                }

                break;
            }

        default:
            // Other kinds go through BoxedValue, so a source that yields a reference-type object
            // makes Value2 throw.
            Value2(value.BoxedValue);
            break;
        }

        return this;
    }

    public override gc __n8bede14432fa4aa0fe5bbd23() {
        // The new instance shares the same boxed object, so a later in-place field copy through
        // either one is visible through both.
        ObjectValue2 result = new ObjectValue2(data);
        result.atu(atu());
        return result;
    }
}
