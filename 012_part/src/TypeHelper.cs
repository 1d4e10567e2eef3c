/*
 * Takes a Type apart into its array, by-ref and pointer layers and builds it back. Each layer is a
 * pair: X = 0 for by-ref, X = 1 for an array with its rank in Y, X = 2 for a pointer. GetTypeSpec
 * and ParseTypeSpec push pairs from the outermost layer inward, leaving the innermost on top, and
 * ApplyTypeSpec pops them onto a base type innermost first.
 */
using System;
using System.Collections.Generic;

static class TypeHelper
{
	public static Type GetRootElementType(Type type)
	{
		// Strips every such layer recursively, so a pointer to an int array (int[]*) gives int.
		if (type.IsByRef || type.IsArray || type.IsPointer)
			return GetRootElementType(type.GetElementType());
		return type;
	}
	public static Type GetElementTypeOrSelf(Type type)
	{
		// Unwraps one by-ref or pointer layer but leaves arrays whole: int& gives int, while int[]
		// stays int[].
		if (type.HasElementType && !type.IsArray)
			type = type.GetElementType();
		return type;
	}
	public static Stack<IntPair> GetTypeSpec(Type source)
	{
		Stack<IntPair> infos = new Stack<IntPair>();
		Type type = source;

		// For int[]&, pushes (0) for the by-ref, then (1,1) for the array, and stops at int.
		for (;;)
		{
			if (type.IsArray)
			{
				infos.Push(new IntPair() { X = 1, Y = type.GetArrayRank()});
			}
			else if (type.IsByRef)
			{
				infos.Push(new IntPair() { X = 0 });
			}
			else if (type.IsPointer)
			{
				infos.Push(new IntPair() { X = 2 });
			}
			else
			{
				break;
			}
			type = type.GetElementType();
		}

		return infos;
	}
	public static Stack<IntPair> ParseTypeSpec(string spec)
	{
		string value = spec;
		Stack<IntPair> points = new Stack<IntPair>();
		while (true)
		{
			// Each branch trims its matched suffix from the end, one character for the first two
			// and two for the third, and the loop repeats until no suffix matches; the stripped
			// remainder is not returned.
			if (value.EndsWith(StringTable.Get(2140632401), StringComparison.Ordinal))
			{
				points.Push(new IntPair() { X = 0 });
				value = value.Substring(0, value.Length - 1);
			}
			else if (value.EndsWith(StringTable.Get(2140632409), StringComparison.Ordinal))
			{
				points.Push(new IntPair() { X = 2 });
				value = value.Substring(0, value.Length - 1);
			}
			else if (value.EndsWith(StringTable.Get(2140632385), StringComparison.Ordinal))
			{
				points.Push(new IntPair() { X = 1, Y = 1 });
				value = value.Substring(0, value.Length - 2);
			}
			else
			{
				if (!value.EndsWith(StringTable.Get(2140632392), StringComparison.Ordinal))
				{
					break;
				}
				int dims = 1;
				int start = -1;
				// Scans leftward from the second-last character: each comma adds a dimension, the
				// first '[' ends the scan, and any other character throws, so two commas give dims
				// 3.
				for (int index = value.Length - 2; index >= 0; index--)
				{
					switch (value[index])
					{
					case ',':
						dims++;
						break;
					case '[':
						start = index;
						index = -1;
						break;
					default:
						throw new InvalidOperationException(StringTable.Get(2140632435));
					}
				}
				// A segment with no '[' before its final character also throws.
				if (start < 0)
				{
					throw new InvalidOperationException(StringTable.Get(2140632417));
				}
				value = value.Substring(0, start);
				points.Push(new IntPair() { X = 1, Y = dims });
			}
		}
		return points;
	}
	public static Type ApplyTypeSpec(Type source,Stack<IntPair> spec)
	{
		Type type = source;
		// Popping applies the innermost layer first: (1,1) then (0) on int give int[] and then
		// int[]&.
		while (spec.Count > 0)
		{
			IntPair info = spec.Pop();
			int kind = info.X;
			if (kind != 0)
			{
				if (kind != 1)
				{
					// Kinds other than 0, 1 and 2 are popped and ignored.
					if (kind == 2)
					{
						type = type.MakePointerType();
					}
				}
				else
				{
					// Rank 1 uses the parameterless MakeArrayType, which gives a vector such as
					// int[]; MakeArrayType(1) would give a different, multi-dimensional rank-1
					// type.
					if (info.Y == 1)
					{
						type = type.MakeArrayType();
					}
					else
					{
						type = type.MakeArrayType(info.Y);
					}
				}
			}
			else
			{
				type = type.MakeByRefType();
			}
		}
		return type;
	}
}
