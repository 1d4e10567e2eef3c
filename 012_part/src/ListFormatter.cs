using System.Collections;
using System.Text;

internal sealed class ListFormatter {
    /// <summary>
    /// The separator goes only between elements, so an empty list yields the opening text followed
    /// directly by ']'.
    /// </summary>
    public static string FormatList(IEnumerable items) {
        var builder = new StringBuilder(StringTable.Get(2140611952));
        IEnumerator enumerator = items.GetEnumerator();
        if (enumerator.MoveNext()) {
            builder.Append(enumerator.Current.ToString());
            while (enumerator.MoveNext()) {
                builder.Append(StringTable.Get(2140631117));
                builder.Append(enumerator.Current.ToString());
            }
        }
        builder.Append(']');
        return builder.ToString();
    }
}
