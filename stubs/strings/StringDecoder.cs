// Stand-in for the obfuscator string accessor StringDecoder: 001's GetString (the real decoder,
// 001_Analytics/src/StringDecoder.cs, stays out of the build) and 003's Decode and als. This one
// decodes nothing and returns the token "s" + id for every id, so a hidden command word is typed
// as its token and the same id always gives the same text.
using System.Globalization;

internal static class StringDecoder
{
	public static string GetString(int id)
	{
		return "s" + id.ToString(CultureInfo.InvariantCulture);
	}

	public static string Decode(int id)
	{
		return GetString(id);
	}

	public static string als(int id)
	{
		return GetString(id);
	}
}
