using System.Threading;

namespace LibThreading
{
    /// <summary>
    /// A named worker thread, set up the way System.Threading.Thread is: properties first, then
    /// Start.
    /// </summary>
    public class TrackedThread
    {
        private readonly Thread thread;

        public TrackedThread(ThreadStart start)
        {
            thread = new Thread(start);
        }

        public bool IsBackground
        {
            get { return thread.IsBackground; }
            set { thread.IsBackground = value; }
        }

        public string Name
        {
            get { return thread.Name; }
            set { thread.Name = value; }
        }

        public void Start()
        {
            thread.Start();
        }
    }
}
