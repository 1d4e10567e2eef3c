/*
 * Turns an object and an optional Type into a ValueBase node. An existing node passes through
 * unchanged. Otherwise the element type is resolved and a chain of type tests picks the node
 * class. Enums and other value types return early as EnumValue or ObjectWrapper, while the other
 * nodes receive a non-null value through SetBoxedValue.
 */
using System;
using System.Runtime.Serialization;

internal static class ValueConverter
{
    /// <summary>
    /// IsSubclassOf excludes the type itself, hence the separate equality test.
    /// </summary>
    private static bool IsOrDerives<T>(System.Type type)
    {
        System.Type t = typeof(T);
        return (type == t || type.IsSubclassOf(t));
    }

    public static ValueBase CreateNode(object value, System.Type type)
    {
        if (value is ValueBase)
        {
            return (ValueBase) value;
        }
        // With no type, the value's own type is used; a null value with a null type gives an empty
        // NullValue.
        if (type == null)
        {
            if (value != null)
            {
                type = value.GetType();
            }
            else
            {
                return new NullValue();
            }
        }
        type = TypeHelper.GetElementTypeOrSelf(type);
        // The tests run in order and the first match wins. Note the mappings of uint to
        // BranchTarget, ushort to ConstantValue and sbyte to FieldValue, which the Assign methods
        // handle as kinds 11, 4 and 18.
        ValueBase node = null;
        if (type == RuntimeTypes.PrimaryType)
        {
            node = new NullValue();
            // Records the value's actual type when it differs from PrimaryType.
            if ((value != null) && (value.GetType() != RuntimeTypes.PrimaryType))
            {
                node.avs(value.GetType());
            }
        }
        else if (IsOrDerives<Array>(type))
        {
            node = new ArrayValue();
        }
        else if (IsOrDerives<string>(type))
        {
            node = new StringValue();
        }
        else if (IsOrDerives<IntPtr>(type))
        {
            node = new PointerValue();
        }
        else if (IsOrDerives<UIntPtr>(type))
        {
            node = new UInt64PointerValue();
        }
        else if (IsOrDerives<ulong>(type))
        {
            node = new UInt64Value();
        }
        else if (IsOrDerives<uint>(type))
        {
            node = new BranchTarget();
        }
        else if (IsOrDerives<ushort>(type))
        {
            node = new ConstantValue();
        }
        else if (IsOrDerives<long>(type))
        {
            node = new Int64Value();
        }
        else if (IsOrDerives<int>(type))
        {
            node = new Int32Value();
        }
        else if (IsOrDerives<short>(type))
        {
            node = new Int16Value();
        }
        else if (IsOrDerives<byte>(type))
        {
            node = new ByteValue();
        }
        else if (IsOrDerives<sbyte>(type))
        {
            node = new FieldValue();
        }
        else if (IsOrDerives<double>(type))
        {
            node = new DoubleValue();
        }
        else if (IsOrDerives<float>(type))
        {
            node = new FloatValue();
        }
        else if (IsOrDerives<bool>(type))
        {
            node = new BoolValue();
        }
        else if (IsOrDerives<char>(type))
        {
            node = new CharValue();
        }
        else if (RuntimeTypes.IsGenericOf(type))
        {
            NullValue nullNode = new NullValue();
            nullNode.avs(type);
            node = nullNode;
        }
        else
        {
            // This test must come before the ValueType test below, since every enum type also
            // derives from ValueType.
            if (IsOrDerives<Enum>(type))
            {
                Enum enumValue;
                if (value == null)
                {
                    // A null value gives the type's zero default, except for TertiaryType, where
                    // EnumValue falls back to its own default.
                    if (type == RuntimeTypes.TertiaryType)
                    {
                        enumValue = null;
                    }
                    else
                    {
                        enumValue = (Enum) Activator.CreateInstance(type);
                    }
                }
                else if ((type == RuntimeTypes.TertiaryType) && (value is Enum))
                {
                    enumValue = (Enum) value;
                }
                else
                {
                    // A number of any integral type is converted to the enum value with that
                    // number.
                    enumValue = (Enum) Enum.ToObject(type, value);
                }
                return new EnumValue(enumValue);
            }
            if (IsOrDerives<ValueType>(type))
            {
                if (value == null)
                {
                    object boxed;
                    // A null value yields an uninitialized instance for SecondaryType, null for
                    // QuaternaryType, and a default instance for any other type.
                    if (type == RuntimeTypes.SecondaryType)
                    {
                        boxed = FormatterServices.GetSafeUninitializedObject(RuntimeTypes.SecondaryType);
                    }
                    else if (type == RuntimeTypes.QuaternaryType)
                    {
                        boxed = null;
                    }
                    else
                    {
                        boxed = Activator.CreateInstance(type);
                    }
                    return new ObjectWrapper(boxed);
                }
                if (value.GetType() != type)
                {
                    try
                    {
                        // A failed conversion is ignored, and the original value is wrapped
                        // unchanged.
                        value = Convert.ChangeType(value, type);
                    }
                    catch
                    {
                    }
                }
                return new ObjectWrapper(value);
            }
            node = new NullValue();
        }
        // A null value leaves the node at its default; the early returns above skip this step.
        if (value != null)
        {
            node.SetBoxedValue(value);
        }
        return node;
    }
}
