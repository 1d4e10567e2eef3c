/*
 * Pairs a SlotTarget with an integer index in a small value type.
 */
using System;

internal struct ItemSlot
{
	public SlotTarget Target;

	public int Index;
}
