/// <summary>
/// Splits text on '.' one segment at a time. position marks where the next segment starts and
/// becomes -1 after the last one, after which NextSegment returns null.
/// </summary>
internal sealed class SegmentReader
{
    private readonly string text;

    private int position;

    public SegmentReader(string text)
    {
        this.text = text;
    }

    public bool HasMore()
    {
        return position != -1;
    }

    public string NextSegment()
    {
        if (position == -1)
        {
            return null;
        }

        int end = text.IndexOf('.', position);
        if (end == -1)
        {
            // A trailing dot gives a final empty segment: "a.b." returns "a", then "b", then "".
            string last = text.Substring(position);
            position = -1;
            return last;
        }

        string segment = text.Substring(position, end - position);
        position = end + 1;
        return segment;
    }
}
