using Ixledor.ServiceComms.IxledorNOWServiceClient;
using log4net;

namespace Ixledor.UiElements
{
    /// <summary>
    /// The side that hands the service's client events to a ClientModel, as it is given at
    /// construction.
    /// </summary>
    public interface IIxledorCloudClientHandler
    {
    }

    /// <summary>
    /// Base of a view that follows the service's clients: the service's events reach it through
    /// these handlers. Work on the client views is serialised on IxledorCloudClientSyncRoot.
    /// Name is the view's title, handler the side that feeds it.
    /// </summary>
    public abstract class ClientModel
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(ClientModel));

        protected readonly object IxledorCloudClientSyncRoot = new object();

        protected ClientModel(string name, IIxledorCloudClientHandler handler)
        {
            Name = name;
            Handler = handler;
        }

        public string Name { get; private set; }

        protected IIxledorCloudClientHandler Handler { get; private set; }

        public abstract void OnStarted();

        public abstract void OnStopped();

        public abstract void OnError(string message);

        public abstract void OnClientUpdated(IxledorNOWClientData client);

        public abstract void OnClientRemoved(IxledorNOWClientData client);
    }
}
