// Stand-in for 002's obfuscator string accessor StringLookup (cla, Get and GetString share one
// table). The real one decodes hidden strings; this one decodes nothing and returns the token
// "s" + id for every id, so the same id always gives the same text.
using System.Globalization;

internal static class StringLookup
{
	public static string cla(int id)
	{
		return "s" + id.ToString(CultureInfo.InvariantCulture);
	}

	public static string Get(int id)
	{
		return cla(id);
	}

	public static string GetString(int id)
	{
		return cla(id);
	}
}
