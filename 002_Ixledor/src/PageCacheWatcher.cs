using System;
using System.IO;
using System.Threading;
using System.Timers;

using log4net;

/// <summary>
/// Passes licence status on. RaiseStatus hands a new pair of values to the status handlers
/// (LicenseStore forwards it as a command). The completed handlers run once the product's cache
/// file in the cache folder has been written and has settled for 500 ms (the tray then applies the
/// licence again). The bodies were virtualized; the static constructor follows the plain twin in
/// part 009 (LicenseStatusProvider), the rest the debounce of LicenseStore.
/// </summary>
internal sealed class PageCacheWatcher
{
    private static readonly ILog log = LogManager.GetLogger(typeof(PageCacheWatcher));
    private static ValueChangedHandler statusHandlers;
    private static ActionHandler completedHandlers;
    private static System.Timers.Timer timer;
    private static FileSystemWatcher watcher;

    static PageCacheWatcher()
    {
        try
        {
            timer = new System.Timers.Timer();
            timer.Interval = 500d;
            timer.AutoReset = false;
            timer.Elapsed += new ElapsedEventHandler(OnTimerElapsed);
            string folder = Ixledor.Library.Directories.Cache(BuildInfo.CacheFolder);
            Directory.CreateDirectory(folder);
            watcher = new FileSystemWatcher
            {
                Path = folder,
                Filter = StringLookup.cla(1249652382)
            };
            watcher.Created += new FileSystemEventHandler(OnCacheChanged);
            watcher.Changed += new FileSystemEventHandler(OnCacheChanged);
            watcher.Renamed += new RenamedEventHandler(OnCacheChanged);
            watcher.EnableRaisingEvents = true;
        }
        catch (Exception ex)
        {
            log.Error("Cannot watch the cache folder", ex);
        }
    }

    public static void AddStatusHandler(ValueChangedHandler handler)
    {
        ValueChangedHandler current = statusHandlers, observed;
        do
        {
            observed = current;
            current = Interlocked.CompareExchange(ref statusHandlers, (ValueChangedHandler)Delegate.Combine(observed, handler), observed);
        }
        while (current != observed);
    }

    public static void AddCompletedHandler(ActionHandler handler)
    {
        ActionHandler current = completedHandlers, observed;
        do
        {
            observed = current;
            current = Interlocked.CompareExchange(ref completedHandlers, (ActionHandler)Delegate.Combine(observed, handler), observed);
        }
        while (current != observed);
    }

    public static void RaiseStatus(string first, string second)
    {
        ValueChangedHandler handlers = statusHandlers;
        if (handlers != null)
        {
            handlers(first, second);
        }
    }

    private static void OnCacheChanged(object sender, FileSystemEventArgs e)
    {
        timer.Stop();
        timer.Start();
    }

    private static void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        try
        {
            ActionHandler handlers = completedHandlers;
            if (handlers != null)
            {
                handlers();
            }
        }
        catch (Exception ex)
        {
            log.Error("A cache handler failed", ex);
        }
    }

    public delegate void ValueChangedHandler(string first, string second);

    public delegate void ActionHandler();
}
