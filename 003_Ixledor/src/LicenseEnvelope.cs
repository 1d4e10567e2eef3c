/// <summary>
/// Carries the key parameters read back from a license: algorithm, point, primary and secondary
/// numbers and salt. It derives a KeyDescriptor from whichever Algorithm subtype is supplied and,
/// for any other subtype, leaves the descriptor null. ToSequence emits the record order version 1,
/// descriptor, algorithm with salt, point and primary, and then secondary only when it is not one.
/// </summary>
internal sealed class LicenseEnvelope : Record
{
    private readonly Algorithm algorithm;
    private readonly KeyDescriptor descriptor;
    private readonly Message keyRef;
    private readonly Context secondary;
    private readonly Context primary;
    private readonly byte[] salt;

    public LicenseEnvelope(Algorithm algorithm, Message keyRef, Context primary, Context secondary, byte[] salt)
    {
        this.algorithm = algorithm;
        this.keyRef = keyRef;
        this.primary = primary;
        this.secondary = secondary;
        this.salt = salt;

        // A KeyDerivation is described by its modulus alone, while a KeyParameters is described by
        // M and K1 to K3.
        if (algorithm is KeyDerivation)
        {
            descriptor = new KeyDescriptor(((KeyDerivation)algorithm).GetModulus());
            return;
        }

        if (algorithm is KeyParameters)
        {
            KeyParameters parameters = (KeyParameters)algorithm;
            descriptor = new KeyDescriptor(parameters.GetM(), parameters.GetK1(), parameters.GetK2(), parameters.GetK3());
        }
    }

    public Algorithm GetProvider()
    {
        return algorithm;
    }

    public Message GetKeyRef()
    {
        return keyRef;
    }

    public Context GetSecondary()
    {
        return secondary;
    }

    public Context GetPrimary()
    {
        return primary;
    }

    public byte[] GetSalt()
    {
        return salt;
    }

    public override ProviderInfo ToSequence()
    {
        RecordSet records = new RecordSet(new Record[]
        {
            new IntegerRecord(1),
            descriptor,
            new CurveRecord(algorithm, salt),
            new PointRecord(keyRef),
            new IntegerRecord(primary)
        });

        // A secondary value of one is represented by leaving the record out.
        if (!secondary.Equals(Context.One))
        {
            records.AddAll(new Record[] { new IntegerRecord(secondary) });
        }

        return new EntryList(records);
    }
}
