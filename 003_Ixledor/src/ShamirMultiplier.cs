/// <summary>
/// Computes a·P + b·Q in a single doubling chain. P + Q is precomputed, and for each bit from the
/// top the running point is doubled, then P, Q or P + Q is added as the two scalar bits select.
/// Multiply rejects points from different curves first.
/// </summary>
internal sealed class ShamirMultiplier {
    public ShamirMultiplier() { }

    private static Message MultiplyPair(Message first, Context firstScalar, Message second, Context secondScalar) {
        int bitCount = System.Math.Max(firstScalar.BitLength(), secondScalar.BitLength());
        Message sum = first.Add(second);
        Message result = first.GetCurve().GetInfinity();
        // Example with a = 2 and b = 3: bit 1 adds P + Q; bit 0 doubles to 2P + 2Q and adds Q,
        // giving 2P + 3Q.
        for (int i = bitCount - 1; i >= 0; i--) {
            result = result.Twice();
            if (firstScalar.TestBit(i)) {
                if (secondScalar.TestBit(i))
                    result = result.Add(sum);
                else
                    result = result.Add(first);
            } else if (secondScalar.TestBit(i)) {
                result = result.Add(second);
            }
        }

        return result;
    }

    public static Message Multiply(Message first, Context firstScalar, Message second, Context secondScalar) {
        if (!first.GetCurve().Equals(second.GetCurve()))
            throw new System.ArgumentException("Exponentiation requires points on same curve");
        return MultiplyPair(first, firstScalar, second, secondScalar);
    }
}
