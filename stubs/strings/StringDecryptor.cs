// Stand-in for the obfuscator's string accessor StringDecryptor. The real one decodes hidden
// strings; this one decodes nothing and returns the token "s" + id for every id, so a hidden
// command word is typed as its token and the same id always gives the same text.
using System.Globalization;

internal static class StringDecryptor
{
	public static string GetString(int id)
	{
		return "s" + id.ToString(CultureInfo.InvariantCulture);
	}
}
