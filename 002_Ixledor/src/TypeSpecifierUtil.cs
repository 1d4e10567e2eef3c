/*
 * Converts between a Type and the array, by-ref and pointer layers wrapped around it.
 * GetTypeSpecifiers records those layers as ItemSlot entries from the outermost layer inward, and
 * ApplySpecifiers wraps a type again using slots taken by byh. ParseTypeSpecifiers reads by-ref
 * and pointer markers off the end of a signature string.
 */
using System;

internal static class TypeSpecifierUtil
{
	public static Type GetBaseElementType(Type type)
	{
		if (type.IsByRef || type.IsArray || type.IsPointer)
		{
			// Recurses through every layer, e.g. int[]& becomes int[] and then int.
			return GetBaseElementType(type.GetElementType());
		}
		return type;
	}

	public static Type UnwrapByRefOrPointer(Type type)
	{
		// Removes at most one by-ref or pointer layer and leaves arrays alone: int* gives int,
		// while int[] stays int[].
		if (type.HasElementType && !type.IsArray)
		{
			type = type.GetElementType();
		}
		return type;
	}
	public static ie<ItemSlot> GetTypeSpecifiers(Type type)
	{
		ie<ItemSlot> specifiers = new ie<ItemSlot>();
		while (true)
		{
			if (type.IsArray)
			{
				specifiers.byi(new ItemSlot
				{
					Target = eh.Array,
					Index = type.GetArrayRank()
				});
			}
			else if (type.IsByRef)
			{
				specifiers.byi(new ItemSlot
				{
					Target = eh.ByRef
				});
			}
			else
			{
				if (!type.IsPointer)
				{
					break;
				}
				specifiers.byi(new ItemSlot
				{
					Target = eh.Pointer
				});
			}
			type = type.GetElementType();
		}
		return specifiers;
	}

	public static Type ApplySpecifiers(Type type, ie<ItemSlot> extraModifiers)
	{
		Type type2 = type;
		while (extraModifiers.Count > 0)
		{
			ItemSlot slot = extraModifiers.byh();
			switch (slot.Target)
			{
			case eh.Array:
				// Rank 1 uses MakeArrayType() because MakeArrayType(1) yields a multidimensional
				// rank-1 type, not an ordinary vector array.
				if (slot.Index == 1)
				{
					type2 = type2.MakeArrayType();
				}
				else
				{
					type2 = type2.MakeArrayType(slot.Index);
				}
				break;
			case eh.ByRef:
				type2 = type2.MakeByRefType();
				break;
			case eh.Pointer:
				type2 = type2.MakePointerType();
				break;
			}
		}
		return type2;
	}

	public static ie<ItemSlot> ParseTypeSpecifiers(string paramSig)
	{
		string left = paramSig;
		ie<ItemSlot> specifiers = new ie<ItemSlot>();
		while (true)
		{
			if (left.EndsWith(StringLookup.cla(1249650250), StringComparison.Ordinal))
			{
				specifiers.byi(new ItemSlot
				{
					Target = eh.ByRef
				});
				// Each match strips one trailing character, and the loop stops at the first end
				// matching neither suffix, so only ByRef and Pointer slots come out of this
				// method.
				left = left.Substring(0, left.Length - 1);
			}
			else
			{
				if (!left.EndsWith(StringLookup.cla(1249650258), StringComparison.Ordinal))
				{
					break;
				}
				specifiers.byi(new ItemSlot
				{
					Target = eh.Pointer
				});
				left = left.Substring(0, left.Length - 1);
			}
		}
		return specifiers;
	}
}
