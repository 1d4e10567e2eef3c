// Stand-in for the CookComputing.XmlRpc library (no XML-RPC package is served), written from its
// callers in 003 and 011: the method attribute of their contracts, the proxy's settings and the
// untyped struct that switchd's get_tunnel_connections returns.
using System;
using System.Collections;

namespace CookComputing.XmlRpc
{
    /// <summary>Names the remote method that a contract method calls or serves.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method)
        {
            Method = method;
        }

        public string Method { get; }

        public string Description { get; set; }
    }

    /// <summary>Settings of a proxy made by XmlRpcProxyGen.Create; Timeout is in milliseconds.</summary>
    public interface IXmlRpcProxy
    {
        string Url { get; set; }

        int Timeout { get; set; }
    }

    /// <summary>An XML-RPC struct read or written member by member (member name to value).</summary>
    public class XmlRpcStruct : Hashtable
    {
    }
}
