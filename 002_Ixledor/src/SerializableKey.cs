/*
 * Base class for keys that expose a ComparableNode through GetItem and can be turned into bytes.
 * Equals and GetHashCode are sealed and both defer to that node, so this key equals any
 * IItemSource whose node IsSameAs its own. SerializeToBytes uses ObjectWriter for the looked-up
 * default encoding and StreamObjectWriter for any other encoding. The parameterless form returns
 * null on an IOException.
 */
using System.IO;

internal abstract class SerializableKey : IItemSource
{
    public abstract ComparableNode GetItem();

    public sealed override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
        {
            return true;
        }
        IItemSource other = obj as IItemSource;
        if (other == null)
        {
            return false;
        }
        // GetItem is called afresh on both sides for each comparison, and identical node
        // references short-circuit to true.
        ComparableNode mine = GetItem();
        ComparableNode theirs = other.GetItem();
        if (ReferenceEquals(mine, theirs))
        {
            return true;
        }
        return mine.IsSameAs(theirs);
    }

    public byte[] SerializeToBytes()
    {
        try
        {
            return SerializeToBytes(StringLookup.Get(1249663950));
        }
        catch (IOException)
        {
            return null;
        }
    }

    public byte[] SerializeBinary()
    {
        MemoryStream stream = new MemoryStream();
        new StreamObjectWriter(stream).WriteObject(this);
        return stream.ToArray();
    }

    public byte[] SerializeToBytes(string encoding)
    {
        if (encoding.Equals(StringLookup.Get(1249663950)))
        {
            MemoryStream stream = new MemoryStream();
            new ObjectWriter(stream).WriteObject(this);
            return stream.ToArray();
        }
        return SerializeBinary();
    }

    public sealed override int GetHashCode()
    {
        return GetItem().ComputeHash();
    }
}
