using System;

/// <summary>
/// Compares types by shape: by-ref, pointer and array wrappers must match on both sides before
/// element types are compared.
/// </summary>
internal static class TypeComparer
{
    /// <summary>
    /// Returns true if the types <paramref name="a"/> and <paramref name="b"/> are equivalent; generic types are compared by their definitions.
    /// </summary>
    public static bool AreEquivalentTypes(Type a, Type b)
    {
        if (a == b) return true; // They can be the same reference
        if (a == null || b == null) return false; // or null, in which case they will not match.

        // Check if one and not both are ByRef.
        if (a.IsByRef)
        {
            if (!b.IsByRef) return false;

            // then compare the element types
            return AreEquivalentTypes(a.GetElementType(), b.GetElementType());
        }

        if (b.IsByRef) return false;

        // similar logic to handle Pointers.
        if (a.IsPointer)
        {
            if (!b.IsPointer) return false;

            // then compare the element types
            return AreEquivalentTypes(a.GetElementType(), b.GetElementType());
        }

        if (b.IsPointer) return false;

        // Handle Arrays
        if (a.IsArray)
        {
            if (!b.IsArray) return false;
            // Arrays of different rank never match, so int[] and int[,] are unequal.
            if (a.GetArrayRank() != b.GetArrayRank()) return false;

            // then compare the element types
            return AreEquivalentTypes(a.GetElementType(), b.GetElementType());
        }

        if (b.IsArray) return false;

        // Compare constructed generic types by their generic type definitions.
        if (a.IsGenericType && !a.IsGenericTypeDefinition) a = a.GetGenericTypeDefinition();
        if (b.IsGenericType && !b.IsGenericTypeDefinition) b = b.GetGenericTypeDefinition();

        if (a == b) return true;

        return false;
    }
}
