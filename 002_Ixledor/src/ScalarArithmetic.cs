/*
 * Computes k·p + l·q with a single shared chain of doublings. At each bit it adds p, q or their
 * precomputed sum p + q. Multiply first rejects points that lie on different curves.
 */
using System;

internal sealed class ScalarArithmetic
{
    private static CurvePoint2 MultiplyTogether(CurvePoint2 p, BigNumber k, CurvePoint2 q, BigNumber l)
    {
        // Scans down from the top bit of the longer scalar. For example, k = 5 and l = 2 give p,
        // then 2p + q, then 4p + 2q + p = 5p + 2q.
        int bits = Math.Max(k.BitLength, l.BitLength);
        CurvePoint2 sum = p.Add(q);
        CurvePoint2 result = p.GetCurve().GetInfinity();
        for (int i = bits - 1; i >= 0; i--)
        {
            result = result.Double();
            if (k.TestBit(i))
            {
                result = result.Add(l.TestBit(i) ? sum : p);
            }
            else if (l.TestBit(i))
            {
                result = result.Add(q);
            }
        }
        return result;
    }

    public static CurvePoint2 Multiply(CurvePoint2 p, BigNumber k, CurvePoint2 q, BigNumber l)
    {
        if (!p.GetCurve().Equals(q.GetCurve()))
        {
            throw new ArgumentException(StringLookup.Get(1249673967));
        }
        return MultiplyTogether(p, k, q, l);
    }
}
