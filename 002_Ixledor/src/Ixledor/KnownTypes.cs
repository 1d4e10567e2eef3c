/*
 * Keeps shared static type and assembly references and tests a type against OpenGenericType
 * through its generic definition.
 */
using System;
using System.Reflection;

namespace Ixledor
{
    internal static class KnownTypes
    {
        public static readonly Type PrimaryType = null;
        public static readonly Type OpenGenericType = null;
        public static readonly Type SecondaryType = null;
        public static readonly Type TertiaryType = null;
        public static readonly Type QuaternaryType = null;
        public static readonly Assembly DeclaringAssembly = null;

        public static bool IsGenericOf(Type type)
        {
            // IsGenericType is checked first because GetGenericTypeDefinition throws for
            // non-generic types, and the object casts force a reference comparison.
            return type.IsGenericType && ((object)type.GetGenericTypeDefinition() == (object)OpenGenericType);
        }
    }
}
