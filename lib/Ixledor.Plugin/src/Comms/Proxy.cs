namespace Ixledor.Plugin.Comms
{
    /// <summary>XML-RPC clients of the handlers the service serves on its loopback port.</summary>
    public class Proxy
    {
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Proxy));

        public static T GetProxyFor<T>(string name)
        {
            return GetProxyFor<T>("127.0.0.1", 9330, name);
        }

        /// <summary>
        /// Builds an XML-RPC client for interface T at http://address:port/name, each call timing
        /// out after 5000 ms. On failure it logs the error and returns default(T).
        /// </summary>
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
                return default(T);
            }
        }
    }
}
