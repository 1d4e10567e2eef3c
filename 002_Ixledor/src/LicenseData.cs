using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;

/// <summary>
/// The key data that LicenseManager verifies serials with: the curve, the key name (the fixed first
/// half of every signature) and the signing seed. The product's values are hidden with its code and
/// unknown, and no key is made here: the curve is a standard one of the size the serials imply
/// (23 Base32 characters, 112 bits), its parameters built only when first asked for, and the key
/// name and seed are empty, so no serial verifies. Nothing is parsed at construction, so start-up
/// cannot fail here.
/// </summary>
internal sealed class LicenseData
{
    private static readonly LicenseData current = new LicenseData(SecNamedCurves.GetByNameLazy("secp112r1"), string.Empty, new byte[0]);

    private readonly X9ECParametersHolder keyInfo;
    private readonly string keyName;
    public readonly byte[] Seed;

    private LicenseData(X9ECParametersHolder keyInfo, string keyName, byte[] seed)
    {
        this.keyInfo = keyInfo;
        this.keyName = keyName;
        Seed = seed;
    }

    public static LicenseData GetCurrent()
    {
        return current;
    }

    public X9ECParametersHolder GetKeyInfo()
    {
        return keyInfo;
    }

    public string GetKeyName()
    {
        return keyName;
    }
}
