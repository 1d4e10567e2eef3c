/// <summary>
/// Bundles a key provider, a key point, an exponent, a modulus and a seed, and turns them into a
/// serializable tag list. The constructor derives a parameters node from the provider's type: a
/// GenericTypeReference gives its generic definition, and a DsaKeySource gives prime, subprime,
/// base and counter. Any other provider leaves parameters null. GetItem orders the entries as
/// constant 1, parameters, a payload built from provider and seed, key, and exponent. The modulus
/// is appended last, and only when it differs from BigNumber.Default.
/// </summary>
internal sealed class PublicKeyDescriptor : SerializableKey
{
    private readonly DualKeyedBase provider;
    private readonly CompositeNode parameters;
    private readonly CurvePoint2 key;
    private readonly BigNumber modulus;
    private readonly BigNumber exponent;
    private readonly byte[] seed;

    public PublicKeyDescriptor(DualKeyedBase provider, CurvePoint2 key, BigNumber exponent, BigNumber modulus, byte[] seed)
    {
        this.provider = provider;
        this.key = key;
        this.exponent = exponent;
        this.modulus = modulus;
        this.seed = seed;
        if (provider is GenericTypeReference)
        {
            parameters = new CompositeNode(((GenericTypeReference)provider).GetGenericDefinition());
            return;
        }
        if (provider is DsaKeySource)
        {
            DsaKeySource source = (DsaKeySource)provider;
            parameters = new CompositeNode(source.GetPrime(), source.GetSubprime(), source.GetBase(), source.GetCounter());
        }
    }

    public DualKeyedBase GetProvider()
    {
        return provider;
    }

    public CurvePoint2 GetKey()
    {
        return key;
    }

    public BigNumber GetModulus()
    {
        return modulus;
    }

    public BigNumber GetExponent()
    {
        return exponent;
    }

    public byte[] GetSeed()
    {
        return seed;
    }

    public override ComparableNode GetItem()
    {
        ServiceCollection items = new ServiceCollection(new SerializableKey[]
        {
            new ConstantDescriptor(1),
            parameters,
            new PayloadContentBuilder(provider, seed),
            new KeyDescriptor(key),
            new ConstantDescriptor(exponent)
        });
        if (!modulus.Equals(BigNumber.Default))
        {
            items.AddRange(new SerializableKey[] { new ConstantDescriptor(modulus) });
        }
        return new TagList(items);
    }
}
