using System.Net.NetworkInformation;

namespace Ixledor.Library.Network
{
    /// <summary>Calls back when an adapter's address or availability changes.</summary>
    public static class EventNotification
    {
        public delegate void NetworkEventCallback();

        private static NetworkEventCallback callback;

        static EventNotification()
        {
            NetworkChange.NetworkAddressChanged += (sender, e) => Raise();
            NetworkChange.NetworkAvailabilityChanged += (sender, e) => Raise();
        }

        public static void SetNetworkEventCallback(NetworkEventCallback networkEventCallback)
        {
            callback = networkEventCallback;
        }

        private static void Raise()
        {
            NetworkEventCallback current = callback;
            if (current != null)
            {
                current();
            }
        }
    }
}
