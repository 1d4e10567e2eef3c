using System;
using System.Management;
using System.Security.Cryptography;

/// <summary>
/// Holds one curve, public point and validator, taken either from built-in values or from the
/// loaded configuration.
/// </summary>
internal sealed class CryptoProvider {
    private Interval publicPoint;
    private Validator validator;
    /// <summary>
    /// This is static, so every instance shares the seed most recently set by any constructor.
    /// </summary>
    private static byte[] seed;
    private string machineId;
    private Descriptor curve;
    private string productCode;
    private readonly RandomSource random = new RandomSource();

    public CryptoProvider() : this(true) {
    }

    public CryptoProvider(bool useBuiltInKey) {
        if (useBuiltInKey) {
            var fieldA = new BigNumber(StringTable.Get(2140612231), 16);
            var fieldB = new BigNumber(StringTable.Get(2140612256), 16);
            var fieldC = new BigNumber(StringTable.Get(2140610893), 16);
            string pointText = StringTable.Get(2140610926);
            var order = new BigNumber(StringTable.Get(2140610869), 16);
            curve = new DescriptorBuilder(fieldA, fieldB, fieldC);
            publicPoint = curve.DecodePoint(HexConverter.Decode(pointText));
            productCode = StringTable.Get(2140611030);
            validator = new Validator(curve, publicPoint, order);
            seed = KeyDerivation.Derive(new BigNumber(StringTable.Get(2140611060)));
            return;
        }
        // In the configuration path the curve, key, validator parameters and seed all come from
        // the key store descriptor, and the product code comes from the configuration.
        Configuration configuration = Configuration.Load();
        curve = configuration.GetKeyStore().GetDescriptor().GetProvider();
        publicPoint = configuration.GetKeyStore().GetDescriptor().GetKeyInfo();
        productCode = configuration.GetProductName();
        validator = new Validator(curve, publicPoint,
            configuration.GetKeyStore().GetDescriptor().GetModulus(),
            configuration.GetKeyStore().GetDescriptor().GetExponent(),
            configuration.GetKeyStore().GetDescriptor().GetSeed());
        seed = configuration.Seed;
    }

    public static bool HasRuntimeType() {
        return Type.GetType(StringTable.Get(2140632557), false) != null;
    }

    /// <summary>
    /// Each call generates a new key pair from the shared random source. The private key is written
    /// as its integer bytes and the public key as its encoded point.
    /// </summary>
    public void ReadIdentity(out string privateText, out string publicText) {
        var generator = new EcKeyPairGenerator();
        var binding = new ContextBinding(validator, random);
        generator.Initialize(binding);
        EndpointPair pair = generator.GenerateKeyPair();
        var privateKey = (ServiceBinding)pair.GetSecond();
        privateText = Codec.ToText(privateKey.Binding().ToByteArray());
        var publicKey = (CurvePublicKey)pair.GetFirst();
        publicText = Codec.ToText(publicKey.GetPoint().ToBytes());
    }

    /// <summary>
    /// Reverses the text forms produced by ReadIdentity.
    /// </summary>
    public void BuildRequest(string privateText, string publicText, out ServiceBinding privateKey, out CurvePublicKey publicKey) {
        privateKey = new ServiceBinding(new BigNumber(Codec.FromText(privateText)), validator);
        publicKey = new CurvePublicKey(curve.DecodePoint(Codec.FromText(publicText)), validator);
    }

    public CurvePublicKey CreateCipher(string publicText) {
        return new CurvePublicKey(curve.DecodePoint(Codec.FromText(publicText)), validator);
    }

    /// <summary>
    /// Randomness here comes only from the static seed, not from the random field. Throws
    /// ProbeException unless the first part equals the product code, and returns only the second
    /// part.
    /// </summary>
    public string DecryptPayload(string privateText, byte[] data) {
        var privateKey = new ServiceBinding(new BigNumber(Codec.FromText(privateText)), validator);
        RandomSource source = ByteSequenceRandom.FromChunks(new byte[][] { seed });
        var keyWithSource = new ComponentPair(privateKey, source);
        var verifier = new Verifier();
        verifier.Init(true, keyWithSource);
        BigNumber[] parts = verifier.GenerateSignature(data);
        string first = Codec.ToText(parts[0].ToByteArray());
        string second = Codec.ToText(parts[1].ToByteArray());
        if (first != productCode)
            throw new ProbeException(StringTable.Get(2140610999) + first);
        return second;
    }

    public bool Verify(string publicText, byte[] data, string signature) {
        string trace;
        return VerifyWithTrace(publicText, data, signature, out trace);
    }

    /// <summary>
    /// The trace records the inputs, one entry per data byte, and has no effect on the result.
    /// Verification always uses the product code as the first signature value.
    /// </summary>
    public bool VerifyWithTrace(string publicText, byte[] data, string signature, out string trace) {
        trace = string.Empty;
        trace = trace + string.Format(StringTable.Get(2140610654), publicText);
        trace = trace + string.Format(StringTable.Get(2140610672), signature);
        trace = trace + StringTable.Get(2140610667);
        foreach (byte value in data)
            trace = trace + StringTable.Get(2140610565) + (int)value;
        CurvePublicKey publicKey = CreateCipher(publicText);
        var verifier = new Verifier();
        verifier.Init(false, publicKey);
        return verifier.VerifySignature(data, new BigNumber(Codec.FromText(productCode)), new BigNumber(Codec.FromText(signature)));
    }

    /// <summary>
    /// Throws when HasRuntimeType finds its type. Otherwise it caches the property of the first
    /// instance. With no instances it throws and caches nothing, so the next call queries again.
    /// </summary>
    public string GetMachineId() {
        if (HasRuntimeType())
            throw new PlatformNotSupportedException(StringTable.Get(2140615188));
        if (machineId == null) {
            var managementClass = new ManagementClass(StringTable.Get(2140610573));
            foreach (ManagementObject instance in managementClass.GetInstances()) {
                machineId = instance.Properties[StringTable.Get(2140610619)].Value.ToString();
                return machineId;
            }
            throw new ProbeException(StringTable.Get(2140610773));
        }
        return machineId;
    }

    public byte[] ComputeSha1(byte[] data) {
        var sha1 = new SHA1CryptoServiceProvider();
        return sha1.ComputeHash(data);
    }
}
