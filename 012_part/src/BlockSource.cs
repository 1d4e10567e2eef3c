using System.Collections;

/// <summary>
/// Keeps blocks in insertion order, and AddRange appends after those already held.
/// </summary>
internal sealed class BlockSource : IEnumerable {
    private readonly ArrayList items = new ArrayList();

    public BlockSource(params Block[] blocks) {
        AddRange(blocks);
    }

    public int Count() {
        return items.Count;
    }

    public IEnumerator GetEnumerator() {
        return items.GetEnumerator();
    }

    public void AddRange(Block[] blocks) {
        foreach (Block block in blocks)
            items.Add(block);
    }
}
