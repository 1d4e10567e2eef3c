/*
 * Keeps process-wide license status in static fields and forwards most operations to
 * Resources.GetInstance(), passing a string key and the call's arguments. Methods that call bea
 * cast its result to their return type; those that call bwb return nothing. The static constructor
 * prepares a 500 ms timer and a FileSystemWatcher on the cache folder, and both send their events
 * down that same forwarding path. Refresh and file-changed subscribers are kept in delegate fields
 * that are updated without locks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Timers;

internal sealed class LicenseStatusProvider
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LicenseStatusProvider));
    private static object syncRoot = new object();
    private static bool flag = false;
    private static string textA = string.Empty;
    private static string textB = string.Empty;
    private static string textC = string.Empty;
    private static string textD = string.Empty;
    private static string textE = string.Empty;
    private static uint firstLimit = 2u;
    private static DateTime firstTimestamp = DateTime.MinValue;
    private static DateTime secondTimestamp = DateTime.MinValue;
    private static List<CacheRecord> records = new List<CacheRecord>();
    private static uint secondLimit = 45u;
    private static RefreshHandler refreshHandlers;
    private static FileChangedHandler fileChangedHandlers;
    private static System.Timers.Timer timer;
    private static int delayMilliseconds = 30000;

    static LicenseStatusProvider()
    {
        // Any failure during setup is logged and swallowed, so type initialization itself does not
        // fail, but the setup steps after the failing one are skipped.
        try
        {
            // The timer is configured but not started here; a System.Timers.Timer stays disabled
            // until it is started or Enabled is set.
            timer = new System.Timers.Timer();
            timer.Interval = 500d;
            timer.Elapsed += new ElapsedEventHandler(OnTimerElapsed);
            // A failure to create the folder is logged and setup continues. The watcher is still
            // attempted, and setting its Path throws if the folder is missing, which lands in the
            // outer catch.
            try
            {
                if (!Directory.Exists(GetCacheFolder()))
                {
                    Directory.CreateDirectory(GetCacheFolder());
                }
            }
            catch (Exception ex)
            {
                log.Error(ResourceStrings.GetString(-903214941) + GetCacheFolder(), ex);
            }
            // Watches only names matching the resource-provided filter. Created, changed, deleted
            // and renamed events all go to one handler.
            FileSystemWatcher watcher = new FileSystemWatcher
            {
                Path = GetCacheFolder(),
                Filter = ResourceStrings.GetString(-903212449)
            };
            watcher.Created += new FileSystemEventHandler(OnCacheFolderChanged);
            watcher.Changed += new FileSystemEventHandler(OnCacheFolderChanged);
            watcher.Deleted += new FileSystemEventHandler(OnCacheFolderChanged);
            watcher.Renamed += new RenamedEventHandler(OnCacheFolderChanged);
            // Events flow only once this is set, after all handlers are attached.
            watcher.EnableRaisingEvents = true;
        }
        catch (Exception ex)
        {
            log.Error(ResourceStrings.GetString(-903214245), ex);
        }
    }

    public static void AddRefreshHandler(RefreshHandler handler)
    {
        // Lock-free add: combine with the value just read, then publish with CompareExchange only
        // if the field still holds that value. If another thread changed it in the meantime, the
        // returned value becomes the new starting point and the loop retries, so no concurrent
        // update is lost.
        RefreshHandler current = refreshHandlers;
        RefreshHandler observed;
        do
        {
            observed = current;
            RefreshHandler combined = (RefreshHandler)Delegate.Combine(observed, handler);
            current = Interlocked.CompareExchange(ref refreshHandlers, combined, observed);
        }
        while (current != observed);
    }

    public static void RemoveRefreshHandler(RefreshHandler handler)
    {
        RefreshHandler current = refreshHandlers;
        RefreshHandler observed;
        do
        {
            observed = current;
            // Delegate.Remove returns the list unchanged when the handler is absent, and null when
            // the last handler is removed.
            RefreshHandler reduced = (RefreshHandler)Delegate.Remove(observed, handler);
            current = Interlocked.CompareExchange(ref refreshHandlers, reduced, observed);
        }
        while (current != observed);
    }

    /// <summary>
    /// Same retry loop as AddRefreshHandler, applied to the file-changed list.
    /// </summary>
    public static void AddFileChangedHandler(FileChangedHandler handler)
    {
        FileChangedHandler current = fileChangedHandlers;
        FileChangedHandler observed;
        do
        {
            observed = current;
            FileChangedHandler combined = (FileChangedHandler)Delegate.Combine(observed, handler);
            current = Interlocked.CompareExchange(ref fileChangedHandlers, combined, observed);
        }
        while (current != observed);
    }

    /// <summary>
    /// Same retry loop as RemoveRefreshHandler, applied to the file-changed list.
    /// </summary>
    public static void RemoveFileChangedHandler(FileChangedHandler handler)
    {
        FileChangedHandler current = fileChangedHandlers;
        FileChangedHandler observed;
        do
        {
            observed = current;
            FileChangedHandler reduced = (FileChangedHandler)Delegate.Remove(observed, handler);
            current = Interlocked.CompareExchange(ref fileChangedHandlers, reduced, observed);
        }
        while (current != observed);
    }

    private static void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        // Forwards the timer's sender and event arguments under a fixed key. Elapsed is raised on
        // a thread-pool thread unless a SynchronizingObject is set.
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "PE[CA-7:,f", new object[] { sender, e });
    }

    private static void OnCacheFolderChanged(object sender, FileSystemEventArgs e)
    {
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "NTVW9-7:,f", new object[] { sender, e });
    }

    /// <summary>
    /// Resolves the folder through the library's Cache helper with the app's folder name. It is
    /// looked up again on each call rather than stored.
    /// </summary>
    private static string GetCacheFolder()
    {
        return Ixledor.Library.Directories.Cache(AppConstants.CacheFolderName);
    }

    private static bool CheckState()
    {
        // The result is unboxed to bool, so a null or non-bool result throws.
        return (bool)Resources.GetInstance().bea(Resources.GetResourceStream(), "#NR3Z-7:,f", null);
    }

    private static void RunInternalA()
    {
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "\"Ec%=-7:,f", null);
    }

    public static void NotifyFileChanged(string first, string second)
    {
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "-f?=!-7:,f", new object[] { first, second });
    }

    public static void SetEnabled(bool enabled)
    {
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "Dso##-7:,f", new object[] { enabled });
    }

    public static void Start()
    {
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "^i1VJ-7:,f", null);
    }

    private static void RunInternalB()
    {
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "U.$CV-7:,f", null);
    }

    private static void RunInternalC()
    {
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "J#XhC-7:,f", null);
    }

    private static void RunInternalD()
    {
        Resources.GetInstance().bwb(Resources.GetResourceStream(), "a13NE-7:,f", null);
    }

    private static CacheEntry GetEntry(DateTime time)
    {
        return (CacheEntry)Resources.GetInstance().bea(Resources.GetResourceStream(), "9^F)R-7:,f", new object[] { time });
    }

    public static List<CacheRecord> ListEntries(string filter, bool option)
    {
        // The cast lets a null result pass through; a result of any other type throws
        // InvalidCastException.
        return (List<CacheRecord>)Resources.GetInstance().bea(Resources.GetResourceStream(), "E9\\bt-7:,f", new object[] { filter, option });
    }

    public static LicenseStatus GetCurrent()
    {
        return (LicenseStatus)Resources.GetInstance().bea(Resources.GetResourceStream(), "7e\\5W-7:,f", null);
    }

    private static LicenseStatus ComputeStatus(bool option)
    {
        return (LicenseStatus)Resources.GetInstance().bea(Resources.GetResourceStream(), "jRsoJ-7:,f", new object[] { option });
    }

    public static bool HasPending()
    {
        // Same unboxing rule as CheckState: a null or non-bool result throws.
        return (bool)Resources.GetInstance().bea(Resources.GetResourceStream(), "/)_g&-7:,f", null);
    }

    private static bool CheckCondition()
    {
        return (bool)Resources.GetInstance().bea(Resources.GetResourceStream(), "@GrO\\-7:,f", null);
    }

    /// <summary>
    /// Signatures for the subscribers stored by the add and remove methods above.
    /// </summary>
    public delegate void FileChangedHandler(string first, string second);

    public delegate void RefreshHandler();
}
