using System;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class Kind : ElementBase
{
	private readonly string _value;

	public Kind(string value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-903208845));
		}
		// The value must match the resource pattern, otherwise FormatException names it.
		if (!pattern.IsMatch(value))
		{
			throw new FormatException(ResourceStrings.GetString(-903208840) + value + ResourceStrings.GetString(-903208854));
		}
		this._value = value;
	}

	private static readonly Regex pattern = new Regex(ResourceStrings.GetString(-903208936));

	protected override bool IsSameAs(ElementBase value)
	{
		Kind kind = value as Kind;
		return kind != null && this._value.Equals(kind._value);
	}

	protected override int GetRank()
	{
		return this._value.GetHashCode();
	}

	internal override void Write(Writer encoder)
	{
		DotTokenizer tokenizer = new DotTokenizer(this._value);
		MemoryStream memoryStream = new MemoryStream();
		Writer innerWriter = new Writer(memoryStream);
		// Needs at least two numeric arcs; int.Parse throws on anything else.
		int num = int.Parse(tokenizer.NextSegment());
		int num2 = int.Parse(tokenizer.NextSegment());
		// The first two arcs share one field, e.g. "1.2" gives 42.
		this.WriteField(memoryStream, (long)(num * 40 + num2));
		while (tokenizer.HasMore())
		{
			string text = tokenizer.NextSegment();
			// Arcs of 18 or more digits may overflow long, so they go through BigNumber.
			if (text.Length < 18)
			{
				this.WriteField(memoryStream, long.Parse(text));
			}
			else
			{
				this.WriteField(memoryStream, new BigNumber(text));
			}
		}
		innerWriter.Close();
		// Tag 6 marks an object identifier; MemoryStream.ToArray still works after the stream is
		// closed.
		encoder.WriteTagged(6, memoryStream.ToArray());
	}

	public override string ToString()
	{
		return this._value;
	}

	private void WriteField(Stream outputStream, BigNumber value)
	{
		// Seven bits per byte, rounded up, e.g. 8 bits need 2 bytes; zero is written as a single 0
		// byte.
		int num = (value.BitLength() + 6) / 7;
		if (num == 0)
		{
			outputStream.WriteByte(0);
			return;
		}
		BigNumber bigNumber = value;
		byte[] array = new byte[num];
		for (int i = num - 1; i >= 0; i--)
		{
			array[i] = (byte)(bigNumber.IntValue() & 0x7F | 0x80);
			bigNumber = bigNumber.ShiftRight(7);
		}
		// Clears the continuation bit on the last byte only.
		array[num - 1] = (byte)(array[num - 1] & 0x7F);
		outputStream.Write(array, 0, array.Length);
	}

	private void WriteField(Stream outputStream, long value)
	{
		// Each threshold is a power of 128, so the nested checks write the highest groups first,
		// all with bit 7 set, e.g. 300 gives 0x82 then 0x2C.
		if (value >= 128L)
		{
			if (value >= 16384L)
			{
				if (value >= 2097152L)
				{
					if (value >= 268435456L)
					{
						if (value >= 34359738368L)
						{
							if (value >= 4398046511104L)
							{
								if (value >= 562949953421312L)
								{
									if (value >= 72057594037927936L)
									{
										outputStream.WriteByte((byte)(value >> 56 | 0x80L));
									}
									outputStream.WriteByte((byte)(value >> 49 | 0x80L));
								}
								outputStream.WriteByte((byte)(value >> 42 | 0x80L));
							}
							outputStream.WriteByte((byte)(value >> 35 | 0x80L));
						}
						outputStream.WriteByte((byte)(value >> 28 | 0x80L));
					}
					outputStream.WriteByte((byte)(value >> 21 | 0x80L));
				}
				outputStream.WriteByte((byte)(value >> 14 | 0x80L));
			}
			outputStream.WriteByte((byte)(value >> 7 | 0x80L));
		}
		// The last group has bit 7 clear.
		outputStream.WriteByte((byte)(value & 0x7FL));
	}
}
