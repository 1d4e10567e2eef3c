/*
 * Keeps static cache state and notifies subscribers about cache changes. The static constructor
 * prepares a 500 ms timer wired to OnTimerElapsed, makes sure the common cache directory exists,
 * and points a FileSystemWatcher at it so that created, changed, deleted and renamed files
 * matching a looked-up filter all reach OnCacheChanged. The constructor only sets the timer's
 * interval and handler and does not start it. Subscribers attach and detach through the four
 * handler methods, which update the shared delegate fields without locks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using log4net;

internal sealed partial class CacheWatcher
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(CacheWatcher));
    private static object syncRoot = new object();
    private static bool loaded = false;
    private static string cachedName = string.Empty;
    private static string cachedValue = string.Empty;
    private static string cachedText = string.Empty;
    private static string cachedDetail = string.Empty;
    private static string cachedSource = string.Empty;
    private static uint maxAttempts = 2u;
    private static DateTime lastLoad = DateTime.MinValue;
    private static DateTime lastChange = DateTime.MinValue;
    private static List<CacheEntry> entries = new List<CacheEntry>();
    private static uint refreshSeconds = 45u;
    private static RefreshHandler refreshHandlers;
    private static EntryHandler entryHandlers;
    private static System.Timers.Timer timer;
    private static int reloadDelay = 30000;

    /// <summary>
    /// Both try blocks log and swallow errors, because an exception escaping a static constructor
    /// would surface as TypeInitializationException on every later use of the class.
    /// </summary>
    static CacheWatcher()
    {
        try
        {
            timer = new System.Timers.Timer();
            timer.Interval = 500;
            timer.Elapsed += OnTimerElapsed;
            try
            {
                // A failure to create the directory is only logged; setting the watcher's Path to
                // a missing directory then throws, and the outer catch logs that.
                if (!Directory.Exists(GetCacheDirectory()))
                {
                    Directory.CreateDirectory(GetCacheDirectory());
                }
            }
            catch (Exception ex)
            {
                Log.Error(StringResolver.Lookup(1471056754) + GetCacheDirectory(), ex);
            }
            FileSystemWatcher watcher = new FileSystemWatcher { Path = GetCacheDirectory(), Filter = StringResolver.Lookup(1471057963) };
            watcher.Created += OnCacheChanged;
            watcher.Changed += OnCacheChanged;
            watcher.Deleted += OnCacheChanged;
            watcher.Renamed += OnCacheChanged;
            watcher.EnableRaisingEvents = true;
        }
        catch (Exception ex)
        {
            Log.Error(StringResolver.Lookup(1471056730), ex);
        }
    }

    /// <summary>
    /// Lock-free add: combine the handler with the snapshot, then CompareExchange stores the result
    /// only if the field still holds that snapshot; if another thread changed it, the returned
    /// newer value becomes the snapshot and the loop retries.
    /// </summary>
    public static void AddRefreshHandler(RefreshHandler handler)
    {
        RefreshHandler current = refreshHandlers;
        RefreshHandler previous;
        do
        {
            previous = current;
            RefreshHandler combined = (RefreshHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref refreshHandlers, combined, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Same retry loop as AddRefreshHandler; Delegate.Remove drops the last matching occurrence,
    /// returns the list unchanged when the handler is absent, and leaves null once the last handler
    /// goes.
    /// </summary>
    public static void RemoveRefreshHandler(RefreshHandler handler)
    {
        RefreshHandler current = refreshHandlers;
        RefreshHandler previous;
        do
        {
            previous = current;
            RefreshHandler remaining = (RefreshHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref refreshHandlers, remaining, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Same compare-and-swap loop as AddRefreshHandler, applied to the entry handler field.
    /// </summary>
    public static void AddEntryHandler(EntryHandler handler)
    {
        EntryHandler current = entryHandlers;
        EntryHandler previous;
        do
        {
            previous = current;
            EntryHandler combined = (EntryHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref entryHandlers, combined, previous);
        }
        while (current != previous);
    }

    public static void RemoveEntryHandler(EntryHandler handler)
    {
        EntryHandler current = entryHandlers;
        EntryHandler previous;
        do
        {
            previous = current;
            EntryHandler remaining = (EntryHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref entryHandlers, remaining, previous);
        }
        while (current != previous);
    }

    private static string GetCacheDirectory()
    {
        return Ixledor.Library.Directories.Cache(DirectoryKind.Common);
    }

    public delegate void EntryHandler(string name, string value);

    public delegate void RefreshHandler();
}
