/*
 * Declares the switchd_api calls as an XML-RPC interface and builds HTTP client proxies for it, or
 * for any other attributed interface, through CookComputing.XmlRpc's proxy generator. Callers get
 * a proxy from GetProxyFor; each interface call then becomes an XML-RPC request to the URL set
 * there. If building the proxy throws, the error is logged and the caller receives default(T).
 */
using System;
using CookComputing.XmlRpc;
using log4net;

namespace Ixledor.Switchboard
{
    /// <summary>
    /// Each attribute maps a C# method to the remote method name that is sent on the wire.
    /// </summary>
    public interface ISwitchdOps
    {
        [XmlRpcMethod("switchd_api.login")]
        int Login();

        [XmlRpcMethod("switchd_api.logout")]
        int Logout();

        [XmlRpcMethod("switchd_api.connect")]
        int Connect(string hub);

        [XmlRpcMethod("switchd_api.disconnect")]
        int Disconnect(string hub);

        [XmlRpcMethod("switchd_api.exit")]
        int Exit();

        [XmlRpcMethod("switchd_api.set_user")]
        int SetUser(string username);

        [XmlRpcMethod("switchd_api.set_server")]
        int SetServer(string server, int port);

        [XmlRpcMethod("switchd_api.set_password")]
        int SetPassword(string str);

        [XmlRpcMethod("switchd_api.set_role")]
        int SetRole(string role);

        [XmlRpcMethod("switchd_api.set_has_internet")]
        int SetHasInternet(string hasInternet);

        [XmlRpcMethod("switchd_api.get_server")]
        string GetServer();

        [XmlRpcMethod("switchd_api.get_user")]
        string GetUser();

        [XmlRpcMethod("switchd_api.get_domain")]
        string GetDomain();

        [XmlRpcMethod("switchd_api.get_role")]
        string GetRole();

        [XmlRpcMethod("switchd_api.get_resource")]
        string GetResource();

        [XmlRpcMethod("switchd_api.get_secure")]
        string GetSecure();

        [XmlRpcMethod("switchd_api.get_state")]
        int GetState();

        [XmlRpcMethod("switchd_api.get_current_connections")]
        string[] GetCurrentConnections();

        [XmlRpcMethod("switchd_api.get_tunnel_connections")]
        XmlRpcStruct[] GetTunnelConnections();

        [XmlRpcMethod("switchd_api.get_roster")]
        string[] GetRoster();

        [XmlRpcMethod("switchd_api.get_internet_connected")]
        bool GetInternetConnected();
    }

    public class Proxy
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(Proxy));

        public static T GetProxyFor<T>(string name)
        {
            return GetProxyFor<T>("127.0.0.1", 9330, name);
        }
        
        public static T GetProxyFor<T>(string address, int port, string name)
        {
            try
            {
                // The generated type implements both T and IXmlRpcProxy, which is why the casts
                // below succeed.
                T proxy = XmlRpcProxyGen.Create<T>();
                IXmlRpcProxy iface = (IXmlRpcProxy)proxy;
                // The parts are joined without escaping. The timeout of 5000 is in milliseconds,
                // so a call with no reply within five seconds fails.
                iface.Url = "http://" + address + ":" + port + "/" + name;
                ((IXmlRpcProxy)proxy).Timeout = 5000;
                return proxy;
            }
            catch (Exception ex)
            {
                log.Error("Failed to retrieve XmlRpc Proxy for Switchboard!", ex);
            }
            // Reached only after an exception. For interface types this is null, so callers must
            // check the result before use.
            return default(T);
        }
    }
}
