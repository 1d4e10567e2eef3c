/*
 * Stores bytes as characters in a SecureString, each shifted up by one. ReadByteAt copies the
 * whole string into unmanaged memory, reads one character and zero-frees the copy. TransformByte
 * writes a byte at any index and pads any gap with encoded zeros.
 */
using System.Security;
using System.Runtime.InteropServices;
using System;

internal sealed class SecureStringBuffer : IByteTransformer, IDisposable
{
    private SecureString buffer = new SecureString();

    public SecureStringBuffer()
    {
    }

    public int GetLength()
    {
        return this.buffer.Length;
    }

    public IByteTransformer CreateEmpty()
    {
        return new SecureStringBuffer();
    }

    public void ReadByteAt(int index, out byte value)
    {
        if ((index < 0) || (index >= this.GetLength()))
        {
            throw new ArgumentOutOfRangeException();
        }
        char ch = '\0';
        IntPtr zero = IntPtr.Zero;
        try
        {
            zero = Marshal.SecureStringToGlobalAllocUnicode(this.buffer);
            // Each Unicode character takes two bytes, so index i is read at byte offset 2 * i.
            ch = (char) Marshal.ReadInt16(zero, index * 2);
            value = Decode(ch, index);
        }
        finally
        {
            VolatileHelper.CopyVolatile(ref ch);
            if (zero != IntPtr.Zero)
            {
                Marshal.ZeroFreeGlobalAllocUnicode(zero);
            }
        }
    }

    public void TransformByte(int index, ref byte value)
    {
        int length = this.buffer.Length;
        // A gap is filled first: with length 2 and index 4, encoded zeros go at 2 and 3 before the
        // value is appended at 4.
        while (length < index)
        {
            this.buffer.AppendChar(Encode(0, length));
            length++;
        }
        if (length > index)
        {
            this.buffer.SetAt(index, Encode(value, index));
        }
        else
        {
            this.buffer.AppendChar(Encode(value, length));
        }
    }

    private static char Encode(byte value, int index)
    {
        // Byte 255 becomes char 256, so every byte fits and decodes back exactly.
        return (char) (value + 1);
    }

    private static byte Decode(char value, int index)
    {
        return (byte) (value - 1);
    }

    public void Clear()
    {
        this.buffer.Clear();
    }

    public void Dispose()
    {
        this.buffer.Dispose();
        this.buffer = null;
    }
}
