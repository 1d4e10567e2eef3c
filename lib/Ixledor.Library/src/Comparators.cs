using System;

namespace Ixledor.Library
{
    public static class Comparators
    {
        /// <summary>True when both name the same GUID, whatever their case and braces.</summary>
        public static bool CompareGuidStrings(string first, string second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            return string.Equals(first.Trim('{', '}', ' '), second.Trim('{', '}', ' '), StringComparison.OrdinalIgnoreCase);
        }

        public static bool areStringsEqual(string first, string second)
        {
            return string.Equals(first, second);
        }

        public static bool areObjectsEqual(object first, object second)
        {
            return object.Equals(first, second);
        }

        /// <summary>True when exactly one of the two is null.</summary>
        public static bool isSingleNull(object first, object second)
        {
            return (first == null) != (second == null);
        }
    }
}
