/*
 * Keeps two string pairs in one encrypted XML file in a cache folder, keyed by the system UUID,
 * and reports changes to it. Reads and writes go through Try* wrappers that hold syncRoot and call
 * the Core methods. Each writer first reads the other pair, so rewriting one pair keeps the other.
 * A FileSystemWatcher restarts a 500 ms timer on every file event; when the timer fires, the
 * legacy pair is read and passed to the handlers added through AddChangedHandler.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Xml;
using System.Web;
using System.Threading;
using System.Security.Cryptography;

using log4net;

using Ixledor.Library;
using Ixledor.Library.Threading;

using L = System.Timers.Timer;

internal sealed class CredentialStore
{
    private static readonly ILog log; // Initialize in static constructor after log4net initialized
    private static object syncRoot;
    /// <summary>
    /// Debounce timer. File events restart it, and its Elapsed handler stops it before reloading,
    /// so a burst of events yields one reload.
    /// </summary>
    private static L reloadTimer;
    private static FileSystemWatcher watcher;
    /// <summary>
    /// Multicast delegate of change listeners. It is updated only through the compare-exchange
    /// loops in AddChangedHandler and RemoveChangedHandler, and invoked from OnReloadTimerElapsed.
    /// </summary>
    private static ChangedHandler changed;
    public delegate void ChangedHandler(string p0, string p1);

    /// <summary>
    /// A failure to create the folder is logged and setup continues. Any failure building the timer
    /// or watcher is logged and leaves the fields assigned after it unset. The ap.vh registration
    /// still runs because it is outside the try.
    /// </summary>
    static CredentialStore()
    {
        log = LogManager.GetLogger(typeof(CredentialStore));
        syncRoot = new object();
        try
        {
            reloadTimer = new L();
            // With events at 0, 200 and 400 ms, the timer is restarted each time and fires once,
            // at about 900 ms.
            reloadTimer.Interval = 500.0;
            reloadTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnReloadTimerElapsed);
            try
            {
                if (!Directory.Exists(GetFolder()))
                {
                    Directory.CreateDirectory(GetFolder());
                }
            }
            catch (Exception ex)
            {
                CredentialStore.log.Error(StringTable.yv(2140634725) + CredentialStore.GetFolder(), ex);
            }
            // Filters on the store's own file name, so other files in the folder raise no events.
            FileSystemWatcher fileSystemWatcher = new FileSystemWatcher
            {
                Path = GetFolder(),
                Filter = GetFileName()
            };
            fileSystemWatcher.Created += new FileSystemEventHandler(CredentialStore.OnWatchedFileChanged);
            fileSystemWatcher.Changed += new FileSystemEventHandler(CredentialStore.OnWatchedFileChanged);
            fileSystemWatcher.Deleted += new FileSystemEventHandler(CredentialStore.OnWatchedFileChanged);
            fileSystemWatcher.Renamed += new RenamedEventHandler(CredentialStore.OnWatchedFileChanged);
            fileSystemWatcher.EnableRaisingEvents = true;
            watcher = fileSystemWatcher;
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140634653), exception);
        }
        ap.vh(new ap.ar(LaunchHelper));
    }

    public CredentialStore()
    {
    }

    /// <summary>
    /// Starts a program under the install folder, passing both values URL-encoded inside the
    /// argument string so spaces or separators in them cannot split it; a failure to start is only
    /// logged.
    /// </summary>
    private static void LaunchHelper(string a, string b)
    {
        try
        {
            Commands.Start(Directories.Install(ProductInfo2.GetInstance().InstallFolder()) + StringTable.yv(2140634683), StringTable.yv(2140634847) + HttpUtility.UrlEncode(a) + StringTable.yv(2140634855) + HttpUtility.UrlEncode(b), null);
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140634775), exception);
        }
    }

    /// <summary>
    /// Stops the timer under the SmartLock so it fires once per burst. Then, if any handler is
    /// registered, it reads the legacy pair and passes it on; when that read fails, the handlers
    /// receive two empty strings.
    /// </summary>
    private static void OnReloadTimerElapsed(object a, System.Timers.ElapsedEventArgs b)
    {
        try
        {
            SmartLock @lock = new SmartLock(StringTable.yv(2140634795), reloadTimer, 5000);
            using (@lock)
            {
                reloadTimer.Stop();
            }
            if (changed != null)
            {
                string arg;
                string arg2;
                TryReadLegacy(out arg, out arg2);
                changed(arg, arg2);
            }
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140633412), exception);
        }
    }

    /// <summary>
    /// Every Created, Changed, Deleted or Renamed event restarts the countdown. Locking on
    /// reloadTimer keeps this from interleaving with the Stop in OnReloadTimerElapsed.
    /// </summary>
    public static void OnWatchedFileChanged(object a, FileSystemEventArgs b)
    {
        try
        {
            SmartLock @lock = new SmartLock(StringTable.yv(2140633446), reloadTimer, 5000);
            using (@lock)
            {
                reloadTimer.Stop();
                reloadTimer.Start();
            }
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140633363), exception);
        }
    }

    private static string GetFolder()
    {
        return Directories.Cache(BuildInfo.LabelText);
    }

    private static string GetFileName()
    {
        return StringTable.yv(2140633394);
    }

    /// <summary>
    /// Built from the same folder and file name the watcher is set to, so writes here raise the
    /// watcher's own events.
    /// </summary>
    private static string GetFilePath()
    {
        return GetFolder() + StringTable.yv(2140633376) + GetFileName();
    }

    /// <summary>
    /// Takes syncRoot, which the write wrappers also take, so reads and writes made through these
    /// wrappers do not overlap.
    /// </summary>
    public static bool TryRead(out string a, out string b)
    {
        SmartLock @lock = new SmartLock(StringTable.yv(2140633384), syncRoot, 5000);
        bool result;
        using (@lock)
        {
            result = ReadCore(out a, out b);
        }
        return result;
    }

    /// <summary>
    /// Returns true whenever the file exists and decrypts and parses, even when the expected
    /// element is missing; in that case both values are empty strings. A missing file is logged at
    /// debug level and any exception is logged, each giving false with empty outputs.
    /// </summary>
    private static bool ReadCore(out string a, out string b)
    {
        // Declared outside the try so the CryptographicException handler can log a masked form of
        // the key that was used.
        string key = string.Empty;
        try
        {
            if (File.Exists(GetFilePath()))
            {
                string first = string.Empty;
                string second = string.Empty;
                string uuid = key = SystemFunctions.FetchSystemUUID(true);
                string xml = FileFunctions.ReadAllTextEncrypted(GetFilePath(), uuid);
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xml);
                // Only the first element with this tag is read. Its children are matched by name,
                // and when two children share a name the later one's text wins.
                XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName(StringTable.yv(2140633541));
                if (elementsByTagName.Count > 0)
                {
                    foreach (XmlNode xmlNode in elementsByTagName[0].ChildNodes)
                    {
                        string name;
                        if ((name = xmlNode.Name) != null)
                        {
                            if (!(name == StringTable.yv(2140633589)))
                            {
                                if (name == StringTable.yv(2140633597))
                                {
                                    second = xmlNode.InnerText;
                                }
                            }
                            else
                            {
                                first = xmlNode.InnerText;
                            }
                        }
                    }
                }
                a = first;
                b = second;
                return true;
            }
            CredentialStore.log.Debug(StringTable.yv(2140633573) + GetFilePath());
        }
        catch (CryptographicException ex)
        {
            CredentialStore.log.Error(StringTable.yv(2140633500) + CredentialStore.MaskKey(key) + StringTable.yv(2140633474), ex);
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140633482), exception);
        }
        a = string.Empty;
        b = string.Empty;
        return false;
    }

    /// <summary>
    /// Keeps the first three and last three characters around a StringTable marker. For example, a
    /// 36-character UUID keeps characters 0-2 and 33-35. Null or whitespace input is returned
    /// unchanged.
    /// </summary>
    private static string MaskKey(string a)
    {
        int num = 3;
        return string.IsNullOrWhiteSpace(a) ? a : (a.Substring(0, num) + StringTable.yv(2140633529) + a.Substring(a.Length - num));
    }

    public static bool TryReadLegacy(out string a, out string b)
    {
        SmartLock @lock = new SmartLock(StringTable.yv(2140633507), syncRoot, 5000);
        bool result;
        using (@lock)
        {
            result = ReadLegacyCore(out a, out b);
        }
        return result;
    }

    /// <summary>
    /// Same shape as ReadCore, but it looks under a different tag and child name for the second
    /// value and collects into a NamePair. The first child name is matched against the same
    /// StringTable entry ReadCore uses.
    /// </summary>
    private static bool ReadLegacyCore(out string a, out string b)
    {
        string key = string.Empty;
        try
        {
            if (File.Exists(GetFilePath()))
            {
                string uuid = key = SystemFunctions.FetchSystemUUID(true);
                string xml = FileFunctions.ReadAllTextEncrypted(GetFilePath(), uuid);
                NamePair pair = default(NamePair);
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xml);
                XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName(StringTable.yv(2140633180));
                if (elementsByTagName.Count > 0)
                {
                    foreach (XmlNode xmlNode in elementsByTagName[0].ChildNodes)
                    {
                        string name;
                        if ((name = xmlNode.Name) != null)
                        {
                            if (!(name == StringTable.yv(2140633589)))
                            {
                                if (name == StringTable.yv(2140633166))
                                {
                                    pair.Value = xmlNode.InnerText;
                                }
                            }
                            else
                            {
                                pair.Name = xmlNode.InnerText;
                            }
                        }
                    }
                }
                a = pair.Name;
                b = pair.Value;
                return true;
            }
            CredentialStore.log.Debug(StringTable.yv(2140633206) + GetFilePath());
        }
        catch (CryptographicException ex)
        {
            CredentialStore.log.Error(StringTable.yv(2140633500) + CredentialStore.MaskKey(key) + StringTable.yv(2140633474), ex);
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140633193), exception);
        }
        a = string.Empty;
        b = string.Empty;
        return false;
    }

    public static bool TryWrite(string a, string b)
    {
        SmartLock @lock = new SmartLock(StringTable.yv(2140633116), syncRoot, 5000);
        bool result;
        using (@lock)
        {
            result = WriteCore(a, b);
        }
        return result;
    }

    /// <summary>
    /// Calls ReadLegacyCore directly, since TryWrite already holds syncRoot, and writes the legacy
    /// pair back beside the new one. If that read fails, the legacy pair is rewritten as two empty
    /// strings.
    /// </summary>
    private static bool WriteCore(string a, string b)
    {
        try
        {
            string host;
            string device;
            CredentialStore.ReadLegacyCore(out host, out device);
            return CredentialStore.WriteFile(a, b, host, device);
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140633099), exception);
        }
        return false;
    }

    public static bool TryWriteLegacy(string a, string b)
    {
        SmartLock @lock = new SmartLock(StringTable.yv(2140633134), syncRoot, 5000);
        bool result;
        using (@lock)
        {
            result = WriteLegacyCore(a, b);
        }
        return result;
    }

    /// <summary>
    /// Mirror of WriteCore: keeps the main pair read through ReadCore and writes the new legacy
    /// pair. It then passes the new values to ap.vh whether or not the write succeeded.
    /// </summary>
    private static bool WriteLegacyCore(string a, string b)
    {
        try
        {
            string host;
            string device;
            CredentialStore.ReadCore(out host, out device);
            bool result = CredentialStore.WriteFile(host, device, a, b);
            ap.vh(a, b);
            return result;
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140633099), exception);
        }
        return false;
    }

    /// <summary>
    /// Parses the XmlBuilder output into an XmlDocument first, so malformed XML throws and is
    /// logged before anything is written. The text is encrypted with the same FetchSystemUUID(true)
    /// value the readers use, and then FileFunctions.RemoveAccessAll is applied to the written
    /// file.
    /// </summary>
    private static bool WriteFile(string a, string b, string c, string d)
    {
        try
        {
            if (!Directory.Exists(GetFolder()))
            {
                Directory.CreateDirectory(GetFolder());
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(XmlBuilder.BuildXmlDocument(a, b, c, d));
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                {
                    xmlDocument.WriteContentTo(xmlWriter);
                }
                string text = SystemFunctions.FetchSystemUUID(true);
                CredentialStore.log.Debug(StringTable.yv(2140633285) + CredentialStore.MaskKey(text));
                FileFunctions.WriteAllTextEncrypted(GetFilePath(), stringWriter.ToString(), text);
            }
            FileFunctions.RemoveAccessAll(GetFilePath(), false);
            return true;
        }
        catch (Exception exception)
        {
            CredentialStore.log.Error(StringTable.yv(2140633099), exception);
        }
        return false;
    }

    /// <summary>
    /// Lock-free add: combines onto the current delegate and publishes with CompareExchange. If
    /// another thread changed the field in between, the exchange returns that newer value and the
    /// loop retries on it, so no concurrent add or remove is lost.
    /// </summary>
    public static void AddChangedHandler(ChangedHandler a)
    {
        ChangedHandler current = changed;
        ChangedHandler previous;
        do
        {
            previous = current;
            ChangedHandler value = (ChangedHandler)Delegate.Combine(previous, a);
            current = Interlocked.CompareExchange(ref CredentialStore.changed, value, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Same retry loop as AddChangedHandler, using Delegate.Remove; removing a handler that was
    /// never added leaves the delegate unchanged.
    /// </summary>
    public static void RemoveChangedHandler(ChangedHandler a)
    {
        ChangedHandler current = changed;
        ChangedHandler previous;
        do
        {
            previous = current;
            ChangedHandler value = (ChangedHandler)Delegate.Remove(previous, a);
            current = Interlocked.CompareExchange(ref CredentialStore.changed, value, previous);
        }
        while (current != previous);
    }
}
