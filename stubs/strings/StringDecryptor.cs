// Stand-in for the obfuscator's string accessor StringDecryptor (GetString in 014; Decrypt and
// aca in 002). The real one decodes hidden strings; this one decodes nothing and returns the token
// "s" + id for every id, so a hidden command word is typed as its token and the same id always
// gives the same text.
using System.Globalization;

internal static class StringDecryptor
{
	public static string GetString(int id)
	{
		return "s" + id.ToString(CultureInfo.InvariantCulture);
	}

	public static string Decrypt(int id)
	{
		return GetString(id);
	}

	public static string aca(int id)
	{
		return GetString(id);
	}
}
