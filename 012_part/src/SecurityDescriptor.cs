internal sealed class SecurityDescriptor : Block {
    private readonly Descriptor provider;
    private readonly CompositeFilter filter;
    private readonly Interval keyInfo;
    private readonly BigNumber exponent;
    private readonly BigNumber modulus;
    private readonly byte[] seed;

    public SecurityDescriptor(Descriptor provider, Interval keyInfo, BigNumber modulus, BigNumber exponent, byte[] seed) {
        this.provider = provider;
        this.keyInfo = keyInfo;
        this.modulus = modulus;
        this.exponent = exponent;
        this.seed = seed;
        // For prime-field curves the filter is built from the prime, and for binary fields from
        // the degree and three terms. Any other descriptor leaves it null.
        var builder = provider as DescriptorBuilder;
        if (builder != null) {
            filter = new CompositeFilter(builder.GetPrime());
            return;
        }
        var field = provider as BinaryField;
        if (field != null)
            filter = new CompositeFilter(field.GetDegree(), field.GetFirstTerm(), field.GetSecondTerm(), field.GetThirdTerm());
    }

    public Descriptor GetProvider() {
        return provider;
    }

    public Interval GetKeyInfo() {
        return keyInfo;
    }

    public BigNumber GetExponent() {
        return exponent;
    }

    public BigNumber GetModulus() {
        return modulus;
    }

    public byte[] GetSeed() {
        return seed;
    }

    public override CommandBase ToEncodedValue() {
        // Element order is fixed. The exponent goes last and is left out when zero, so a zero
        // exponent encodes the same as none.
        var source = new BlockSource(
            new IntegerElement(1),
            filter,
            new NameSequenceBuilder(provider, seed),
            new ByteRecordProvider(keyInfo),
            new IntegerElement(modulus));
        if (!exponent.Equals(BigNumber.Zero))
            source.AddRange(new Block[] { new IntegerElement(exponent) });
        return new BlockList(source);
    }
}
