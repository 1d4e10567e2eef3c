// Stand-in for the obfuscator string accessor StringResolver of 005 (GetString) and 013 (Lookup). The real one decodes
// hidden strings; this one decodes nothing and returns the token "s" + id for every id, so an
// option word is typed as its token and the same id always gives the same text.
using System.Globalization;

internal static class StringResolver
{
	public static string GetString(int id)
	{
		return "s" + id.ToString(CultureInfo.InvariantCulture);
	}

	public static string Lookup(int id)
	{
		return GetString(id);
	}
}
