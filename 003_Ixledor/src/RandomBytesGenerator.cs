/*
 * Serves bytes from a pool that is refilled by one request to the source whenever it runs dry, all
 * under a lock on the instance. Seeding goes straight to the source and empties the pool, so later
 * bytes come from the newly seeded source.
 */
using System;

internal sealed class RandomBytesGenerator : IBufferWriter {
    private readonly IBufferWriter source;

    private readonly byte[] pool;

    private int available;

    public RandomBytesGenerator(IBufferWriter source, int depth) {
        if (source == null)
            throw new ArgumentNullException("source");
        if (depth < 2)
            throw new ArgumentException("depth must be greater than 1", "depth");
        this.source = source;
        pool = new byte[depth];
    }

    public void Write(byte[] seed) {
        lock (this) {
            available = 0;
            source.Write(seed);
        }
    }

    public void Write(long seed) {
        lock (this) {
            available = 0;
            source.Write(seed);
        }
    }

    public void SendBlock(byte[] bytes) {
        Fill(bytes, 0, bytes.Length);
    }

    public void Write(byte[] bytes, int start, int length) {
        Fill(bytes, start, length);
    }

    private void Fill(byte[] bytes, int start, int length) {
        lock (this) {
            int filled = 0;
            while (filled < length) {
                if (available < 1) {
                    source.Write(pool, 0, pool.Length);
                    available = pool.Length;
                }
                // Bytes are taken from the end of the pool backward: with depth 4 and a 6-byte
                // request, pool[3] down to pool[0] are used, the pool is refilled, then pool[3]
                // and pool[2].
                bytes[start + filled++] = pool[--available];
            }
        }
    }
}
