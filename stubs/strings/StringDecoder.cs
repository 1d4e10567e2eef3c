// Stand-in for 001's obfuscator string accessor StringDecoder (GetString); the real decoder,
// 001_Analytics/src/StringDecoder.cs, stays out of the build. This one decodes nothing and returns
// the token "s" + id for every id, so a hidden command word is typed as its token and the same id
// always gives the same text.
using System.Globalization;

internal static class StringDecoder
{
	public static string GetString(int id)
	{
		return "s" + id.ToString(CultureInfo.InvariantCulture);
	}
}
