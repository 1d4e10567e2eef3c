namespace Ixledor.Switchboard
{
    internal class DispatchProxy
    {
        /// <summary>
        /// True only when the service answers and reports client or local traffic as dispatching.
        /// </summary>
        public static bool IsActive()
        {
            try
            {
                // This goes through Ixledor.Plugin.Comms.Proxy, not the Proxy class in this
                // namespace, and uses the IDispatchCallsProxy type.
                var dispatch = Ixledor.Plugin.Comms.Proxy.GetProxyFor<Ixledor.Dispatch.IDispatchCallsProxy>("dispatch");
                // The local check runs only if the client check returns false.
                if (dispatch.IsDispatchingClient() || dispatch.IsDispatchingLocal())
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
            }
            // Any failure, such as the service being unreachable or the call timing out, is
            // swallowed and treated as not active.
            return false;
        }
    }
}
