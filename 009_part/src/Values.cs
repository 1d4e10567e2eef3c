/*
 * Typed value wrappers, plus the factory that chooses one for a runtime object. SByteValue stores
 * one sbyte; it takes boxed numbers by plain casts, takes other wrappers by their ValueKind, and
 * copies itself along with its kb setting. ValueWrapperFactory.Wrap settles on a target Type and
 * picks a wrapper by testing that type against a fixed sequence. It then loads the value into the
 * wrapper, except for enums and other value types, which are wrapped directly.
 */
using System;

internal sealed class EnumValue : TypedValue
{
    private Enum value;

    /// <summary>
    /// A null enum is rejected with ArgumentException.
    /// </summary>
    public EnumValue(Enum value)
    {
        if (value == null)
        {
            throw new ArgumentException();
        }
        this.value = value;
    }
}

internal sealed class SByteValue : TypedValue
{
    private sbyte value;

    public SByteValue()
    {
    }

    public sbyte GetValue()
    {
        return value;
    }

    public void SetValue(sbyte newValue)
    {
        value = newValue;
    }

    public override object ObjectValue()
    {
        return GetValue();
    }

    /// <summary>
    /// Unboxing requires the exact boxed type, so each numeric type is tested and unboxed on its
    /// own before narrowing; (sbyte)source on a boxed int would throw InvalidCastException.
    /// </summary>
    public override void SetValue2(object source)
    {
        if (source is byte)
        {
            // In an unchecked context, narrowing keeps the low eight bits: byte 200 becomes -56
            // and int 300 becomes 44.
            SetValue((sbyte)(byte)source);
            return;
        }
        if (source is short)
        {
            SetValue((sbyte)(short)source);
            return;
        }
        if (source is int)
        {
            SetValue((sbyte)(int)source);
            return;
        }
        if (source is long)
        {
            SetValue((sbyte)(long)source);
            return;
        }
        if (source is ushort)
        {
            SetValue((sbyte)(ushort)source);
            return;
        }
        if (source is uint)
        {
            SetValue((sbyte)(uint)source);
            return;
        }
        if (source is ulong)
        {
            SetValue((sbyte)(ulong)source);
            return;
        }
        if (source is float)
        {
            // Floating values are truncated toward zero, so 3.9 becomes 3.
            SetValue((sbyte)(float)source);
            return;
        }
        if (source is double)
        {
            SetValue((sbyte)(double)source);
            return;
        }
        // Anything else goes through Convert.ToSByte, which parses strings and, unlike the casts
        // above, throws OverflowException for out-of-range values.
        SetValue(Convert.ToSByte(source));
    }

    /// <summary>
    /// Builds a new SByteValue with the same value and the same kb setting.
    /// </summary>
    public override TypedValue __n2140a959c47d409a1acff8f7()
    {
        SByteValue copy = new SByteValue();
        copy.SetValue(value);
        copy.kb(kb());
        return copy;
    }

    public override ValueKind GetKind()
    {
        return ValueKind.SByte;
    }

    public override TypedValue AssignFrom(TypedValue source)
    {
        // Takes the source's kb setting before converting, so it is copied even when the kind is
        // unsupported and an exception follows.
        kb(source.kb());
        switch (source.GetKind())
        {
            case ValueKind.Boolean:
                SetValue(Convert.ToSByte(((BoolValue)source).abq()));
                break;
            case ValueKind.SByte:
                SetValue(((SByteValue)source).GetValue());
                break;
            case ValueKind.Enum:
                SetValue(Convert.ToSByte(((EnumValue)source).ahq()));
                break;
            case ValueKind.Byte:
                SetValue((sbyte)((ByteValue)source).GetByte());
                break;
            case ValueKind.Int16:
                SetValue((sbyte)((ShortValue)source).Value());
                break;
            case ValueKind.Int32:
                SetValue((sbyte)((IntValue)source).GetIntValue());
                break;
            case ValueKind.UInt16:
                SetValue((sbyte)((UInt16Variant)source).Value());
                break;
            case ValueKind.UInt32:
                SetValue((sbyte)((UIntValue)source).ReadValue());
                break;
            case ValueKind.Int64:
                SetValue((sbyte)((LongValue)source).arm());
                break;
            case ValueKind.UInt64:
                SetValue((sbyte)((ULongValue)source).GetUlong());
                break;
            case ValueKind.Object:
                SetValue(Convert.ToSByte(((ObjectValue)source).ReadPayload()));
                break;
            case ValueKind.IntPtr:
                // The native value is narrowed to int first, then to sbyte.
                SetValue((sbyte)(int)((NativeIntValue)source).GetNativeValue());
                break;
            case ValueKind.Single:
                SetValue((sbyte)((FloatValue)source).bak());
                break;
            case ValueKind.Double:
                SetValue((sbyte)((DoubleValue)source).awu());
                break;
            default:
                // Kinds without a case here, such as Field, throw ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}

internal static class ValueWrapperFactory
{
    /// <summary>
    /// True for the type itself or any type derived from it. For sealed primitives only exact
    /// equality can match, while array types match Array by derivation.
    /// </summary>
    private static bool IsTypeOf<T>(Type type)
    {
        Type target = typeof(T);
        return type == target || type.IsSubclassOf(target);
    }

    public static TypedValue Wrap(object value, Type type)
    {
        // A value that is already a TypedValue is returned unchanged, and type is ignored.
        TypedValue result = value as TypedValue;
        if (result != null)
        {
            return result;
        }
        if (type == null)
        {
            if (value != null)
            {
                type = value.GetType();
            }
            else
            {
                // With neither a type nor a value, an empty ObjectValue is returned.
                return new ObjectValue();
            }
        }
        // Strips one by-ref or pointer layer, so ref int is handled as int.
        type = TypeHelper.UnwrapElementType(type);
        if (type == GenericTypes.ReferenceTypeA)
        {
            result = new ObjectValue();
            // The runtime type is recorded only when the value's type differs from ReferenceTypeA.
            if (value != null && value.GetType() != GenericTypes.ReferenceTypeA)
            {
                result.kb(value.GetType());
            }
        }
        else if (IsTypeOf<Array>(type))
        {
            result = new ArrayWrapper();
        }
        else if (IsTypeOf<string>(type))
        {
            result = new StringValue();
        }
        else if (IsTypeOf<IntPtr>(type))
        {
            result = new NativeIntValue();
        }
        else if (IsTypeOf<UIntPtr>(type))
        {
            result = new NUIntValue();
        }
        else if (IsTypeOf<ulong>(type))
        {
            result = new ULongValue();
        }
        else if (IsTypeOf<uint>(type))
        {
            result = new UIntValue();
        }
        else if (IsTypeOf<ushort>(type))
        {
            result = new UInt16Variant();
        }
        else if (IsTypeOf<long>(type))
        {
            result = new LongValue();
        }
        else if (IsTypeOf<int>(type))
        {
            result = new IntValue();
        }
        else if (IsTypeOf<short>(type))
        {
            result = new ShortValue();
        }
        else if (IsTypeOf<byte>(type))
        {
            result = new ByteValue();
        }
        else if (IsTypeOf<sbyte>(type))
        {
            result = new SByteValue();
        }
        else if (IsTypeOf<double>(type))
        {
            result = new DoubleValue();
        }
        else if (IsTypeOf<float>(type))
        {
            result = new FloatValue();
        }
        else if (IsTypeOf<bool>(type))
        {
            result = new BoolValue();
        }
        else if (IsTypeOf<char>(type))
        {
            result = new CharValue();
        }
        else if (GenericTypes.IsGenericTypeOf(type))
        {
            ObjectValue generic = new ObjectValue();
            generic.kb(type);
            result = generic;
        }
        else
        {
            // Enums must be tested before ValueType, since every enum type also derives from
            // ValueType.
            if (IsTypeOf<Enum>(type))
            {
                Enum enumValue;
                if (value == null)
                {
                    // Null gives the enum's default, whose underlying value is 0. A non-enum value
                    // such as int 2 goes through Enum.ToObject to the enum value whose underlying
                    // number is 2.
                    enumValue = (Enum)Activator.CreateInstance(type);
                }
                else if (type == GenericTypes.ReferenceTypeD && value is Enum)
                {
                    enumValue = (Enum)value;
                }
                else
                {
                    enumValue = (Enum)Enum.ToObject(type, value);
                }
                return new EnumValue(enumValue);
            }
            // Reached only by value types not matched above, such as decimal or DateTime.
            if (IsTypeOf<ValueType>(type))
            {
                if (value == null)
                {
                    object instance;
                    if (type == GenericTypes.ReferenceTypeC)
                    {
                        // Creates the instance without running any constructor.
                        instance = System.Runtime.Serialization.FormatterServices.GetSafeUninitializedObject(GenericTypes.ReferenceTypeC);
                    }
                    else
                    {
                        instance = Activator.CreateInstance(type);
                    }
                    result = new ObjectVariant(instance);
                }
                else
                {
                    if (value.GetType() != type)
                    {
                        // If the conversion fails, the original value is kept and wrapped as it
                        // is.
                        try
                        {
                            value = Convert.ChangeType(value, type);
                        }
                        catch
                        {
                        }
                    }
                    result = new ObjectVariant(value);
                }
                return result;
            }
            result = new ObjectValue();
        }
        // The chosen wrapper is loaded through SetValue2 only when there is a value, so a null
        // leaves the wrapper at its default.
        if (value != null)
        {
            result.SetValue2(value);
        }
        return result;
    }
}
