namespace Ixledor.Dispatch
{
    /// <summary>An XML-RPC client of 003's dispatch handler (Ixledor.Plugin.Comms.Proxy makes it).</summary>
    public interface IDispatchCallsProxy : IDispatchCalls, CookComputing.XmlRpc.IXmlRpcProxy
    {
    }
}
