/*
 * Produces a byte array for an index and flag by building a new LoaderState on every call and
 * passing both values to its cit method.
 */
namespace Ixledor
{
    internal sealed partial class BlobLoader
    {
        public BlobLoader()
        {
        }

        public byte[] LoadBytes(int index, bool flag)
        {
            return new LoaderState().cit(index, flag);
        }

        private sealed partial class LoaderState
        {
            private volatile int progress;
            private volatile bool finished;

            public LoaderState()
            {
            }
        }
    }
}
