using System.Net;

namespace Ixledor.Plugin.Comms
{
    /// <summary>
    /// A handler that the service's comms host serves on its loopback HTTP port, under the path
    /// of its Name (http://127.0.0.1:9330/Name/...).
    /// </summary>
    public interface ICommsHandler
    {
        /// <summary>Answers one request; the host closes the response afterwards.</summary>
        void HttpRequest(HttpListenerRequest request, HttpListenerResponse response);

        string Name { get; }

        string Description { get; }
    }
}
