using System;

internal sealed class TransitionBuilder : TransitionBase
{
	public KeyedDescriptor ComputeTransition(KeyedDescriptor point, BigNumber factor, TransitionState state)
	{
		// Signed-digit scan over h = 3e: where bits of h and e differ, point is added when the h
		// bit is set, otherwise its Simplify form.
		BigNumber e = factor;
		BigNumber h = e.Multiply(BigNumber.Three);
		KeyedDescriptor negated = point.Simplify();
		KeyedDescriptor result = point;
		// Starts below the top bit of h and stops before bit 0.
		for (int i = h.BitLength() - 2; i > 0; i--)
		{
			result = result.Normalize();
			bool flag = h.TestBit(i);
			bool flag2 = e.TestBit(i);
			if (flag != flag2)
			{
				result = result.CombineWith(flag ? point : negated);
			}
		}
		return result;
	}
}
