using System.Collections;
using System.Text;

internal sealed class ListFormatter
{
	public static string FormatList(IEnumerable values)
	{
		// The separator goes only between items, so an empty sequence yields just the prefix and
		// the closing bracket.
		StringBuilder stringBuilder = new StringBuilder(ResourceStrings.GetString(-903196667));
		IEnumerator enumerator = values.GetEnumerator();
		if (enumerator.MoveNext())
		{
			stringBuilder.Append(enumerator.Current.ToString());
			while (enumerator.MoveNext())
			{
				stringBuilder.Append(ResourceStrings.GetString(-903213242));
				stringBuilder.Append(enumerator.Current.ToString());
			}
		}
		stringBuilder.Append(']');
		return stringBuilder.ToString();
	}
}
