using log4net;

namespace Ixledor.UiElements
{
    /// <summary>
    /// Base of a view that follows the service's clients: the service's events reach it through
    /// these handlers. Work on the client views is serialised on IxledorCloudClientSyncRoot.
    /// </summary>
    public abstract class ClientModel
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(ClientModel));

        protected readonly object IxledorCloudClientSyncRoot = new object();

        public abstract void OnStarted();

        public abstract void OnStopped();

        public abstract void OnError(string message);
    }
}
