/*
 * Holds one signing setup, made of a domain, a public point, key parameters, a key name and a
 * seed. It comes either from built-in hex constants or from the current LicenseData. The setup is
 * used to create key pairs, to rebuild key entries from Base32 strings, to produce a two-part
 * result checked against the key name, and to verify hash signatures. ComputeSha1 produces the
 * digest that VerifyHashSignature takes. GetProcessorId reads the machine's processor identifier
 * through WMI and caches it.
 */
using System;
using System.Management;
using System.Security.Cryptography;

internal sealed class LicenseManager
{
    private CurvePoint2 publicPoint;
    private EndpointKey keyParameters;
    /// <summary>
    /// Static, so all instances share one seed and each construction replaces it, including the
    /// seed that Decrypt uses in earlier instances.
    /// </summary>
    private static byte[] seed;
    private string processorId;
    private DualKeyedBase domain;
    private string keyName;
    private readonly ContextInfo context = new ContextInfo();

    public LicenseManager() : this(true)
    {
    }

    public LicenseManager(bool useBuiltInKey)
    {
        if (useBuiltInKey)
        {
            // Each constant is parsed as base-16 text. The domain decodes the point from its bytes
            // before the key parameters are built on it.
            BigNumber first = new BigNumber(StringLookup.Get(1249677659), 16);
            BigNumber second = new BigNumber(StringLookup.Get(1249677630), 16);
            BigNumber third = new BigNumber(StringLookup.Get(1249677597), 16);
            string pointHex = StringLookup.Get(1249677504);
            BigNumber order = new BigNumber(StringLookup.Get(1249677477), 16);
            domain = new GenericTypeReference(first, second, third);
            publicPoint = domain.Load(HexCodec.FromHexString(pointHex));
            keyName = StringLookup.Get(1249677448);
            keyParameters = new EndpointKey(domain, publicPoint, order);
            seed = BigNumberConverter.ToByteArray(new BigNumber(StringLookup.Get(1249677418)));
            return;
        }

        LicenseData data = LicenseData.GetCurrent();
        domain = data.GetKeyInfo().GetDescriptor().GetProvider();
        publicPoint = data.GetKeyInfo().GetDescriptor().GetKey();
        keyName = data.GetKeyName();
        keyParameters = new EndpointKey(
            domain,
            publicPoint,
            data.GetKeyInfo().GetDescriptor().GetExponent(),
            data.GetKeyInfo().GetDescriptor().GetModulus(),
            data.GetKeyInfo().GetDescriptor().GetSeed());
        seed = data.Seed;
    }

    public static bool HasDependencyType()
    {
        // Passing false makes Type.GetType return null instead of throwing when the named type
        // cannot be resolved.
        return Type.GetType(StringLookup.Get(1249677355), false) != null;
    }

    public void ReadKeyNames(out string publicKey, out string privateKey)
    {
        CipherProvider cipher = new CipherProvider();
        ContextBinding binding = new ContextBinding(keyParameters, context);
        cipher.Configure(binding);
        KeyPair pair = cipher.CreateCipher();
        EncodedKeyEntry publicEntry = (EncodedKeyEntry)pair.GetPublic();
        // The first key becomes Base32 of the number's bytes and the second Base32 of the point's
        // encoding. CreateEntries takes the two strings back in this same order.
        publicKey = Base32Codec.EncodeToString(publicEntry.GetValue().ToByteArray());
        KeyEntry privateEntry = (KeyEntry)pair.GetPrivate();
        privateKey = Base32Codec.EncodeToString(privateEntry.GetPoint().GetEncoded());
    }

    public void CreateEntries(string encodedKey, string encodedPoint, out EncodedKeyEntry keyEntry, out KeyEntry pointEntry)
    {
        keyEntry = new EncodedKeyEntry(new BigNumber(Base32Codec.DecodeToBytes(encodedKey)), keyParameters);
        pointEntry = new KeyEntry(domain.Load(Base32Codec.DecodeToBytes(encodedPoint)), keyParameters);
    }

    public KeyEntry CreateKeyEntry(string encodedPoint)
    {
        return new KeyEntry(domain.Load(Base32Codec.DecodeToBytes(encodedPoint)), keyParameters);
    }

    public string Decrypt(string encodedKey, byte[] data)
    {
        EncodedKeyEntry keyEntry = new EncodedKeyEntry(new BigNumber(Base32Codec.DecodeToBytes(encodedKey)), keyParameters);
        ContextInfo random = ConcatenatedRandom.Concatenate(new byte[][] { seed });
        ChainedHandle handle = new ChainedHandle(keyEntry, random);
        RsaVerifier verifier = new RsaVerifier();
        verifier.Init(true, handle);
        BigNumber[] parts = verifier.GenerateSignature(data);
        string name = Base32Codec.EncodeToString(parts[0].ToByteArray());
        string result = Base32Codec.EncodeToString(parts[1].ToByteArray());
        // The first part must match the configured key name. Otherwise the name that was found is
        // appended to the exception message.
        if (name != keyName)
        {
            throw new CacheException(StringLookup.Get(1249677374) + name);
        }
        return result;
    }

    public bool VerifySignature(string publicKey, byte[] hashSHA1, string signature)
    {
        string details;
        return VerifyHashSignature(publicKey, hashSHA1, signature, out details);
    }

    public bool VerifyHashSignature(string publicKey, byte[] hashSHA1, string signature, out string sOut)
    {
        sOut = string.Empty;
        // sOut only collects a text record of the inputs, with each hash byte written as its
        // decimal value. It does not affect the returned result.
        sOut = sOut + string.Format(StringLookup.Get(1249681383), publicKey);
        sOut = sOut + string.Format(StringLookup.Get(1249681405), signature);
        sOut = sOut + StringLookup.Get(1249681370);
        foreach (byte value in hashSHA1)
        {
            sOut = sOut + StringLookup.Get(1249644498) + (int)value;
        }

        KeyEntry keyEntry = CreateKeyEntry(publicKey);
        RsaVerifier verifier = new RsaVerifier();
        verifier.Init(false, keyEntry);
        // The key name is decoded from Base32 and passed as a number, next to the decoded
        // signature.
        return verifier.VerifySignature(hashSHA1, new BigNumber(Base32Codec.DecodeToBytes(keyName)), new BigNumber(Base32Codec.DecodeToBytes(signature)));
    }

    public string GetProcessorId()
    {
        if (HasDependencyType())
        {
            throw new PlatformNotSupportedException(StringLookup.Get(1249676746));
        }
        // The result is cached per LicenseManager, so WMI is queried at most once for each object
        // that succeeds.
        if (processorId == null)
        {
            ManagementClass processorClass = new ManagementClass(StringLookup.Get(1249681320));
            foreach (ManagementObject processor in processorClass.GetInstances())
            {
                processorId = processor.Properties[StringLookup.Get(1249681282)].Value.ToString();
                return processorId;
            }
            // Reached only when WMI returns no processor instances.
            throw new CacheException(StringLookup.Get(1249681296));
        }
        return processorId;
    }

    public byte[] ComputeSha1(byte[] data)
    {
        // SHA-1 digests are always 20 bytes long.
        SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
        return sha1.ComputeHash(data);
    }
}
