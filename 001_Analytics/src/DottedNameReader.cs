/*
 * Hands out the dot-separated segments of a string one at a time, keeping the start of the next
 * segment. A position of -1 means the last segment has already been returned.
 */
using System;

internal sealed class DottedNameReader
{
	private readonly string text;

	private int position;

	public DottedNameReader(string name)
		: base()
	{
		text = name;
	}

	public bool HasMore()
	{
		return position != -1;
	}

	public string ReadSegment()
	{
		if (position == -1)
		{
			return null;
		}
		int dot = text.IndexOf('.', position);
		if (dot == -1)
		{
			string last = text.Substring(position);
			position = -1;
			return last;
		}
		// For "a..b" this yields "a", then an empty string, then "b". A name with no dot comes
		// back whole on the first call.
		string result = text.Substring(position, dot - position);
		position = dot + 1;
		return result;
	}
}
