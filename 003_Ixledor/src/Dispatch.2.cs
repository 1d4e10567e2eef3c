/*
 * Wraps the `switchd_api` methods of an XML-RPC service as static C# calls. Each interface binds
 * one remote method name to a typed signature through `XmlRpcMethodAttribute`, and
 * `XmlRpcProxyGen` builds a proxy implementing it at run time. Every method in `SwitchdOps` that
 * calls the service creates a new proxy and sets it from the shared static timeout and URL. It
 * then makes one remote call and returns the result unchanged. Nothing here catches exceptions, so
 * anything the proxy throws reaches the caller.
 */
using CookComputing.XmlRpc;
using System;

/// <summary>
/// Deriving from `IXmlRpcProxy` gives the generated proxy its `Timeout` and `Url` properties, which
/// the `SwitchdOps` methods set before invoking the mapped method.
/// </summary>
public interface IConnect : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.connect")]
    int Connect(string hub);
}

public interface IDisconnect : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.disconnect")]
    int Disconnect(string hub);
}

public interface IExit : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.exit")]
    int Exit();
}

public interface ISetUser : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.set_user")]
    int SetUser(string username);
}

/// <summary>
/// XML-RPC parameters are positional, so the server receives the host string first and the integer
/// port second, in the order declared here.
/// </summary>
public interface ISetServer : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.set_server")]
    int SetServer(string server, int port);
}

/// <summary>
/// The flag is declared as a string, not a bool, so it goes over the wire as an XML-RPC string
/// value in whatever text form the caller supplies.
/// </summary>
public interface ISetHasInternet : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.set_has_internet")]
    int SetHasInternet(string hasInternet);
}

public interface ISetPassword : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.set_password")]
    int SetPassword(string str);
}

public interface ISetRole : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.set_role")]
    int SetRole(string role);
}

public interface IGetServer : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_server")]
    string GetServer();
}

public interface IGetUser : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_user")]
    string GetUser();
}

public interface IGetDomain : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_domain")]
    string GetDomain();
}

public interface IGetRole : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_role")]
    string GetRole();
}

public interface IGetResource : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_resource")]
    string GetResource();
}

public interface IGetSecure : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_secure")]
    string GetSecure();
}

public interface IGetCurrentConnections : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_current_connections")]
    string[] GetCurrentConnections();
}

/// <summary>
/// Each element is an `XmlRpcStruct`, a name/value map with no fixed C# type, so callers must read
/// its members by key and cast them.
/// </summary>
public interface IGetTunnelConnections : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_tunnel_connections")]
    CookComputing.XmlRpc.XmlRpcStruct[] GetTunnelConnections();
}

public interface IGetRoster : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_roster")]
    string[] GetRoster();
}

/// <summary>
/// Declared as bool, so the response must carry an XML-RPC boolean for the proxy to convert it.
/// </summary>
public interface IGetInternetConnected : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_internet_connected")]
    bool GetInternetConnected();
}

public interface ILogin : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.login")]
    int Login();
}

public interface ILogout : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.logout")]
    int Logout();
}

public interface IGetState : CookComputing.XmlRpc.IXmlRpcProxy
{
    [CookComputing.XmlRpc.XmlRpcMethodAttribute("switchd_api.get_state")]
    int GetState();
}

/// <summary>
/// Static facade over the proxy interfaces: callers need no proxy handling, and every call goes to
/// the same endpoint with the same timeout.
/// </summary>
public class SwitchdOps
{
    /// <summary>
    /// Proxy timeout in milliseconds, so 5000 gives each remote call five seconds before it fails.
    /// </summary>
    private static Int32 _timeout = 5000;
    /// <summary>
    /// The interfaces declare no URL of their own, so this field is the only address the proxies
    /// use. Changing it redirects every method in the class at once.
    /// </summary>
    private static string _URL = "http://localhost:5000";

    public static Int32 login()
    {
        // A fresh proxy is built on each call, and no proxy object is kept between calls.
        // `Timeout` and `Url` are assigned before the remote method is invoked so the request goes
        // to `_URL` with the five-second limit.
        var proxy = XmlRpcProxyGen.Create<ILogin>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // The integer returned by the server is passed back as is; its meaning is not interpreted
        // here.
        Int32 rc = proxy.Login();

        return rc;
    }

    public static Int32 logout()
    {
        var proxy = XmlRpcProxyGen.Create<ILogout>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        Int32 rc = proxy.Logout();

        return rc;
    }

    public static Int32 connect(string hub)
    {
        var proxy = XmlRpcProxyGen.Create<IConnect>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // The hub string is forwarded unchanged as the single parameter of `switchd_api.connect`.
        Int32 rc = proxy.Connect(hub);

        return rc;
    }

    public static Int32 disconnect(string hub)
    {
        var proxy = XmlRpcProxyGen.Create<IDisconnect>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // Mirrors `connect`, sending the same kind of hub string to `switchd_api.disconnect`.
        Int32 rc = proxy.Disconnect(hub);

        return rc;
    }

    public static Int32 exit()
    {
        var proxy = XmlRpcProxyGen.Create<IExit>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        Int32 rc = proxy.Exit();

        return rc;
    }

    public static Int32 restart()
    {
        // The logout result is overwritten by the login result, so callers only see `login`'s
        // return code. If `logout` throws, `login` is never attempted and the exception
        // propagates.
        Int32 rc = logout();
        rc = login();

        return rc;
    }

    public static Int32 lastError()
    {
        Int32 rc = 0;
        return rc;
    }

    public static Int32 setUser(string user)
    {
        var proxy = XmlRpcProxyGen.Create<ISetUser>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // Each setter follows the same pattern as the calls above: one argument forwarded, integer
        // result returned without checks.
        Int32 rc = proxy.SetUser(user);

        return rc;
    }

    public static Int32 setServer(string server, Int32 port)
    {
        var proxy = XmlRpcProxyGen.Create<ISetServer>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // Argument order matches `ISetServer.SetServer`, host first and then port.
        Int32 rc = proxy.SetServer(server, port);

        return rc;
    }

    public static Int32 setHasInternet(string hasInternet)
    {
        var proxy = XmlRpcProxyGen.Create<ISetHasInternet>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        Int32 rc = proxy.SetHasInternet(hasInternet);

        return rc;
    }

    public static Int32 setPassword(string password)
    {
        var proxy = XmlRpcProxyGen.Create<ISetPassword>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // The password string is forwarded as the single XML-RPC parameter of
        // `switchd_api.set_password`.
        Int32 rc = proxy.SetPassword(password);

        return rc;
    }

    public static Int32 setRole(string role)
    {
        var proxy = XmlRpcProxyGen.Create<ISetRole>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        Int32 rc = proxy.SetRole(role);

        return rc;
    }

    public static string getServer()
    {
        var proxy = XmlRpcProxyGen.Create<IGetServer>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // The getters send no parameters and return the server's string directly.
        string server = proxy.GetServer();

        return server;
    }

    public static string getUser()
    {
        var proxy = XmlRpcProxyGen.Create<IGetUser>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        string user = proxy.GetUser();

        return user;
    }

    public static string getDomain()
    {
        var proxy = XmlRpcProxyGen.Create<IGetDomain>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        string domain = proxy.GetDomain();

        return domain;
    }

    public static string getRole()
    {
        var proxy = XmlRpcProxyGen.Create<IGetRole>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        string role = proxy.GetRole();

        return role;
    }

    public static string getResource()
    {
        var proxy = XmlRpcProxyGen.Create<IGetResource>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        string resource = proxy.GetResource();

        return resource;
    }

    public static string getSecure()
    {
        var proxy = XmlRpcProxyGen.Create<IGetSecure>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        string secure = proxy.GetSecure();

        return secure;
    }

    public static Int32 getState()
    {
        var proxy = XmlRpcProxyGen.Create<IGetState>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // Unlike the other getters, the state comes back as an integer and is returned without
        // being mapped to any named value.
        Int32 state = proxy.GetState();

        return state;
    }

    public static string[] getCurrentConnections()
    {
        var proxy = XmlRpcProxyGen.Create<IGetCurrentConnections>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // Returns whatever string array the server sends; its length and contents are not checked
        // here.
        string[] currentConnections = proxy.GetCurrentConnections();

        return currentConnections;
    }

    public static XmlRpcStruct[] getTunnelConnections()
    {
        var proxy = XmlRpcProxyGen.Create<IGetTunnelConnections>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // Returned structs are handed to the caller as is; reading their fields is left to code
        // outside this class.
        XmlRpcStruct[] tunnelConnections = proxy.GetTunnelConnections();

        return tunnelConnections;
    }

    public static string[] getRoster()
    {
        var proxy = XmlRpcProxyGen.Create<IGetRoster>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        string[] roster = proxy.GetRoster();

        return roster;
    }

    public static bool getInternetConnected()
    {
        var proxy = XmlRpcProxyGen.Create<IGetInternetConnected>();
        proxy.Timeout = _timeout;
        proxy.Url = _URL;

        // The boolean reply is returned directly.
        bool isConnected = proxy.GetInternetConnected();

        return isConnected;
    }
}
