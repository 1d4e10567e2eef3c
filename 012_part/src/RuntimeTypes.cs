/*
 * Holds shared type and assembly references and tests types against the stored generic definition.
 */
using System;
using System.Reflection;

internal static class RuntimeTypes 
{
	public static readonly Type PrimaryType;
	public static readonly Type GenericTypeDefinition;
	public static readonly Type SecondaryType;
	public static readonly Type TertiaryType;
	public static readonly Type QuaternaryType;
	public static readonly Assembly OwnerAssembly;
	
	/// <summary>
	/// Checks IsGenericType first because GetGenericTypeDefinition throws for non-generic types.
	/// </summary>
	public static bool IsGenericOf(Type a)
	{
		return a.IsGenericType && (a.GetGenericTypeDefinition() == RuntimeTypes.GenericTypeDefinition);
	}
}
