/*
 * Holds a key parameter set (a prime, two coefficients, an encoded point and an order, parsed from
 * hexadecimal) either from built-in constants or from a stored license, and uses it to generate
 * key pairs, rebuild keys from strings and run the signing engine. DecryptValue runs the engine in
 * mode true with a private key and the shared salt, checks that the first output part equals
 * productId and returns the second part. VerifyDetailed runs the engine in mode false with a
 * public key, using productId and the supplied signature as the two parts. GetMachineId reads one
 * property from the first instance of a management class and caches it.
 */
using System;
using System.Management;
using System.Security.Cryptography;

internal sealed class LicenseCodec
{
    private Message generator;
    private CipherSuite suite;
    /// <summary>
    /// Static, so it is shared by all instances and each constructor call overwrites the value the
    /// others use.
    /// </summary>
    private static byte[] salt;
    private string machineId;
    private Algorithm algorithm;
    private string productId;

    public LicenseCodec() : this(true)
    {
    }

    /// <summary>
    /// Passed together with suite to the key generator in ReadIdentity.
    /// </summary>
    private readonly ByteSet random = new ByteSet();

    public LicenseCodec(bool useBuiltInKey)
    {
        if (useBuiltInKey)
        {
            // Each parameter is parsed in radix 16.
            Context fieldPrime = new Context(StringDecoder.Decode(1035196311), 16);
            Context coefficientA = new Context(StringDecoder.Decode(1035196360), 16);
            Context coefficientB = new Context(StringDecoder.Decode(1035200557), 16);
            string pointHex = StringDecoder.Decode(1035200526);
            Context order = new Context(StringDecoder.Decode(1035200613), 16);
            algorithm = new KeyDerivation(fieldPrime, coefficientA, coefficientB);
            generator = algorithm.DecodePoint(KeyParser.Parse(pointHex));
            productId = StringDecoder.Decode(1035200582);
            suite = new CipherSuite(algorithm, generator, order);
            salt = ByteConverter.ToBytes(new Context(StringDecoder.Decode(1035200676)));
            return;
        }

        // Without the built-in key, every parameter comes from the loaded license, and its
        // envelope supplies the algorithm, point, primary and secondary values and the salt.
        StoredLicense license = StoredLicense.Load();
        algorithm = license.GetKeyInfo().GetEnvelope().GetProvider();
        generator = license.GetKeyInfo().GetEnvelope().GetKeyRef();
        productId = license.GetProductId();
        suite = new CipherSuite(algorithm, generator, license.GetKeyInfo().GetEnvelope().GetPrimary(), license.GetKeyInfo().GetEnvelope().GetSecondary(), license.GetKeyInfo().GetEnvelope().GetSalt());
        salt = license.Salt;
    }

    public static bool IsUnsupportedPlatform()
    {
        // With throwOnError set to false, Type.GetType returns null instead of throwing when the
        // type is not found, so this is true only when the named type can be loaded.
        return Type.GetType(StringDecoder.Decode(1035200743), false) != null;
    }

    public void ReadIdentity(out string privateKey, out string publicKey)
    {
        PrivateKeyGenerator keyGenerator = new PrivateKeyGenerator();
        OwnedCursor parameters = new OwnedCursor(suite, random);
        keyGenerator.Initialize(parameters);
        ParseResult keyPair = keyGenerator.GenerateKeyPair();
        TokenEntry privateEntry = (TokenEntry)keyPair.GetPrivate();
        // The private scalar and the encoded public point are each turned into text by
        // StringCodec. CreateEntries and GetHandle reverse this conversion.
        privateKey = StringCodec.Convert(privateEntry.GetValue().ToByteArray());
        PointKey publicEntry = (PointKey)keyPair.GetPublic();
        publicKey = StringCodec.Convert(publicEntry.Point().GetEncoded());
    }

    public void CreateEntries(string privateKey, string publicKey, out TokenEntry privateEntry, out PointKey publicEntry)
    {
        privateEntry = new TokenEntry(new Context(StringCodec.Convert(privateKey)), suite);
        publicEntry = new PointKey(algorithm.DecodePoint(StringCodec.Convert(publicKey)), suite);
    }

    public PointKey GetHandle(string publicKey)
    {
        return new PointKey(algorithm.DecodePoint(StringCodec.Convert(publicKey)), suite);
    }

    public string DecryptValue(string privateKey, byte[] data)
    {
        TokenEntry key = new TokenEntry(new Context(StringCodec.Convert(privateKey)), suite);
        // The byte source fed to the transform is built from the salt alone.
        ByteSet source = FixedByteSource.Concatenate(new byte[][] { salt });
        KeyedTransform transform = new KeyedTransform(key, source);
        CryptoEngine engine = new CryptoEngine();
        engine.Init(true, transform);
        Context[] parts = engine.GenerateSignature(data);
        string first = StringCodec.Convert(parts[0].ToByteArray());
        string second = StringCodec.Convert(parts[1].ToByteArray());
        // The first output part must match this codec's product id; otherwise the exception
        // message carries the mismatching value.
        if (first != productId)
        {
            throw new WrappedException(StringDecoder.Decode(1035200712) + first);
        }
        return second;
    }

    public bool Verify(string publicKey, byte[] data, string signature)
    {
        string details;
        return VerifyDetailed(publicKey, data, signature, out details);
    }

    public bool VerifyDetailed(string publicKey, byte[] data, string signature, out string details)
    {
        // The details string only records the inputs, with each data byte appended as a decimal
        // number after a separator. It does not affect the result.
        details = string.Empty;
        details = details + string.Format(StringDecoder.Decode(1035200803), publicKey);
        details = details + string.Format(StringDecoder.Decode(1035200781), signature);
        details = details + StringDecoder.Decode(1035200788);
        foreach (byte value in data)
        {
            details = string.Concat(details, StringDecoder.Decode(1035174633), (int)value);
        }

        PointKey key = GetHandle(publicKey);
        CryptoEngine engine = new CryptoEngine();
        engine.Init(false, key);
        // productId and the signature string are converted to numbers and passed as the two parts
        // the engine checks against data.
        return engine.VerifySignature(data, new Context(StringCodec.Convert(productId)), new Context(StringCodec.Convert(signature)));
    }

    public string GetMachineId()
    {
        if (IsUnsupportedPlatform())
        {
            throw new PlatformNotSupportedException(StringDecoder.Decode(1035197188));
        }

        if (machineId == null)
        {
            // The loop returns on its first instance, so only that instance's property is used and
            // cached. An empty instance collection throws.
            ManagementClass managementClass = new ManagementClass(StringDecoder.Decode(1035200870));
            foreach (ManagementObject instance in managementClass.GetInstances())
            {
                machineId = instance.Properties[StringDecoder.Decode(1035200844)].Value.ToString();
                return machineId;
            }
            throw new WrappedException(StringDecoder.Decode(1035200862));
        }

        return machineId;
    }

    public byte[] ComputeSha1(byte[] data)
    {
        SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
        return sha1.ComputeHash(data);
    }
}
