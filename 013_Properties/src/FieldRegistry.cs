/*
 * Lazily yields the value of each public instance field declared directly on this class, cast to
 * ServiceHandle; a field of another type makes the cast throw.
 */
using System.Collections.Generic;
using System.Reflection;

internal sealed class FieldRegistry
{
    public IEnumerable<ServiceHandle> GetHandles()
    {
        FieldInfo[] fields = typeof(FieldRegistry).GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
        foreach (FieldInfo field in fields)
        {
            yield return (ServiceHandle)field.GetValue(this);
        }
    }
}
