/// <summary>
/// Multiplies a curve point by k with a signed-digit scan of h = 3k. For each bit below the top bit
/// of h, the result doubles, and where the bits of h and k differ it adds the point (h bit set) or
/// its negation (k bit set). Bit 0 is skipped, because 3k and k always share that bit.
/// </summary>
internal sealed class Exponentiator : ITransform
{
    public CurvePoint2 Transform(CurvePoint2 point, BigNumber k, Scalar scalar)
    {
        BigNumber e = k;
        BigNumber h = e.Multiply(BigNumber.Three);
        CurvePoint2 negated = point.Negate();
        CurvePoint2 result = point;

        for (int i = h.BitLength - 2; i > 0; i--)
        {
            result = result.Double();
            bool hBit = h.TestBit(i);
            bool eBit = e.TestBit(i);
            if (hBit != eBit)
            {
                result = result.Add(hBit ? point : negated);
            }
        }
        return result;
    }
}
