/*
 * Pairs a RandomSource with a count; the constructor rejects a null source and a count below 1,
 * and neither field changes afterwards.
 */
using System;

class KeyCountPair
{
	private readonly RandomSource key;
	private readonly int count;
	public KeyCountPair(RandomSource keySource,int keyCount)
	{
		if(keySource == null)
		{
			throw new ArgumentNullException(StringTable.Get(2140621629));
		}
		if(keyCount < 1)
		{
			throw new ArgumentException(StringTable.Get(2140621606),StringTable.Get(2140621774));
		}
		key = keySource;
		count = keyCount;
	}
	public RandomSource GetKey()
	{
		return key;
	}
	public int GetCount()
	{
		return count;
	}
}
