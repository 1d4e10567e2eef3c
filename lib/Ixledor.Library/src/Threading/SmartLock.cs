using System;
using System.Threading;

namespace Ixledor.Library.Threading
{
    /// <summary>
    /// A named lock on an object for a using block. With a timeout, a lock that is not had in time
    /// throws TimeoutException naming the lock, rather than waiting for ever.
    /// </summary>
    public sealed class SmartLock : IDisposable
    {
        private readonly object target;
        private bool held;

        public SmartLock(string name, object target) : this(name, target, Timeout.Infinite)
        {
        }

        public SmartLock(string name, object target, int timeout)
        {
            this.target = target;
            Monitor.TryEnter(target, timeout, ref held);
            if (!held)
            {
                throw new TimeoutException("Lock not acquired in " + timeout + " ms: " + name);
            }
        }

        public void Dispose()
        {
            if (held)
            {
                held = false;
                Monitor.Exit(target);
            }
        }
    }
}
