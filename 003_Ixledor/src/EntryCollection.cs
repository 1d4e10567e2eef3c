/*
 * Base for ProviderInfo types that hold an ordered ArrayList of Record entries, which subclasses
 * fill through Add. Equality first compares counts and then walks both enumerators in step. The
 * hash XORs the hashes of the non-null entries, and ToString delegates to SequenceFormatter.
 */
using System.Collections;

internal abstract class EntryCollection : ProviderInfo, IEnumerable
{
    private readonly ArrayList entries;

    protected internal EntryCollection(int capacity)
    {
        entries = new ArrayList(capacity);
    }

    public int GetCount()
    {
        return entries.Count;
    }

    public IEnumerator GetEnumerator()
    {
        return entries.GetEnumerator();
    }

    protected internal void Add(Record entry)
    {
        entries.Add(entry);
    }

    protected override bool EqualsCore(ProviderInfo other)
    {
        EntryCollection collection = other as EntryCollection;
        if (collection == null)
        {
            return false;
        }
        if (GetCount() != collection.GetCount())
        {
            return false;
        }

        IEnumerator mine = GetEnumerator();
        IEnumerator theirs = collection.GetEnumerator();
        while (mine.MoveNext() && theirs.MoveNext())
        {
            // Each entry of this collection is converted with ToSequence() and compared with the
            // other collection's raw element, so the result depends on how the ProviderInfo type
            // returned by ToSequence implements Equals against that element.
            if (!((Record)mine.Current).ToSequence().Equals(theirs.Current))
            {
                return false;
            }
        }
        return true;
    }

    protected override int HashCodeCore()
    {
        int hash = 0;
        foreach (object entry in this)
        {
            if (entry != null)
            {
                // XOR makes the hash independent of order, and two entries with equal hashes
                // cancel each other out.
                hash ^= entry.GetHashCode();
            }
        }
        return hash;
    }

    public override string ToString()
    {
        return SequenceFormatter.FormatSequence(entries);
    }
}
