/// <summary>
/// Computes scalar times point by comparing 3k with k bit by bit from the second-highest bit of 3k
/// down to bit 1: each step doubles, then adds the point or its negation where the two bits differ.
/// </summary>
internal sealed class BinaryLadderMultiplier : ITransformer {
    public BinaryLadderMultiplier() { }

    public Message Multiply(Message point, Context scalar, Options options) {
        Context k = scalar;
        Context tripled = k.Multiply(Context.Three);
        Message result;
        int i;
        Message negated = point.Negate();
        for (result = point, i = tripled.BitLength() - 2; i > 0; i--) {
            result = result.Twice();
            bool tripledBit = tripled.TestBit(i);
            bool scalarBit = k.TestBit(i);
            if (tripledBit ^ scalarBit)
                result = result.Add(tripledBit ? point : negated);
        }

        return result;
    }
}
