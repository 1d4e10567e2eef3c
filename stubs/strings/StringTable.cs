// Stand-in for the obfuscator's string accessor StringTable of the command-line client (012), known
// under three names. The real one decodes hidden strings; this one decodes nothing and returns the
// token "s" + id for every id, so a hidden command word is typed as its token and the same id
// always gives the same text.
using System.Globalization;

internal static class StringTable
{
	public static string yv(int id)
	{
		return "s" + id.ToString(CultureInfo.InvariantCulture);
	}

	public static string Get(int id)
	{
		return yv(id);
	}

	public static string DecodeString(int id)
	{
		return yv(id);
	}
}
