/*
 * Wraps each remote call of a local XML-RPC daemon in a static method on SwitchdOps, using the
 * CookComputing.XmlRpc library. Every wrapper creates a fresh proxy through XmlRpcProxyGen for
 * that call's interface, sets the shared timeout and endpoint, makes one call and returns its
 * result; no proxy is kept between calls. Each interface declared after the class binds one C#
 * method to a switchd_api method name through XmlRpcMethod. Transport and fault exceptions from
 * the library are not caught here, so callers such as InterfacePlugin must handle them.
 */
using System;
using CookComputing.XmlRpc;

/// <summary>
/// Holds no per-call state; every wrapper reads the two static fields, so a change to them affects
/// all later calls.
/// </summary>
public class SwitchdOps
{
    /// <summary>
    /// In milliseconds, the unit of the proxy's Timeout property. With 5000, a daemon that does not
    /// answer makes each wrapper throw after about five seconds, and each poll in InterfacePlugin's
    /// loops then takes that long.
    /// </summary>
    private static int timeout_ = 5000;
    /// <summary>
    /// Shared by every wrapper, so all calls go to the same daemon endpoint.
    /// </summary>
    private static string url_ = "http://127.0.0.1:9330/RPC2";

    /// <summary>
    /// Returns the daemon's integer result unchanged; InterfacePlugin only logs it and judges
    /// success by polling getState.
    /// </summary>
    public static int login()
    {
        ILogin proxy = XmlRpcProxyGen.Create<ILogin>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.Login();
    }
    public static int logout()
    {
        ILogout proxy = XmlRpcProxyGen.Create<ILogout>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.Logout();
    }
    public static int connect(string hub)
    {
        IConnect proxy = XmlRpcProxyGen.Create<IConnect>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.Connect(hub);
    }
    public static int disconnect(string hub)
    {
        IDisconnect proxy = XmlRpcProxyGen.Create<IDisconnect>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.Disconnect(hub);
    }
    public static int exit()
    {
        IExit proxy = XmlRpcProxyGen.Create<IExit>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.Exit();
    }
    /// <summary>
    /// Logs out and then logs in, returning only the login result. The logout result is discarded,
    /// and if logout throws, login is never tried.
    /// </summary>
    public static int restart()
    {
        int result = logout(); 
        result = login();
        return result;
    }
    /// <summary>
    /// Answers 0 locally without contacting the daemon.
    /// </summary>
    public static int lastError()
    {
        return 0;
    }
    public static int setUser(string user)
    {
        ISetUser proxy = XmlRpcProxyGen.Create<ISetUser>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.SetUser(user);
    }
    /// <summary>
    /// Server and port go out as two XML-RPC parameters in that order.
    /// </summary>
    public static int setServer(string server, int port)
    {
        ISetServer proxy = XmlRpcProxyGen.Create<ISetServer>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.SetServer(server, port);
    }
    /// <summary>
    /// Takes the flag as a string; InterfacePlugin passes yes or no.
    /// </summary>
    public static int setHasInternet(string hasInternet)
    {
        ISetHasInternet proxy = XmlRpcProxyGen.Create<ISetHasInternet>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.SetHasInternet(hasInternet);
    }
    public static int setPassword(string password)
    {
        ISetPassword proxy = XmlRpcProxyGen.Create<ISetPassword>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.SetPassword(password);
    }
    /// <summary>
    /// The role string is passed as given; InterfacePlugin sends its role field, hub or client.
    /// </summary>
    public static int setRole(string role)
    {
        ISetRole proxy = XmlRpcProxyGen.Create<ISetRole>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.SetRole(role);
    }
    public static string getServer()
    {
        IGetServer proxy = XmlRpcProxyGen.Create<IGetServer>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetServer();
    }
    public static string getUser()
    {
        IGetUser proxy = XmlRpcProxyGen.Create<IGetUser>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetUser();
    }
    public static string getDomain()
    {
        IGetDomain proxy = XmlRpcProxyGen.Create<IGetDomain>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetDomain();
    }
    public static string getRole()
    {
        IGetRole proxy = XmlRpcProxyGen.Create<IGetRole>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetRole();
    }
    public static string getResource()
    {
        IGetResource proxy = XmlRpcProxyGen.Create<IGetResource>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetResource();
    }
    public static string getSecure()
    {
        IGetSecure proxy = XmlRpcProxyGen.Create<IGetSecure>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetSecure();
    }
    /// <summary>
    /// Integer state code: InterfacePlugin waits for exactly 2 and counts 2 or 4 and above as
    /// logged in.
    /// </summary>
    public static int getState()
    {
        IGetState proxy = XmlRpcProxyGen.Create<IGetState>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetState();
    }
    /// <summary>
    /// May be empty; InterfacePlugin reads only the first entry.
    /// </summary>
    public static string[] getCurrentConnections()
    {
        IGetCurrentConnections proxy = XmlRpcProxyGen.Create<IGetCurrentConnections>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetCurrentConnections();
    }
    public static XmlRpcStruct[] getTunnelConnections()
    {
        IGetTunnelConnections proxy = XmlRpcProxyGen.Create<IGetTunnelConnections>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetTunnelConnections();
    }
    /// <summary>
    /// InterfacePlugin's client login waits until this returns a non-empty array.
    /// </summary>
    public static string[] getRoster()
    {
        IGetRoster proxy = XmlRpcProxyGen.Create<IGetRoster>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetRoster();
    }
    public static bool getInternetConnected()
    {
        IGetInternetConnected proxy = XmlRpcProxyGen.Create<IGetInternetConnected>();
        proxy.Timeout = timeout_;
        proxy.Url = url_;
        return proxy.GetInternetConnected();
    }
}

// login
public interface ILogin : IXmlRpcProxy
{
    /// <summary>
    /// Extending IXmlRpcProxy gives the generated proxy the Url and Timeout properties that
    /// SwitchdOps sets. The attribute supplies the method name sent on the wire, which must match
    /// the daemon's exactly.
    /// </summary>
    [XmlRpcMethod("switchd_api.login")]
    int Login();
}

// logout
public interface ILogout : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.logout")]
    int Logout();
}

// connect
public interface IConnect : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.connect")]
    int Connect(String hub);
}

// disconnect
public interface IDisconnect : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.disconnect")]
    int Disconnect(String hub);
}

// exit
public interface IExit : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.exit")]
    int Exit();
}

// set_user
public interface ISetUser : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.set_user")]
    int SetUser(String username);
}

// set_server
public interface ISetServer : IXmlRpcProxy
{
    /// <summary>
    /// XML-RPC parameters are positional, so the C# parameter names are not sent and only their
    /// order and types matter.
    /// </summary>
    [XmlRpcMethod("switchd_api.set_server")]
    int SetServer(String server, int port);
}

// set_has_internet
public interface ISetHasInternet : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.set_has_internet")]
    int SetHasInternet(String hasInternet);
}

// set_password
public interface ISetPassword : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.set_password")]
    int SetPassword(String str);
}

// set_role
public interface ISetRole : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.set_role")]
    int SetRole(String role);
}

// get_server
public interface IGetServer : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_server")]
    String GetServer();
}

// get_user
public interface IGetUser : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_user")]
    String GetUser();
}

// get_domain
public interface IGetDomain : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_domain")]
    String GetDomain();
}

// get_role
public interface IGetRole : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_role")]
    String GetRole();
}

// get_resource
public interface IGetResource : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_resource")]
    String GetResource();
}

// get_secure
public interface IGetSecure : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_secure")]
    String GetSecure();
}

// get_state
public interface IGetState : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_state")]
    int GetState();
}

// get_current_connections
public interface IGetCurrentConnections : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_current_connections")]
    String[] GetCurrentConnections();
}

// get_tunnel_connections
public interface IGetTunnelConnections : IXmlRpcProxy
{
    /// <summary>
    /// Returning XmlRpcStruct[] accepts structs with any members, each read as a name-to-value map,
    /// without a fixed mapped type.
    /// </summary>
    [XmlRpcMethod("switchd_api.get_tunnel_connections")]
    XmlRpcStruct[] GetTunnelConnections();
}

// get_roster
public interface IGetRoster : IXmlRpcProxy
{
    [XmlRpcMethod("switchd_api.get_roster")]
    String[] GetRoster();
}

// get_internet_connected
public interface IGetInternetConnected : IXmlRpcProxy
{
    /// <summary>
    /// Maps the XML-RPC boolean result straight to a C# bool.
    /// </summary>
    [XmlRpcMethod("switchd_api.get_internet_connected")]
    bool GetInternetConnected();
}
