// Stand-in for 005's obfuscator string accessor StringResolver (GetString). The real one decodes
// hidden strings; this one decodes nothing and returns the token "s" + id for every id, so an
// option word is typed as its token and the same id always gives the same text.
using System.Globalization;

internal static class StringResolver
{
	public static string GetString(int id)
	{
		return "s" + id.ToString(CultureInfo.InvariantCulture);
	}
}
