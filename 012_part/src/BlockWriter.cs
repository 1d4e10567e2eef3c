/*
 * Writes tag-length-value records to the wrapped stream, using the ASN.1 DER definite length form.
 * WriteObject lets a Block serialize itself through this writer, and writes an ASN.1 NULL when
 * given null.
 */
using System.IO;

internal class BlockWriter : StreamWrapper
{
    public BlockWriter(Stream stream) : base(stream)
    {
    }



    internal void WriteTagged(int tagNumber, byte[] tag)
    {
        this.WriteByte((byte) tagNumber);
        this.WriteLength(tag.Length);
        this.Write(tag, 0, tag.Length);
    }

    private void WriteLength(int length)
    {
        // Lengths of 128 and up are written as 0x80 plus a byte count, then the length in
        // big-endian bytes; 300 gives 0x82 0x01 0x2C.
        if (length >= 0x80)
        {
            int num = 1;
            uint num2 = (uint) length;
            while ((num2 = num2 >> 8) != 0)
            {
                num++;
            }
            this.WriteByte((byte) (num | 0x80));
            for (int i = (num - 1) * 8; i >= 0; i -= 8)
            {
                this.WriteByte((byte) (length >> i));
            }
        }
        else
        {
            this.WriteByte((byte) length);
        }
    }

    protected void WriteNull()
    {
        this.WriteByte((byte) 5);
        this.WriteByte((byte) 0);
    }

    public virtual void WriteObject(Block block)
    {
        if (block == null)
        {
            this.WriteNull();
        }
        else
        {
            block.Self().Write(this);
        }
    }
}
