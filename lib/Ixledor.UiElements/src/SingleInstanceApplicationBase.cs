using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// Runs an application once per user. The first Run takes a lock on a file named after the
    /// channel, the object name and the user, in the given folder (null: the temp folder), listens
    /// on a loopback port and writes that port into the file. A later Run finds the file locked,
    /// reads the port, sends its arguments there and returns. The first instance handles its own
    /// arguments and each set it receives with handleArguments, on its UI thread, and runs the
    /// message loop while it has a client object. The file lock is an OS lock (fcntl on Mono,
    /// LockFile on Windows), so it holds across processes and is released when the process ends.
    /// </summary>
    public abstract class SingleInstanceApplicationBase<T> where T : class, new()
    {
        protected delegate void dummyDelegate();

        /// <summary>
        /// The object the arguments act on, made by CreateClientObject in the first instance.
        /// </summary>
        protected T clientObject;

        // The lock sits past the port text: on Windows a locked range cannot be read by others.
        private const long LockOffset = 1024;
        private readonly string path;
        private FileStream lockFile;
        private TcpListener listener;
        private Control uiThread;

        protected SingleInstanceApplicationBase(string channelName, string objectName, string folder)
        {
            path = Path.Combine(folder ?? Path.GetTempPath(), channelName + "." + objectName + "." + Environment.UserName);
        }

        public void Run(string[] args)
        {
            lockFile = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                lockFile.Lock(LockOffset, 1);
            }
            catch (IOException)
            {
                lockFile.Dispose();
                SendToFirstInstance(args);
                return;
            }
            try
            {
                // A window made on this thread, so received arguments can be handed to it.
                uiThread = new Control();
                GC.KeepAlive(uiThread.Handle);
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                byte[] port = Encoding.ASCII.GetBytes(((IPEndPoint)listener.LocalEndpoint).Port.ToString());
                lockFile.SetLength(0);
                lockFile.Write(port, 0, port.Length);
                lockFile.Flush();
                Thread thread = new Thread(new ThreadStart(Listen));
                thread.IsBackground = true;
                thread.Name = "SingleInstanceListener";
                thread.Start();

                handleArguments(args);
                if (clientObject != null)
                {
                    Application.Run();
                }
            }
            finally
            {
                if (listener != null)
                {
                    listener.Stop();
                }
                lockFile.Dispose();
            }
        }

        /// <summary>
        /// Handles the arguments of a start; the base only makes sure the client object exists.
        /// </summary>
        protected virtual void handleArguments(string[] args)
        {
            CreateClientObject();
        }

        protected void CreateClientObject()
        {
            if (clientObject == null)
            {
                clientObject = new T();
            }
        }

        private void Listen()
        {
            while (true)
            {
                string[] args;
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (BinaryReader reader = new BinaryReader(client.GetStream(), Encoding.UTF8))
                    {
                        args = new string[reader.ReadInt32()];
                        for (int i = 0; i < args.Length; i++)
                        {
                            args[i] = reader.ReadString();
                        }
                    }
                }
                catch (SocketException)
                {
                    // The listener was stopped: the first instance is ending.
                    return;
                }
                catch (Exception)
                {
                    // A broken message is dropped; the next start is served as usual.
                    continue;
                }
                try
                {
                    uiThread.BeginInvoke(new dummyDelegate(() => handleArguments(args)));
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The first instance writes its port just after taking the lock, so the port is read
        /// again for up to ten seconds until a connection succeeds.
        /// </summary>
        private void SendToFirstInstance(string[] args)
        {
            for (int attempt = 0; attempt < 100; attempt++)
            {
                try
                {
                    int port;
                    using (StreamReader portReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        port = int.Parse(portReader.ReadToEnd().Trim());
                    }
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        using (BinaryWriter writer = new BinaryWriter(client.GetStream(), Encoding.UTF8))
                        {
                            writer.Write(args.Length);
                            foreach (string arg in args)
                            {
                                writer.Write(arg ?? string.Empty);
                            }
                        }
                    }
                    return;
                }
                catch (Exception)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
