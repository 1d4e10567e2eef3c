using System.Collections;

internal abstract class BlockListBase : CommandBase, IEnumerable {
    private readonly ArrayList items;

    protected internal BlockListBase(int capacity) {
        items = new ArrayList(capacity);
    }

    public int Count() {
        return items.Count;
    }

    public IEnumerator GetEnumerator() {
        return items.GetEnumerator();
    }

    protected internal void Add(Block block) {
        items.Add(block);
    }

    protected override bool MatchesOther(CommandBase other) {
        var otherList = other as BlockListBase;
        if (otherList == null)
            return false;
        // Counts are checked first so the lockstep loop ends on both lists together.
        if (Count() != otherList.Count())
            return false;
        IEnumerator mine = GetEnumerator();
        IEnumerator theirs = otherList.GetEnumerator();
        while (mine.MoveNext() && theirs.MoveNext()) {
            // Our element is encoded before comparing, while the other list's element is compared
            // as stored.
            if (!((Block)mine.Current).ToEncodedValue().Equals(theirs.Current))
                return false;
        }
        return true;
    }

    protected override int Code() {
        // XOR ignores order and skips nulls, and equal elements cancel, so [a, a] hashes to 0.
        int hash = 0;
        foreach (object item in this) {
            if (item != null)
                hash ^= item.GetHashCode();
        }
        return hash;
    }

    public override string ToString() {
        return ListFormatter.FormatList(items);
    }
}
