/// <summary>
/// Turns a curve point into bytes and multiplies it by a scalar, leaving subclasses only IsNonZero,
/// which picks the compressed tag. Each coordinate is padded to the width TagHelper derives from X
/// and follows one tag byte: 2 or 3 then X when compressed, 4 then X and Y otherwise. AddScalar
/// returns infinity for a zero k and otherwise multiplies through the cache EnsureCache prepares.
/// </summary>
internal abstract class EncodedPayloadBase : CurvePoint2
{
    protected internal EncodedPayloadBase(DualKeyedBase curve, FieldElement x, FieldElement y, bool withCompression)
        : base(curve, x, y, withCompression)
    {
    }

    protected internal abstract bool IsNonZero();

    public override byte[] GetEncoded()
    {
        if (IsInfinity())
        {
            // The point at infinity encodes as a single zero byte.
            return new byte[1];
        }
        int length = TagHelper.GetByteLength(X);
        byte[] xBytes = TagHelper.ToUnsignedBytes(GetX().ToBigNumber(), length);
        byte[] encoded;
        if (IsCompressed)
        {
            encoded = new byte[1 + xBytes.Length];
            encoded[0] = IsNonZero() ? (byte)3 : (byte)2;
        }
        else
        {
            byte[] yBytes = TagHelper.ToUnsignedBytes(GetY().ToBigNumber(), length);
            encoded = new byte[1 + xBytes.Length + yBytes.Length];
            encoded[0] = 4;
            yBytes.CopyTo(encoded, 1 + xBytes.Length);
        }
        xBytes.CopyTo(encoded, 1);
        return encoded;
    }

    public override CurvePoint2 AddScalar(BigNumber k)
    {
        if (IsInfinity())
        {
            return this;
        }
        if (k.GetSign() == 0)
        {
            return Curve.GetInfinity();
        }
        EnsureCache();
        return Cache.Multiply(this, k, null);
    }
}
