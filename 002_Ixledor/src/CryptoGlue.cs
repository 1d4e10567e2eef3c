// Glue to the BouncyCastle.Cryptography package. The licence code was written against an old
// copy of that library embedded under other names; these aliases and one-line extension methods
// give the package those names, so LicenseManager.2.cs and LicenseManager2 compile as they are.
global using BigNumber = Org.BouncyCastle.Math.BigInteger;
global using DualKeyedBase = Org.BouncyCastle.Math.EC.ECCurve;
global using GenericTypeReference = Org.BouncyCastle.Math.EC.FpCurve;
global using CurvePoint2 = Org.BouncyCastle.Math.EC.ECPoint;
global using EndpointKey = Org.BouncyCastle.Crypto.Parameters.ECDomainParameters;
global using CipherProvider = Org.BouncyCastle.Crypto.Generators.ECKeyPairGenerator;
global using ContextBinding = Org.BouncyCastle.Crypto.Parameters.ECKeyGenerationParameters;
global using KeyPair = Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair;
global using EncodedKeyEntry = Org.BouncyCastle.Crypto.Parameters.ECPrivateKeyParameters;
global using KeyEntry = Org.BouncyCastle.Crypto.Parameters.ECPublicKeyParameters;
global using ChainedHandle = Org.BouncyCastle.Crypto.Parameters.ParametersWithRandom;
global using RsaVerifier = Org.BouncyCastle.Crypto.Signers.ECDsaSigner;
global using ContextInfo = Org.BouncyCastle.Security.SecureRandom;

using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;

internal static class CryptoGlue
{
    public static CurvePoint2 Load(this DualKeyedBase curve, byte[] encoded) { return curve.DecodePoint(encoded); }

    public static void Configure(this CipherProvider generator, KeyGenerationParameters parameters) { generator.Init(parameters); }

    public static KeyPair CreateCipher(this CipherProvider generator) { return generator.GenerateKeyPair(); }

    // The embedded copy named the halves the other way round: the callers cast "public" to the
    // private-key type and "private" to the public-key type.
    public static AsymmetricKeyParameter GetPublic(this KeyPair pair) { return pair.Private; }

    public static AsymmetricKeyParameter GetPrivate(this KeyPair pair) { return pair.Public; }

    public static BigNumber GetValue(this EncodedKeyEntry key) { return key.D; }

    public static CurvePoint2 GetPoint(this KeyEntry key) { return key.Q; }

    public static X9ECParameters GetDescriptor(this X9ECParametersHolder holder) { return holder.Parameters; }

    public static DualKeyedBase GetProvider(this X9ECParameters parameters) { return parameters.Curve; }

    public static CurvePoint2 GetKey(this X9ECParameters parameters) { return parameters.G; }

    public static BigNumber GetExponent(this X9ECParameters parameters) { return parameters.N; }

    public static BigNumber GetModulus(this X9ECParameters parameters) { return parameters.H; }

    public static BigNumber xn(this BigNumber value, BigNumber other) { return value.Add(other); }

    public static byte[] deo(this BigNumber value) { return value.ToByteArray(); }

    public static long den(this BigNumber value) { return value.LongValue; }
}

/// <summary>The one call the licence code makes to the embedded hex codec.</summary>
internal static class HexCodec
{
    public static byte[] FromHexString(string hex) { return Org.BouncyCastle.Utilities.Encoders.Hex.Decode(hex); }
}
