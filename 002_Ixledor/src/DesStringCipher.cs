/*
 * Encrypts and decrypts ASCII strings with DES, using the key and IV held in static fields.
 * DecryptDate parses the decrypted text as a DateTime. EncryptValue formats a value in invariant
 * culture, adds a lookup-string prefix and then encrypts it.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

internal static class DesStringCipher
{
	private static readonly byte[] iv = new byte[]
	{
		0,
		0,
		0,
		0,
		0,
		0,
		0,
		0
	};

	private static readonly byte[] key = new byte[]
	{
		1,
		2,
		3,
		4,
		5,
		6,
		7,
		8
	};

	public static string Decrypt(byte[] A_0)
	{
		DESCryptoServiceProvider desCryptoServiceProvider = new DESCryptoServiceProvider();
		desCryptoServiceProvider.Key = DesStringCipher.key;
		desCryptoServiceProvider.IV = DesStringCipher.iv;
		// The provider's default mode and padding apply, so the ciphertext length must match what
		// Encrypt produced.
		byte[] array = desCryptoServiceProvider.CreateDecryptor().TransformFinalBlock(A_0, 0, A_0.Length);
		// Bytes outside ASCII decode as '?'.
		return Encoding.ASCII.GetString(array);
	}

	public static DateTime DecryptDate(byte[] A_0)
	{
		string text = DesStringCipher.Decrypt(A_0);
		CultureInfo cultureInfo = CultureInfo.CurrentCulture;
		// A leading 'I' is stripped and invariant-culture parsing is used; any other text is
		// parsed with the current culture. Empty decrypted text makes text[0] throw.
		if (text[0] == 'I')
		{
			text = text.Substring(1);
			cultureInfo = CultureInfo.InvariantCulture;
		}
		return DateTime.Parse(text, cultureInfo);
	}

	public static byte[] Encrypt(string A_0)
	{
		DESCryptoServiceProvider desCryptoServiceProvider = new DESCryptoServiceProvider();
		desCryptoServiceProvider.Key = DesStringCipher.key;
		desCryptoServiceProvider.IV = DesStringCipher.iv;
		byte[] bytes = Encoding.ASCII.GetBytes(A_0);
		return desCryptoServiceProvider.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
	}

	public static byte[] EncryptValue(IConvertible A_0)
	{
		// The lookup prefix goes before the invariant-culture text, and DecryptDate checks only
		// whether that text starts with 'I'.
		return DesStringCipher.Encrypt(StringLookup.Get(1249676768) + A_0.ToString(CultureInfo.InvariantCulture));
	}
}
