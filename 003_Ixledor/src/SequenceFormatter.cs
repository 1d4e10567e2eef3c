/*
 * Joins the string forms of items with a separator between them, after an opening prefix and
 * before a closing ']'. Empty input gives only the prefix and the bracket, and a null item throws
 * when ToString is called on it.
 */
using System.Collections;
using System.Text;

internal sealed class SequenceFormatter
{
    public static string FormatSequence(IEnumerable items)
    {
        StringBuilder builder = new StringBuilder(StringDecoder.Decode(1035195448));
        IEnumerator enumerator = items.GetEnumerator();
        if (enumerator.MoveNext())
        {
            builder.Append(enumerator.Current.ToString());
            while (enumerator.MoveNext())
            {
                builder.Append(StringDecoder.Decode(1035178766));
                builder.Append(enumerator.Current.ToString());
            }
        }
        builder.Append(']');
        return builder.ToString();
    }
}
