/*
 * Creates XML-RPC client proxies: XmlRpcProxyGen generates an implementation of interface T aimed
 * at the given address, port and service name, with a 5000 ms timeout; the short overload uses the
 * loopback address and port 9330.
 */
namespace Ixledor.Switchboard
{
    public class Proxy
    {
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Proxy));

        public static T GetProxyFor<T>(string name)
        {
            return GetProxyFor<T>("127.0.0.1", 9330, name);
        }

        public static T GetProxyFor<T>(string address, int port, string name)
        {
            try
            {
                T proxy = CookComputing.XmlRpc.XmlRpcProxyGen.Create<T>();
                var rpcProxy = (CookComputing.XmlRpc.IXmlRpcProxy)proxy;
                rpcProxy.Url = "http://" + address + ":" + port + "/" + name;
                rpcProxy.Timeout = 5000;
                return proxy;
            }
            catch (System.Exception ex)
            {
                log.Error("could not make comms proxy", ex);
                // Creation failures are logged and return null when T is an interface, so callers
                // must check before use.
                return default(T);
            }
        }
    }
}
