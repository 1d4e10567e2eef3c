/*
 * Small shared helpers: a fixed reference date, a factory for not-implemented exceptions plus the
 * platform line separator, and reflection routines. These routines peel array, by-ref and pointer
 * layers off a Type, record them, and reapply them to another type.
 */
using System;

internal sealed class Dates
{
    /// <summary>
    /// Fixed reference point with DateTimeKind.Unspecified, so comparing it with UTC or local times
    /// does no conversion.
    /// </summary>
    public static readonly DateTime Epoch = new DateTime(2000, 1, 1);
}

internal sealed class NotImplementedHelper
{
    internal static readonly string LineSeparator = GetLineSeparator();

    internal static Exception CreateNotImplemented(string message)
    {
        return new NotImplementedException(message);
    }

    private static string GetLineSeparator()
    {
        return Environment.NewLine;
    }
}

internal static class TypeHelper
{
    /// <summary>
    /// Strips every layer recursively: int[]&amp; becomes int[], then int.
    /// </summary>
    public static Type StripModifiers(Type type)
    {
        if (type.IsByRef || type.IsArray || type.IsPointer)
        {
            return StripModifiers(type.GetElementType());
        }
        return type;
    }

    /// <summary>
    /// Removes at most one by-ref or pointer layer and leaves arrays alone: int* gives int, while
    /// int[] stays int[].
    /// </summary>
    public static Type UnwrapElementType(Type type)
    {
        if (type.HasElementType && !type.IsArray)
        {
            type = type.GetElementType();
        }
        return type;
    }

    /// <summary>
    /// Pushes layers outermost first: int[,]&amp; pushes ByRef, then Array with rank 2, and stops
    /// at int. ApplyModifiers rebuilds by popping, so the list must return the last pushed entry
    /// first for int[,]&amp; to come back unchanged.
    /// </summary>
    public static PushList<TypeModifier> GetModifierStack(Type type)
    {
        PushList<TypeModifier> modifiers = new PushList<TypeModifier>();
        Type current = type;
        while (true)
        {
            if (current.IsArray)
            {
                modifiers.Push(new TypeModifier { bbt = ModifierKind.Array, bbu = current.GetArrayRank() });
            }
            else if (current.IsByRef)
            {
                modifiers.Push(new TypeModifier { bbt = ModifierKind.ByRef });
            }
            else
            {
                if (!current.IsPointer)
                {
                    break;
                }
                modifiers.Push(new TypeModifier { bbt = ModifierKind.Pointer });
            }
            current = current.GetElementType();
        }
        return modifiers;
    }

    public static PushList<TypeModifier> ParseModifiers(string typeName)
    {
        string remaining = typeName;
        PushList<TypeModifier> modifiers = new PushList<TypeModifier>();
        while (true)
        {
            // Each matched suffix is cut one character at a time and recorded, so repeated
            // trailing markers each add a modifier. The loop ends when neither suffix matches.
            if (remaining.EndsWith(ResourceStrings.GetString(-903216937), StringComparison.Ordinal))
            {
                modifiers.Push(new TypeModifier { bbt = ModifierKind.ByRef });
                remaining = remaining.Substring(0, remaining.Length - 1);
            }
            else
            {
                if (!remaining.EndsWith(ResourceStrings.GetString(-903216929), StringComparison.Ordinal))
                {
                    break;
                }
                modifiers.Push(new TypeModifier { bbt = ModifierKind.Pointer });
                remaining = remaining.Substring(0, remaining.Length - 1);
            }
        }
        return modifiers;
    }

    public static Type ApplyModifiers(Type type, PushList<TypeModifier> modifiers)
    {
        Type result = type;
        while (modifiers.Count > 0)
        {
            TypeModifier modifier = modifiers.Pop();
            switch (modifier.bbt)
            {
                case ModifierKind.Array:
                    // Rank 1 uses MakeArrayType(), because MakeArrayType(1) yields a
                    // multidimensional rank-1 type rather than the ordinary single-dimension
                    // array.
                    if (modifier.bbu == 1)
                    {
                        result = result.MakeArrayType();
                    }
                    else
                    {
                        result = result.MakeArrayType(modifier.bbu);
                    }
                    break;
                case ModifierKind.ByRef:
                    result = result.MakeByRefType();
                    break;
                case ModifierKind.Pointer:
                    result = result.MakePointerType();
                    break;
            }
        }
        return result;
    }
}
