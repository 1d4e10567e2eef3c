using System;
using System.IO;
using System.Management;
using System.Security.Cryptography;

internal sealed class KeyStore
{
	private KeyedDescriptor point;

	private KindInfo domain;

	/// <summary>
	/// Static, so each constructor call replaces the seed for every instance.
	/// </summary>
	private static byte[] seed;

	private string machineId;

	private Owner curve;

	private string label;

	private readonly SecureRandom random = new SecureRandom();

	public KeyStore() : this(true)
	{
	}

	public KeyStore(bool test)
	{
		HashAlgorithmId algorithm;
		// The test branch builds the curve and point from resource hex strings; otherwise both
		// come from HashAlgorithmId.CreateSecondary.
		if (test)
		{
			BigNumber a_ = new BigNumber(ResourceStrings.GetString(-903195224), 16);
			BigNumber a_2 = new BigNumber(ResourceStrings.GetString(-903195531), 16);
			BigNumber a_3 = new BigNumber(ResourceStrings.GetString(-903195630), 16);
			string encodedPoint = ResourceStrings.GetString(-903195585);
			BigNumber order = new BigNumber(ResourceStrings.GetString(-903195430), 16);
			curve = new BinaryCurve(a_, a_2, a_3);
			point = curve.DecodePoint(HexCodec2.DecodeFromString(encodedPoint));
			label = ResourceStrings.GetString(-903195417);
			domain = new KindInfo(curve, point, order);
			seed = ValueEncoder.Encode(new BigNumber(ResourceStrings.GetString(-903195495)));
			return;
		}
		algorithm = HashAlgorithmId.CreateSecondary();
		curve = algorithm.Kind().GetProtocolRecord().GetSource();
		point = algorithm.Kind().GetProtocolRecord().GetRootNode();
		label = algorithm.Label();
		domain = new KindInfo(curve, point, algorithm.Kind().GetProtocolRecord().GetLowerMask(), algorithm.Kind().GetProtocolRecord().GetUpperMask(), algorithm.Kind().GetProtocolRecord().GetKeyBytes());
		seed = algorithm.encodedLabel;
	}

	/// <summary>
	/// True only when the type named by the resource string can be loaded.
	/// </summary>
	public static bool IsRestrictedRuntime()
	{
		return Type.GetType(ResourceStrings.GetString(-903194792), false) != null;
	}

	/// <summary>
	/// Generates a fresh key pair on each call; CreateRecords turns both strings back into records.
	/// </summary>
	public void ReadIdentity(out string first, out string second)
	{
		KeyGenerator generator = new KeyGenerator();
		EncodingSource source = new EncodingSource(domain, random);
		generator.Configure(source);
		KeyPair keyPair = generator.CreateCredentials();
		PublicPoint publicPoint = (PublicPoint)keyPair.GetSecond();
		first = Base32Codec.Decode(publicPoint.GetCurve().ToByteArrayUnsigned());
		KeyBinding binding = (KeyBinding)keyPair.GetFirst();
		second = Base32Codec.Decode(binding.GetKey().ToBytes());
	}

	public void CreateRecords(string first, string second, out PublicPoint publicPoint, out KeyBinding binding)
	{
		publicPoint = new PublicPoint(new BigNumber(Base32Codec.Encode(first)), domain);
		binding = new KeyBinding(curve.DecodePoint(Base32Codec.Encode(second)), domain);
	}

	public KeyBinding CreateRecord(string key)
	{
		return new KeyBinding(curve.DecodePoint(Base32Codec.Encode(key)), domain);
	}

	public string VerifySignedText(string key, byte[] data)
	{
		PublicPoint publicPoint = new PublicPoint(new BigNumber(Base32Codec.Encode(key)), domain);
		// The fixed random is seeded from the static seed, so the same key and data always give
		// the same output.
		SecureRandom fixedRandom = FixedRandom.Create(new byte[][] { seed });
		ConditionalBinding parameters = new ConditionalBinding(publicPoint, fixedRandom);
		SignatureGenerator generator = new SignatureGenerator();
		generator.Initialize(true, parameters);
		BigNumber[] result = generator.GenerateKeyPair(data);
		string text = Base32Codec.Decode(result[0].ToByteArrayUnsigned());
		string text2 = Base32Codec.Decode(result[1].ToByteArrayUnsigned());
		// The first component must equal label, otherwise the call throws and includes the
		// received text; the second is returned.
		if (text != label)
		{
			throw new OperationException(ResourceStrings.GetString(-903194763) + text);
		}
		return text2;
	}

	public bool VerifySignature(string key, byte[] data, string signature)
	{
		string details;
		return VerifySignatureDetailed(key, data, signature, out details);
	}

	public bool VerifySignatureDetailed(string key, byte[] data, string signature, out string details)
	{
		// Details only collect diagnostic text; the result depends on the Verify call alone.
		details = string.Empty;
		details = details + string.Format(ResourceStrings.GetString(-903194852), key);
		details = details + string.Format(ResourceStrings.GetString(-903194830), signature);
		details = details + ResourceStrings.GetString(-903194839);
		foreach (byte b in data)
		{
			details = details + ResourceStrings.GetString(-903194681) + b;
		}
		KeyBinding binding = CreateRecord(key);
		SignatureGenerator verifier = new SignatureGenerator();
		verifier.Initialize(false, binding);
		// Label serves as the first signature component and the given signature as the second.
		return verifier.Verify(data, new BigNumber(Base32Codec.Encode(label)), new BigNumber(Base32Codec.Encode(signature)));
	}

	public string GetMachineId()
	{
		// Restricted runtimes throw before any WMI query.
		if (IsRestrictedRuntime())
		{
			throw new PlatformNotSupportedException(ResourceStrings.GetString(-903198407));
		}
		// Cached after the first success; only the first instance returned is read, and an empty
		// result throws.
		if (machineId == null)
		{
			ManagementClass managementClass = new ManagementClass(ResourceStrings.GetString(-903194673));
			foreach (ManagementObject managementObject in managementClass.GetInstances())
			{
				machineId = managementObject.Properties[ResourceStrings.GetString(-903194631)].Value.ToString();
				break;
			}
			if (machineId == null)
			{
				throw new OperationException(ResourceStrings.GetString(-903194729));
			}
		}
		return machineId;
	}

	public byte[] ComputeSha1(byte[] data)
	{
		SHA1CryptoServiceProvider sHA1CryptoServiceProvider = new SHA1CryptoServiceProvider();
		return sHA1CryptoServiceProvider.ComputeHash(data);
	}
}
