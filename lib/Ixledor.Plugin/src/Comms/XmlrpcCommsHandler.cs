using System.Net;
using CookComputing.XmlRpc;

namespace Ixledor.Plugin.Comms
{
    /// <summary>
    /// A handler that answers XML-RPC calls with its own methods: the [XmlRpcMethod] names of the
    /// contract interfaces it implements.
    /// </summary>
    public abstract class XmlrpcCommsHandler : ICommsHandler
    {
        public abstract string Name { get; }

        public abstract string Description { get; }

        public virtual void HttpRequest(HttpListenerRequest request, HttpListenerResponse response)
        {
            response.ContentType = "text/xml";
            XmlRpcServer.Invoke(this, request.InputStream, response.OutputStream);
        }
    }
}
