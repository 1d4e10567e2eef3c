/*
 * Picks the StateBase wrapper for a value and a declared type. Wrap returns an existing StateBase
 * unchanged and fills a missing type from the value's runtime type. It then maps the type through
 * TypeMapper.Resolve and walks a fixed chain of type tests, where the first match decides the
 * wrapper. Enums and other value types get EnumValueWrapper or ObjectHolder and return at once;
 * every other wrapper receives the value through SetValueObject when it is not null.
 */
using System;
using System.Runtime.Serialization;

internal static class ValueWrapperFactory
{
    /// <summary>
    /// Matches the type itself or a class derived from it; interfaces never match, since
    /// IsSubclassOf does not follow them, and for structs such as int this reduces to equality.
    /// </summary>
    private static bool IsTypeOf<T>(Type type)
    {
        Type expected = typeof(T);
        return type == expected || type.IsSubclassOf(expected);
    }

    public static StateBase Wrap(object value, Type type)
    {
        StateBase result;
        if (value is StateBase)
        {
            result = (value as StateBase);
        }
        else
        {
            if (type == null)
            {
                if (value != null)
                {
                    type = value.GetType();
                }
                else
                {
                    // With neither a value nor a type there is nothing to inspect, so an empty
                    // SourceHolder is returned.
                    result = new SourceHolder();
                    return result;
                }
            }
            type = TypeMapper.Resolve(type);
            StateBase wrapper;
            if (type == TypeHelper.StringType)
            {
                wrapper = new SourceHolder();
                // Records the runtime type when a non-string value arrives for the string type.
                if (value != null && value.GetType() != TypeHelper.StringType)
                {
                    wrapper.DeclaredType(value.GetType());
                }
            }
            else if (ValueWrapperFactory.IsTypeOf<Array>(type))
            {
                // Any array type matches, since every array derives from System.Array.
                wrapper = new ArrayHolder();
            }
            else if (ValueWrapperFactory.IsTypeOf<string>(type))
            {
                wrapper = new StringValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<IntPtr>(type))
            {
                wrapper = new IntPtrValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<UIntPtr>(type))
            {
                wrapper = new NativeUIntValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<ulong>(type))
            {
                wrapper = new ULongValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<uint>(type))
            {
                wrapper = new UInt32Value();
            }
            else if (ValueWrapperFactory.IsTypeOf<ushort>(type))
            {
                wrapper = new FloatValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<long>(type))
            {
                wrapper = new Int64Value();
            }
            else if (ValueWrapperFactory.IsTypeOf<int>(type))
            {
                wrapper = new Int32Value();
            }
            else if (ValueWrapperFactory.IsTypeOf<short>(type))
            {
                wrapper = new ShortHolder();
            }
            else if (ValueWrapperFactory.IsTypeOf<byte>(type))
            {
                wrapper = new ByteValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<sbyte>(type))
            {
                wrapper = new SByteValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<double>(type))
            {
                wrapper = new CharValue2();
            }
            else if (ValueWrapperFactory.IsTypeOf<float>(type))
            {
                wrapper = new SingleValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<bool>(type))
            {
                wrapper = new BooleanValue();
            }
            else if (ValueWrapperFactory.IsTypeOf<char>(type))
            {
                wrapper = new CharValue();
            }
            else if (TypeHelper.IsGenericOf(type))
            {
                wrapper = new SourceHolder();
                wrapper.DeclaredType(type);
            }
            else if (ValueWrapperFactory.IsTypeOf<Enum>(type))
            {
                // The Enum test must come before the ValueType test below, because every enum type
                // also derives from ValueType.
                Enum enumValue;
                if (value == null)
                {
                    // Without a value, Activator.CreateInstance gives the enum's zero value.
                    enumValue = (Enum)Activator.CreateInstance(type);
                }
                else if (type == TypeHelper.DecimalType && value is Enum)
                {
                    enumValue = (Enum)value;
                }
                else
                {
                    // Enum.ToObject turns an integral value into the enum, for example 2 into the
                    // value whose underlying number is 2; non-integral values throw
                    // ArgumentException.
                    enumValue = (Enum)Enum.ToObject(type, value);
                }
                result = new EnumValueWrapper(enumValue);
                return result;
            }
            else if (ValueWrapperFactory.IsTypeOf<ValueType>(type))
            {
                if (value == null)
                {
                    object obj;
                    if (type == TypeHelper.ByteArrayType)
                    {
                        // GetSafeUninitializedObject allocates the instance without running any
                        // constructor.
                        obj = FormatterServices.GetSafeUninitializedObject(TypeHelper.ByteArrayType);
                    }
                    else
                    {
                        // Activator.CreateInstance on a value type gives its default instance.
                        obj = Activator.CreateInstance(type);
                    }
                    wrapper = new ObjectHolder(obj);
                }
                else
                {
                    if (value.GetType() != type)
                    {
                        try
                        {
                            // A failed conversion is ignored, leaving the value with its original
                            // runtime type inside the ObjectHolder.
                            value = Convert.ChangeType(value, type);
                        }
                        catch
                        {
                        }
                    }
                    wrapper = new ObjectHolder(value);
                }
                result = wrapper;
                return result;
            }
            else
            {
                wrapper = new SourceHolder();
            }
            // A null value leaves the wrapper at its own default.
            if (value != null)
            {
                wrapper.SetValueObject(value);
            }
            result = wrapper;
        }
        return result;
    }
}
