/*
 * Sends usage reports for the application, installer and dispatch paths to an HTTP analytics
 * endpoint. Each public Report method starts a thread that catches and drops its own errors.
 * Page-style reports go through path and postAnalytics, and events go through sendGaEvent; both
 * fill a head dictionary that postToAnalytics or postEventToAnalytics turn into a request string.
 * That string is either sent at once on another thread, or added to the inherited reportQueue and
 * later drained by SendReportsDispatch. Dispatch and application page reports also keep a
 * per-source session counter in a small cache file.
 */
using System;
using System.Web;
using System.Net;
using System.IO;
using System.Management;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using System.Globalization;
using Microsoft.Win32;

using Ixledor.Analytics;
using Ixledor.Library;
using Ixledor.Library.Threading;

internal sealed class AnalyticsReporter : Reporter {

    /// <summary>
    /// Native routing lookup that returns the index of the local interface that would carry traffic
    /// to the given IPv4 address; GetRealNetworkInterfaceSpeed matches this index against the
    /// managed interface list.
    /// </summary>
    [DllImport("iphlpapi.dll", EntryPoint = "GetBestInterface", SetLastError = true)]
    private static extern int GetBestInterface(uint destinationAddress, out uint bestInterfaceIndex);

    public AnalyticsReporter() {
    }

    public AnalyticsReporter(bool queue) : 
        base(queue) {
    }

    public AnalyticsReporter(string uuid) : 
        base(uuid) {
    }

    public AnalyticsReporter(string uuid, bool queue) : 
        base(uuid, queue) {
    }

    #region public methods

    /// <summary>
    /// Threshold in the units GetRealNetworkInterfaceSpeed returns, which is bits per second
    /// divided by 2^20; 0.5 is about 524,288 bits per second.
    /// </summary>
    static double sendTreshold = 0.5;
    /// <summary>
    /// Shared by every instance through generateUUID.
    /// </summary>
    static Random random = new Random();
    /// <summary>
    /// Shared lock object that serialises rollFile and readRollFile, so a counter read and its
    /// rewrite do not interleave with another thread's.
    /// </summary>
    private static object rollFileLock = new object();

    /// <summary>
    /// The arguments shift by one place: a prefixed product string becomes the event category, the
    /// caller's category becomes the action, and the caller's action becomes the label.
    /// </summary>
    public override void ReportDispatchEvent(string category, string action, Nullable<int> value) {
        try {
            new Thread(
                () =>
                {
                    try {
                        sendGaEvent(StringDecoder.GetString(1141613840) + AppInfoProvider.dhi().dhm(), category, action, value, null,
                                    ReportSource.DISPATCH);
                    } catch (Exception) {
                    };
                }
            ).Start();
        } catch (Exception) {
            // ignore
        }
    }

    /// <summary>
    /// Builds a three-part page path through path: the prefixed product string plus version, then
    /// firstLaunch, then countryCode joined to this reporter's uuid.
    /// </summary>
    public override void ReportDispatchPage(string version, string firstLaunch, string countryCode) {
        try {
            new Thread(
                () =>
                {
                    try {
                        path(StringDecoder.GetString(1141613840) + AppInfoProvider.dhi().dhm() + StringDecoder.GetString(1141613827) + version, firstLaunch, countryCode + StringDecoder.GetString(1141613827) + uuid, null,
                                    ReportSource.DISPATCH);
                    } catch (Exception) {
                    };
                }
            ).Start();
        } catch (Exception) {
            // ignore
        }
    }

    /// <summary>
    /// Sends one joined string as the page url with no title or domain split, so it takes the
    /// postAnalytics route directly.
    /// </summary>
    public override void ReportDispatchPage(string version) {
        try {
            new Thread(
                () =>
                {
                    try {
                        postAnalytics(StringDecoder.GetString(1141613840) + AppInfoProvider.dhi().dhm() + StringDecoder.GetString(1141613827) + version + StringDecoder.GetString(1141613827) + uuid, null,
                                    ReportSource.DISPATCH);
                    } catch (Exception) {
                    };
                }
            ).Start();
        } catch (Exception) {
            // ignore
        }
    }

    /// <summary>
    /// The 500 ms sleep gives the second thread a head start draining the queue, but the two
    /// threads are not otherwise ordered. A value that is not an integer makes int.Parse throw, and
    /// the catch drops the event.
    /// </summary>
    public override void _ReportHotspotInit(string value) {
        new Thread(
            () => {
                try {
                    Thread.Sleep(500);
                    ReportDispatchEvent("Hotspot", "channel", int.Parse(value));
                } catch(Exception) {};
            }
        ).Start();

        new Thread(
            () => {
                try {
                    SendReportsDispatch();
                } catch(Exception) {};
            }
        ).Start();
    }

    /// <summary>
    /// this.path is required because the string parameter named path hides the private method of
    /// the same name inside the lambda.
    /// </summary>
    public override void ReportNavigation(string path, string title, string domain, Dictionary<string, string> customVariables, ReportSource source) {
        try {
            new Thread(
                () => {
                        try {
                            this.path(path, title, domain, customVariables, source);
                        } catch(Exception) {};
                    }
            ).Start();
        } catch(Exception) {
            // ignore
        }
    }

    public override void ReportNavigation(string path, Dictionary<string, string> customVariables, ReportSource source) {
        try {
            new Thread(
                () => { 
                    try {
                        postAnalytics(path, customVariables, source);
                    } catch(Exception) {};
                }
            ).Start();
        } catch(Exception) {
            // ignore
        }
    }

    public override void ReportEvent(string category, string action, string label, Nullable<int> value, Dictionary<string, string> customVariables, ReportSource source) {
        try {
            new Thread(
                () =>
                {
                    try {
                        sendGaEvent(category, action, label, value, customVariables, source);
                    } catch (Exception) { };
                }
            ).Start();
        } catch (Exception) {
            // ignore
        }
    }

    public override void ReportVariable(string category, string action, string label, Dictionary<string, string> customVariables, ReportSource source) {
        try {
            new Thread(
                () => {
                    try {
                        path(category, action, label, customVariables, source);
                    } catch(Exception) {};
                }
            ).Start();
        } catch(Exception) {
            // ignore
        }
    }

    #endregion

    #region private methods

    /// <summary>
    /// Maps a report source to the value stored under the head's source key; an unknown source
    /// falls back to the APPLICATION value.
    /// </summary>
    private string description(ReportSource source) {
        string s;
        switch (source) {
            case ReportSource.APPLICATION:
                s = StringDecoder.GetString(1141614075);
                break;
            case ReportSource.INSTALLER:
                s = StringDecoder.GetString(1141614057);
                break;
            case ReportSource.DISPATCH:
                s = StringDecoder.GetString(1141614047);
                break;
            default:
                s = StringDecoder.GetString(1141614075);
                break;
        }
        return s;
    }

    /// <summary>
    /// A null part joins as an empty string, so the separators still appear and the result always
    /// has three segments.
    /// </summary>
    private void path(string category, string action, string label, Dictionary<string, string> customVariables, ReportSource source) {
        postAnalytics(category + StringDecoder.GetString(1141613827) + action + StringDecoder.GetString(1141613827) + label, customVariables, source);
    }

    /// <summary>
    /// The head always holds the same three keys that postToAnalytics reads back, and json(source)
    /// travels as the request's json parameter.
    /// </summary>
    private void postAnalytics(string url, Dictionary<string, string> customVariables, ReportSource source) {
        Dictionary<string, object> head = new Dictionary<string, object>();
        head.Add(StringDecoder.GetString(1141614018), description(source));
        head.Add(StringDecoder.GetString(1141614014), url);
        head.Add(StringDecoder.GetString(1141614005), StringDecoder.GetString(1141613984));
        postToAnalytics(json(source), head, customVariables);
    }

    /// <summary>
    /// The event string is built from the encoded category and action, plus the label only when it
    /// is not null, then closed. When value has a number, a second segment carrying it is appended.
    /// The head's url entry joins all three encoded parts; a null label adds nothing after the last
    /// separator.
    /// </summary>
    private void sendGaEvent(string category, string action, string label, Nullable<int> value, Dictionary<string, string> customVariables, ReportSource source) {
        Dictionary<string, object> head = new Dictionary<string, object>();
        head.Add(StringDecoder.GetString(1141614018), description(source));
        string ec = StringDecoder.GetString(1141613977) + encodeAttribute(category) + StringDecoder.GetString(1141616114) + encodeAttribute(action);
        if (label != null) ec = ec + StringDecoder.GetString(1141616114) + encodeAttribute(label);
        ec = ec + StringDecoder.GetString(1141613974);
        if (value.HasValue) ec = ec + StringDecoder.GetString(1141613966) + value.Value.ToString() + StringDecoder.GetString(1141613974);
        head.Add(StringDecoder.GetString(1141613958), ec);
        head.Add(StringDecoder.GetString(1141614014), encodeAttribute(category) + StringDecoder.GetString(1141613827) + encodeAttribute(action) + StringDecoder.GetString(1141613827) + encodeAttribute(label));
        head.Add(StringDecoder.GetString(1141614005), StringDecoder.GetString(1141613984));
        postEventToAnalytics(json(source), head, customVariables);
    }

    /// <summary>
    /// Brackets replace parentheses, and the joining separator is removed, so an attribute cannot
    /// add segments to the strings built in path and sendGaEvent. For example, "a(b)" becomes
    /// "a[b]" before URL encoding. A null attribute, or any failure, returns null.
    /// </summary>
    private string encodeAttribute(string attribute) {
        try {
            if (attribute == null) return null;
            return HttpUtility.UrlEncode(attribute.Replace('(', '[').Replace(')', ']').Replace(StringDecoder.GetString(1141613827), String.Empty));
        } catch(Exception) { return null; };
    }

    /// <summary>
    /// Besides null and String.Empty, one fixed decoded string is also treated as empty.
    /// </summary>
    private static bool isNullOrEmpty(String value) {
        return value == null || StringDecoder.GetString(1141614205) == value || String.Empty == value;
    }

    /// <summary>
    /// Returns a decimal integer from 0 to int.MaxValue - 1, not a formatted UUID; it gives each
    /// request a differing parameter value.
    /// </summary>
    private static string generateUUID() {
        return random.Next(int.MaxValue).ToString();
    }

    /// <summary>
    /// Expired entries are dropped before the speed check. A speed of 0 means the lookup failed or
    /// found no match, and it still triggers a send; a known speed under the threshold leaves the
    /// queue for a later call.
    /// </summary>
    protected override void SendReportsInQueue() {
        RemoveExpiredReports();
        double speed = GetRealNetworkInterfaceSpeed();
        if (speed == 0 || speed >= sendTreshold) {
            new Thread(
                () => SendReportsDispatch()
            ).Start();
        }
    }

    /// <summary>
    /// Any failure in the route lookup or the interface scan ends in a return of 0, which
    /// SendReportsInQueue treats as unknown.
    /// </summary>
    private static double GetRealNetworkInterfaceSpeed() {
        IPv4InterfaceProperties m;
        double returnValue;
        uint i = 0;
        try {
            // Getting index from current route to fix multiple network interface cards.
            GetBestInterface(BitConverter.ToUInt32(IPAddress.Parse(StringDecoder.GetString(1141614197)).GetAddressBytes(), 0), out i);

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
                try {
                    m = nic.GetIPProperties().GetIPv4Properties();
                    if (m != null && m.Index == i) {
                        try {
                            // NetworkInterface.Speed is in bits per second, so a 100,000,000 bps
                            // adapter gives about 95.37, well above sendTreshold.
                            returnValue = (double) nic.Speed / 1048576; // 1 << 20
                            return returnValue;
                        } catch (Exception) {
                            returnValue = 0;
                            return returnValue;
                        }
                    }
                } catch (Exception) { }
            }
        } catch (Exception) {
        }
        return 0;
    }

    /// <summary>
    /// Overwrites (not appends) the counter file for one source under the product's cache
    /// directory. Any I/O or lock error is dropped, so the stored counter stays at its old value.
    /// </summary>
    private void rollFile(int data, string source) {
        try {
            using (SmartLock smartLock = new SmartLock(StringDecoder.GetString(1141614183), rollFileLock)) {
                using (StreamWriter writer = new StreamWriter(Ixledor.Library.Directories.Cache(ProductConstants.ProductName) + StringDecoder.GetString(1141614138) + source + StringDecoder.GetString(1141614122), false)) {
                    writer.Write(data.ToString());
                }
            }
        } catch (Exception) {}
    }

    /// <summary>
    /// Returns the stored counter, or 1 when the file is missing, its first line is not an integer,
    /// or any error occurs. The missing-file case leaves the using block and reaches the final
    /// return.
    /// </summary>
    private int readRollFile(string source) {
        try {
            using (SmartLock smartLock = new SmartLock(StringDecoder.GetString(1141614113), rollFileLock)) {
                string rollFilePath = Ixledor.Library.Directories.Cache(ProductConstants.ProductName) + StringDecoder.GetString(1141614138) + source + StringDecoder.GetString(1141614122);
                int data = 0;
                if (File.Exists(rollFilePath)) {
                    using (StreamReader reader = new StreamReader(rollFilePath))
                        if (int.TryParse(reader.ReadLine(), out data)) return data;
                        else return 1;
                }
            }
        } catch(Exception) {}
        return 1;
    }

    /// <summary>
    /// Sends a GET to the request string plus a fixed suffix, with a user agent from the
    /// description(string) overload. The response is disposed without reading its body. Any failure
    /// is rethrown as a new exception, which SendReportsDispatch relies on to stop and keep the
    /// element queued.
    /// </summary>
    private void postToAnalytics(string url, string userAgent) {
        try {
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url + StringDecoder.GetString(1141614084));
            request.UserAgent = this.description(userAgent);
            using (HttpWebResponse response = (HttpWebResponse) request.GetResponse()) { }
        } catch (Exception) {
            throw new Exception(StringDecoder.GetString(1141614315));
        }
    }

    /// <summary>
    /// Reads back the url and source description that postAnalytics stored in head; the url is
    /// decoded here and re-encoded when the request string is built.
    /// </summary>
    private void postToAnalytics(string jsonString, Dictionary<string, object> head, Dictionary<string, string> customVariables) {
        string url, ua;
        int session;

        url = (string)head[StringDecoder.GetString(1141614014)];
        if (isNullOrEmpty(url)) {
            url = String.Empty;
        } else {
            url = HttpUtility.UrlDecode(url);
        }

        ua = (string)head[StringDecoder.GetString(1141614018)];

        // The numeric client id comes from uuid's hash code. Math.Abs throws OverflowException if
        // that hash is int.MinValue, and the caller's thread catch drops the report.
        string cid = Math.Abs(uuid.GetHashCode()).ToString();
        string clientId;
        //obtem o clientId da aplicacao
        clientId = Ixledor.Library.Registry.ReadString(RegistryHive.LocalMachine, StringDecoder.GetString(1141613795) + ProductConstants.ProductName, StringDecoder.GetString(1141613732));
        if(string.IsNullOrEmpty(clientId)) 
            clientId = StringDecoder.GetString(1141614275);

        // Only dispatch and application reports (compared by their description values) use a
        // stored counter, each in its own file; other sources always send 1. With no file yet,
        // readRollFile gives 1, so the first session sent is 2.
        session = 1;
        if(ua == StringDecoder.GetString(1141614047))
          session = readRollFile(StringDecoder.GetString(1141614256)) + 1;
        else if(ua == StringDecoder.GetString(1141614075))
          session = readRollFile(StringDecoder.GetString(1141614243)) + 1; 

        var uavar = StringDecoder.GetString(1141614233) + cid + StringDecoder.GetString(1141614221) + session + StringDecoder.GetString(1141614445);

        string cmvars = StringDecoder.GetString(1141614427) + clientId + StringDecoder.GetString(1141614391) + HttpUtility.UrlEncode(url) + StringDecoder.GetString(1141614445);

        var urlParams = StringDecoder.GetString(1141614576) + StringDecoder.GetString(1141614528) + generateUUID() +
                        StringDecoder.GetString(1141614505) + HttpUtility.UrlEncode(jsonString) + StringDecoder.GetString(1141614491) + HttpUtility.UrlEncode(url) +
                        StringDecoder.GetString(1141614484) + ua + StringDecoder.GetString(1141614470) + uavar + cmvars +
                        StringDecoder.GetString(1141612656) + CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

        // The counter is stored before the send is attempted, so it advances even if the request
        // later fails or sits in the queue.
        if(ua == StringDecoder.GetString(1141614047))
          rollFile(session, StringDecoder.GetString(1141614256));
        else if(ua == StringDecoder.GetString(1141614075))
          rollFile(session, StringDecoder.GetString(1141614243));

        // In queue mode the request string is stored for SendReportsDispatch. Otherwise it is sent
        // once on a new thread, and a failure is dropped with no retry. The direct send uses the
        // inherited currentBrowser for the user agent, not the ua value placed in the request.
        if (queue) {
            AddToReportQueue(urlParams);
            SendReportsInQueue();
        } else {
            new Thread(
                () => {
                    try {
                        postToAnalytics(urlParams, currentBrowser);
                    } catch (Exception) {};
                }
            ).Start();
        }
    }

    /// <summary>
    /// Mirrors the page path but sends the decoded event string under its own parameter instead of
    /// the url. It reads no session counter and writes none.
    /// </summary>
    private void postEventToAnalytics(string jsonString, Dictionary<string, object> head, Dictionary<string, string> customVariables) {
        string url, eventData;

        url = (string)head[StringDecoder.GetString(1141614014)];
        if (isNullOrEmpty(url)) {
            url = String.Empty;
        } else {
            url = HttpUtility.UrlDecode(url);
        }

        eventData = (string)head[StringDecoder.GetString(1141613958)];
        if (isNullOrEmpty(eventData)) {
            eventData = String.Empty;
        } else {
            eventData = HttpUtility.UrlDecode(eventData);
        }

        string clientId;
        string ua = (string)head[StringDecoder.GetString(1141614018)];
        string cid = Math.Abs(uuid.GetHashCode()).ToString();
        clientId = Ixledor.Library.Registry.ReadString(RegistryHive.LocalMachine, StringDecoder.GetString(1141613795) + ProductConstants.ProductName, StringDecoder.GetString(1141613732));
        if(string.IsNullOrEmpty(clientId)) 
            clientId = StringDecoder.GetString(1141614275);

        var uavar = StringDecoder.GetString(1141614233) + cid + StringDecoder.GetString(1141612642);

        string cmvars = StringDecoder.GetString(1141614427) + clientId + StringDecoder.GetString(1141614391) + HttpUtility.UrlEncode(url) + StringDecoder.GetString(1141614445);

        var urlParams = StringDecoder.GetString(1141614576) + StringDecoder.GetString(1141614528) + generateUUID() +
                        StringDecoder.GetString(1141614505) + HttpUtility.UrlEncode(jsonString) + StringDecoder.GetString(1141612618) + HttpUtility.UrlEncode(eventData) +
                        StringDecoder.GetString(1141614484) + ua + StringDecoder.GetString(1141614470) + uavar + cmvars +
                        StringDecoder.GetString(1141612656) + CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

        if (queue) {
            AddToReportQueue(urlParams);
            SendReportsInQueue();
        } else {
            new Thread(
                () => {
                    try {
                        postToAnalytics(urlParams, currentBrowser);
                    } catch (Exception) {};
                }
            ).Start();
        }
    }

    /// <summary>
    /// Builds the user agent from the caller's value, a product string, the OS family with its
    /// major and minor version numbers, an optional service pack and the runtime version. Platforms
    /// other than Win32Windows and Win32NT get a fixed OS name with no version.
    /// </summary>
    private string description(string userAgent) {
        OperatingSystem os = Environment.OSVersion;
        Version vs = os.Version;
        
        string operatingSystem = string.Empty;
        if (os.Platform == PlatformID.Win32Windows) {
            operatingSystem = StringDecoder.GetString(1141612594);
            operatingSystem += StringDecoder.GetString(1141613930) + vs.Major + StringDecoder.GetString(1141614943) + vs.Minor;
        } else if (os.Platform == PlatformID.Win32NT) {
            operatingSystem = StringDecoder.GetString(1141612588);
            operatingSystem += StringDecoder.GetString(1141613930) + vs.Major + StringDecoder.GetString(1141614943) + vs.Minor;
        } else {
            operatingSystem = StringDecoder.GetString(1141612573);
        }
        

        return userAgent + StringDecoder.GetString(1141613827) + AppInfoProvider.dhi().dhm() +
            StringDecoder.GetString(1141612546) + operatingSystem +
            StringDecoder.GetString(1141612795) +
            (String.IsNullOrEmpty(os.ServicePack) ? String.Empty : StringDecoder.GetString(1141613930) + os.ServicePack + StringDecoder.GetString(1141612795)) +
            StringDecoder.GetString(1141612787) +
            System.Environment.Version.ToString() +
            StringDecoder.GetString(1141613974);
    }

    /// <summary>
    /// The dispatch source gets one fixed value, and every other source, including unknown ones,
    /// shares the other.
    /// </summary>
    private static string json(ReportSource source) {
        switch (source) {
            case ReportSource.DISPATCH:
                return StringDecoder.GetString(1141612768);
            case ReportSource.INSTALLER:
            case ReportSource.APPLICATION:
            default:
                return StringDecoder.GetString(1141612749);
        }
    }

    /// <summary>
    /// The queue head is read under the lock, but the send runs outside it, so other threads can
    /// add reports during slow network calls. After a successful send, only that exact element is
    /// removed. The first failure stops the loop with the element still at the head. serializeToXml
    /// runs after the loop ends, so whatever remains is written out.
    /// </summary>
    private void SendReportsDispatch() {
        try {
            while (reportQueue.Count > 0) {
                ReportElement reportElement = null;
                using (SmartLock @lock = new SmartLock(StringDecoder.GetString(1141612716), reportQueue)) {
                    // Re-checked under the lock, because another thread may have emptied the queue
                    // after the unlocked loop test.
                    if (reportQueue.Count > 0) {
                        reportElement = reportQueue[0];
                    }
                }
                if (reportElement == null) {
                    break;
                }
                try {
                    postToAnalytics(reportElement.url, reportElement.browser);

                    using (SmartLock @lock = new SmartLock(StringDecoder.GetString(1141612682), reportQueue)) {
                        reportQueue.Remove(reportElement);
                    }
                } catch (Exception) {
                    break;
                }
            }
            serializeToXml();
        } catch (Exception) {
        }
    }
    #endregion
}
