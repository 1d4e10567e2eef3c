/*
 * Generates key pairs on a curve. Initialize picks the curve, either from a ContextBinding or from
 * a key size, together with the random source; GenerateKeyPair then draws a private number k and
 * derives the public point from it. Initialize must run before GenerateKeyPair, since curve and
 * random are unset until then.
 */
using System;
using System.Globalization;

internal sealed class EcKeyPairGenerator: ge
{
    private readonly string algorithm;
    private Validator curve;
    private RandomSource random;

    public EcKeyPairGenerator(): this(StringTable.yv(2140620939))
    {
    }

    public EcKeyPairGenerator(string a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.yv(2140620978));
        }
        this.algorithm = ValidateAlgorithm(a);
    }

    /// <summary>
    /// Redraws k while k.bss() is 0 or k.bsf(order) is non-negative. The accepted k goes into
    /// ServiceBinding and the point computed from it into CurvePublicKey, both tagged with this
    /// generator's upper-cased algorithm and the same curve.
    /// </summary>
    public EndpointPair GenerateKeyPair()
    {
        BigNumber order = this.curve.brt();
        BigNumber k;
        do
        {
            k = new BigNumber(order.sf(), this.random);
        }
        while (k.bss() == 0 || k.bsf(order) >= 0);

        Interval q = this.curve.pk().__neda781526f020e81fa9a4b5d(k);
        return new EndpointPair(new CurvePublicKey(this.algorithm, q, this.curve), new ServiceBinding(this.algorithm, k, this.curve));
    }

    public void Initialize(KeyCountPair a)
    {
        if (a is ContextBinding)
        {
            ContextBinding binding = (ContextBinding)a;
            this.curve = binding.Context();
        }
        else
        {
            // Sizes 192, 239 and 256 each select one fixed curve entry; any other size, such as
            // 224, throws ScytheError.
            int keySize = a.GetCount();
            ProductId curveId;
            switch (keySize)
            {
                case 192:
                    curveId = ErrorMessages.MessageGroupJFirst;
                    break;
                case 239:
                    curveId = ErrorMessages.MessageGroupJFourth;
                    break;
                case 256:
                    curveId = ErrorMessages.MessageGroupJSeventh;
                    break;
                default:
                    throw new ScytheError(StringTable.yv(2140620967));
            }
            SecurityDescriptor parameters = CurveRegistry.Create(curveId);
            this.curve = new Validator(parameters.GetProvider(), parameters.GetKeyInfo(), parameters.GetModulus(), parameters.GetExponent(), parameters.GetSeed());
        }
        this.random = a.GetKey();
    }

    /// <summary>
    /// Upper-cases with the invariant culture, so the listed names match regardless of input case
    /// and the stored name is the upper-case form. An unlisted name throws ArgumentException that
    /// includes the input.
    /// </summary>
    private string ValidateAlgorithm(string a)
    {
        string text = a.ToUpper(CultureInfo.InvariantCulture);
        string text2 = text;
        if (text == null || (text2 != StringTable.yv(2140620939) && text2 != StringTable.yv(2140621663) && text2 != StringTable.yv(2140621635) && text2 != StringTable.yv(2140621682) && text2 != StringTable.yv(2140621671)))
        {
            throw new ArgumentException(StringTable.yv(2140621675) + a, StringTable.yv(2140621576));
        }
        return text;
    }
}
