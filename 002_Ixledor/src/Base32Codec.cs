using System;
using System.Text;

/// <summary>
/// Base32 text for serials: bytes as a big-endian bit stream, five bits a character, no padding.
/// Numbers (days in a serial) are seven digits, least significant first, so a short prefix keeps
/// the low digits.
/// </summary>
internal static class Base32Codec
{
    public static readonly string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

    public static string EncodeToString(byte[] data)
    {
        StringBuilder text = new StringBuilder();
        int buffer = 0, bits = 0;
        foreach (byte value in data)
        {
            buffer = (buffer << 8) | value;
            bits += 8;
            while (bits >= 5)
            {
                bits -= 5;
                text.Append(Alphabet[(buffer >> bits) & 31]);
            }
        }
        if (bits > 0)
        {
            text.Append(Alphabet[(buffer << (5 - bits)) & 31]);
        }
        return text.ToString();
    }

    /// <summary>Throws FormatException for a character outside the alphabet (case is ignored).</summary>
    public static byte[] DecodeToBytes(string text)
    {
        byte[] data = new byte[text.Length * 5 / 8];
        int buffer = 0, bits = 0, index = 0;
        foreach (char c in text.ToUpperInvariant())
        {
            buffer = (buffer << 5) | Digit(c);
            bits += 5;
            if (bits >= 8)
            {
                bits -= 8;
                data[index++] = (byte)(buffer >> bits);
            }
        }
        return data;
    }

    public static string EncodeNumber(int number)
    {
        StringBuilder text = new StringBuilder();
        uint value = unchecked((uint)number);
        for (int i = 0; i < 7; i++)
        {
            text.Append(Alphabet[(int)(value & 31)]);
            value >>= 5;
        }
        return text.ToString();
    }

    public static double DecodeToNumber(string text)
    {
        double number = 0, scale = 1;
        foreach (char c in text.ToUpperInvariant())
        {
            number += Digit(c) * scale;
            scale *= 32;
        }
        return number;
    }

    private static int Digit(char c)
    {
        int digit = Alphabet.IndexOf(c);
        if (digit < 0)
        {
            throw new FormatException("Not a Base32 character: " + c);
        }
        return digit;
    }
}
