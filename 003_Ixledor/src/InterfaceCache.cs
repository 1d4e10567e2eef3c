/*
 * Keeps a process-wide copy of the interface list from Interfaces and replaces it each time the
 * adapter-list callback fires, bumping a counter with every replacement. The static constructor
 * creates the lock object before Initialize, which registers the callback once and loads the first
 * list. GetTimestampedInterfaces lets a caller poll with the last counter it saw. It receives
 * converted adapter records only when the list has changed since then.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using log4net;
using System.Net.Sockets;
using Ixledor.Dispatch;
using Ixledor.Library.Threading;
using Ixledor.Library;
using Ixledor.NAT;
using System.Globalization;

internal sealed class InterfaceCache
{
    protected static readonly ILog logger;

    private static object syncRoot;

    private static bool initialized;

    private static List<Interfaces.InterfaceData> cachedInterfaces;

    private static int timestamp;

    /// <summary>
    /// Field order matters: syncRoot must exist before Initialize takes the lock.
    /// </summary>
    static InterfaceCache() {
        logger = LogManager.GetLogger(typeof(InterfaceCache));
        syncRoot = new object();
        initialized = false;
        cachedInterfaces = new List<Interfaces.InterfaceData>();
        timestamp = 0;
        Initialize();
    }

    public InterfaceCache() { }

    /// <summary>
    /// Passing back the counter from an earlier result yields adapters = null while nothing has
    /// changed; any other value, such as 0 after a successful first load that moved the counter to
    /// 1, returns the full converted list.
    /// </summary>
    public static TimestampedInterfaceData GetTimestampedInterfaces(int lastTimestamp) {
        int currentTimestamp = 0;
        List<Interfaces.InterfaceData> interfaceList = null;
        using (SmartLock smartLock = new SmartLock("GetInterfaceInfo", syncRoot)) {
            currentTimestamp = timestamp;
            if (currentTimestamp != lastTimestamp)
                interfaceList = GetInterfaces(false);
        }
        TimestampedInterfaceData timestampedInterfaceData = new TimestampedInterfaceData();
        timestampedInterfaceData.timeStamp = currentTimestamp;
        timestampedInterfaceData.adapters = null;
        if (interfaceList != null) {
            List<DispatchInterfaceData> list = new List<DispatchInterfaceData>();
            // Fetched once per call, outside the lock, and reused for every adapter.
            string[] activeInterfaces = DispatchControl.GetActiveInterfaces();
            foreach (Interfaces.InterfaceData interfaceData in interfaceList) {
                DispatchInterfaceData dispatchInterfaceData = DispatchInterfaceData.FromBase(interfaceData);
                byte[] gatewayMac = new byte[6];
                // Each part is parsed as hex, so "1A" becomes 26; fewer than six parts throws
                // IndexOutOfRangeException and non-hex text throws FormatException, and neither is
                // caught here.
                string[] macParts = dispatchInterfaceData.GwMac.Split(':');
                for (int i = 0; i < 6; i++)
                    gatewayMac[i] = Byte.Parse(macParts[i], NumberStyles.AllowHexSpecifier);
                dispatchInterfaceData.DispatchConfigState = DispatchControl.GetDispatchInterfaceState(dispatchInterfaceData.Guid, gatewayMac);
                string[] activeGuids = activeInterfaces;
                for (int j = 0; j < activeGuids.Length; j++) {
                    if (Comparators.CompareGuidStrings(activeGuids[j], dispatchInterfaceData.Guid)) {
                        dispatchInterfaceData.DispatchActive = true;
                        break;
                    }
                }
                list.Add(dispatchInterfaceData);
            }
            timestampedInterfaceData.adapters = list.ToArray();
        }
        return timestampedInterfaceData;
    }

    public static List<Interfaces.InterfaceData> GetInterfaces() {
        return GetInterfaces(false);
    }

    /// <summary>
    /// Returns the shared list itself without locking; refresh = true reloads it first through the
    /// same path as the change callback.
    /// </summary>
    public static List<Interfaces.InterfaceData> GetInterfaces(bool refresh) {
        if (refresh)
            OnAdapterListChanged();
        return cachedInterfaces;
    }

    private static void Initialize() {
        using (SmartLock smartLock = new SmartLock("InterfaceCheckInit", syncRoot)) {
            if (!initialized) {
                initialized = true;
                Interfaces.SetAdapterListChangeCallback(new Interfaces.AdapterListCallback(OnAdapterListChanged));
                OnAdapterListChanged();
            }
        }
    }

    /// <summary>
    /// Exceptions from the reload are logged and swallowed, so a failed reload leaves the previous
    /// list and counter in place.
    /// </summary>
    private static void OnAdapterListChanged() {
        try {
            RefreshInterfaces();
        } catch (Exception exception) {
            logger.Error("Callback thread had an unhandled exception", exception);
        }
    }

    private static void RefreshInterfaces() {
        // The list is read before the lock is taken, so the lock covers only the counter bump and
        // the reference swap; holders of the old reference keep seeing the old list.
        List<Interfaces.InterfaceData> interfaceList = Interfaces.GetInterfaceList(false);
        using (SmartLock smartLock = new SmartLock("OnAdapterListChanged", syncRoot)) {
            timestamp++;
            cachedInterfaces = interfaceList;
        }
    }
}
