/*
 * An ordered, growable list of Record items that keeps insertion order and duplicates. The
 * constructor and AddAll add items the same way, and a null array passed to either throws.
 */
using System.Collections;

internal sealed class RecordSet : IEnumerable
{
    private readonly ArrayList records = new ArrayList();

    public RecordSet(params Record[] items)
    {
        AddAll(items);
    }

    public int GetCount()
    {
        return records.Count;
    }

    public IEnumerator GetEnumerator()
    {
        return records.GetEnumerator();
    }

    public void AddAll(Record[] items)
    {
        foreach (Record item in items)
        {
            records.Add(item);
        }
    }
}
