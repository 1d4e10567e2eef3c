/*
 * Keeps a pair of license values and a second pair of field values together in one encrypted XML
 * file in the cache folder, keyed to the machine UUID. A FileSystemWatcher on that file restarts a
 * 500 ms timer on each event, so a burst of changes ends in one tick that reads the fields and
 * raises licenseChanged. The public load and save methods take the sync lock and then call private
 * readers and writers that do not lock. A save first reads the pair it is not changing, then
 * rewrites all four values together. Status changes from PageCacheWatcher are passed on as a
 * command built from URL-encoded values.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Timers;
using System.Web;
using System.Xml;

using Ixledor.Library;
using Ixledor.Library.Threading;

using log4net;

internal sealed class LicenseStore
{
    private static readonly ILog log;
    /// <summary>
    /// Lock taken by every public read and save, so that reads and writes of the license file do
    /// not interleave.
    /// </summary>
    private static object sync;
    /// <summary>
    /// Debounce timer. It is created here but only started by OnFileChanged, and the Elapsed
    /// handler stops it again.
    /// </summary>
    private static System.Timers.Timer changeTimer;

    /// <summary>
    /// Raised on the timer's thread with the two field values read by TryLoadLicenseFields.
    /// </summary>
    private static event LicenseChangedHandler licenseChanged;

    /// <summary>
    /// Any failure while setting up the timer, folder or watcher is logged and swallowed, so the
    /// type still initializes but may not be watching the file.
    /// </summary>
    static LicenseStore()
    {
        log = LogManager.GetLogger(typeof(LicenseStore));
        sync = new object();
        try
        {
            changeTimer = new System.Timers.Timer();
            changeTimer.Interval = 500d;
            changeTimer.Elapsed += OnTimerElapsed;
            try
            {
                // The watcher needs its folder to exist. A failure to create it is logged and
                // setup continues; if the watcher then cannot be built, the outer handler logs
                // that too.
                if (!Directory.Exists(LicenseFolder()))
                {
                    Directory.CreateDirectory(LicenseFolder());
                }
            }
            catch (Exception e)
            {
                log.Error(StringLookup.Get(1249652206) + LicenseFolder(), e);
            }

            FileSystemWatcher watcher = new FileSystemWatcher
            {
                Path = LicenseFolder(),
                Filter = LicenseFileName()
            };
            // All four kinds of file event go to the same handler, which only restarts the
            // debounce timer.
            watcher.Created += OnFileChanged;
            watcher.Changed += OnFileChanged;
            watcher.Deleted += OnFileChanged;
            watcher.Renamed += OnFileChanged;
            watcher.EnableRaisingEvents = true;
        }
        catch (Exception e)
        {
            log.Error(StringLookup.Get(1249652166), e);
        }

        // Registered outside the try block, so status forwarding works even when the watcher setup
        // failed.
        PageCacheWatcher.AddStatusHandler(new PageCacheWatcher.ValueChangedHandler(OnStatusChanged));
    }

    private static void OnStatusChanged(string first, string second)
    {
        try
        {
            // Each value is URL-encoded before it is joined into the command string, so characters
            // such as spaces or ampersands in a value cannot split it.
            Commands.Start(StringLookup.Get(1249652136) + HttpUtility.UrlEncode(first) + StringLookup.Get(1249652112) + HttpUtility.UrlEncode(second), null, null);
        }
        catch (Exception e)
        {
            log.Error(StringLookup.Get(1249652064), e);
        }
    }

    private static void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        try
        {
            // Stops the timer under a SmartLock on the timer object with a 5000 timeout, the same
            // lock OnFileChanged uses, so each burst of changes produces one read.
            using (new SmartLock(StringLookup.Get(1249652060), changeTimer, 5000))
            {
                changeTimer.Stop();
            }

            // The fields are read only when there is a subscriber. The read takes the sync lock,
            // and a failed read hands empty strings to the handlers.
            if (licenseChanged != null)
            {
                string first, second;
                TryLoadLicenseFields(out first, out second);
                licenseChanged(first, second);
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249652019), ex);
        }
    }

    public static void OnFileChanged(object sender, FileSystemEventArgs e)
    {
        try
        {
            using (new SmartLock(StringLookup.Get(1249651985), changeTimer, 5000))
            {
                // Stopping and then starting resets the 500 ms interval, so the read happens only
                // after events have stopped arriving for that long.
                changeTimer.Stop();
                changeTimer.Start();
            }
        }
        catch (Exception ex)
        {
            log.Error(StringLookup.Get(1249651940), ex);
        }
    }

    private static string LicenseFolder()
    {
        return Directories.Cache(BuildInfo.CacheFolder);
    }

    private static string LicenseFileName()
    {
        return StringLookup.Get(1249651909);
    }

    private static string LicenseFilePath()
    {
        // Joins the folder and the file name with a string from StringLookup between them.
        return LicenseFolder() + StringLookup.Get(1249651927) + LicenseFileName();
    }

    /// <summary>
    /// Returns the license pair under the sync lock. It returns false with empty strings when the
    /// file is missing or cannot be read or decrypted.
    /// </summary>
    public static bool TryLoadLicense(out string first, out string second)
    {
        using (new SmartLock(StringLookup.Get(1249651935), sync, 5000))
        {
            return ReadLicense(out first, out second);
        }
    }

    /// <summary>
    /// Does not lock itself. It is called by TryLoadLicense and SaveFields, both of which already
    /// hold sync.
    /// </summary>
    private static bool ReadLicense(out string first, out string second)
    {
        string uuid = string.Empty;
        try
        {
            if (File.Exists(LicenseFilePath()))
            {
                string firstValue = string.Empty;
                string secondValue = string.Empty;
                // The machine UUID is the key passed for decryption, the same one WriteLicenseFile
                // uses when it encrypts.
                uuid = SystemFunctions.FetchSystemUUID(true);
                string content = FileFunctions.ReadAllTextEncrypted(LicenseFilePath(), uuid);
                XmlDocument document = new XmlDocument();
                // A null resolver stops external resources from being fetched while the XML is
                // loaded.
                document.XmlResolver = null;
                document.LoadXml(content);
                // Only the children of the first matching element are read. Unknown child names
                // are ignored, and missing ones leave their value empty.
                XmlNodeList nodes = document.GetElementsByTagName(StringLookup.Get(1249651890));
                if (nodes.Count > 0)
                {
                    foreach (XmlNode node in nodes[0].ChildNodes)
                    {
                        string name = node.Name;
                        if (name == StringLookup.Get(1249651842))
                        {
                            firstValue = node.InnerText;
                        }
                        else if (name == StringLookup.Get(1249651850))
                        {
                            secondValue = node.InnerText;
                        }
                    }
                }
                first = firstValue;
                second = secondValue;
                // Returns true whenever the file exists and parses, even if the expected element
                // was absent and both values are empty.
                return true;
            }
            log.Debug(StringLookup.Get(1249651858) + LicenseFilePath());
        }
        catch (CryptographicException e)
        {
            // The UUID is masked before it is logged.
            log.Error(StringLookup.Get(1249651819) + MaskSecret(uuid) + StringLookup.Get(1249651829), e);
        }
        catch (Exception e)
        {
            log.Error(StringLookup.Get(1249651837), e);
        }
        first = string.Empty;
        second = string.Empty;
        return false;
    }

    /// <summary>
    /// Keeps the first three and last three characters around a looked-up middle string. For a
    /// 36-character UUID, 30 characters are hidden. Null or blank input is returned unchanged.
    /// </summary>
    private static string MaskSecret(string secret)
    {
        int visible = 3;
        if (string.IsNullOrWhiteSpace(secret))
        {
            return secret;
        }
        return secret.Substring(0, visible) + StringLookup.Get(1249651790) + secret.Substring(secret.Length - visible);
    }

    public static bool TryLoadLicenseFields(out string first, out string second)
    {
        using (new SmartLock(StringLookup.Get(1249651796), sync, 5000))
        {
            return ReadLicenseFields(out first, out second);
        }
    }

    /// <summary>
    /// Same flow as ReadLicense, but it reads a different element and a different second child
    /// name; the first child name is the same. Missing children leave the default held by
    /// StringPair rather than empty strings.
    /// </summary>
    private static bool ReadLicenseFields(out string first, out string second)
    {
        string uuid = string.Empty;
        try
        {
            if (File.Exists(LicenseFilePath()))
            {
                uuid = SystemFunctions.FetchSystemUUID(true);
                string content = FileFunctions.ReadAllTextEncrypted(LicenseFilePath(), uuid);
                StringPair fields = default(StringPair);
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(content);
                XmlNodeList nodes = document.GetElementsByTagName(StringLookup.Get(1249651755));
                if (nodes.Count > 0)
                {
                    foreach (XmlNode node in nodes[0].ChildNodes)
                    {
                        string name = node.Name;
                        if (name == StringLookup.Get(1249651842))
                        {
                            fields.First = node.InnerText;
                        }
                        else if (name == StringLookup.Get(1249651769))
                        {
                            fields.Second = node.InnerText;
                        }
                    }
                }
                first = fields.First;
                second = fields.Second;
                return true;
            }
            log.Debug(StringLookup.Get(1249651713) + LicenseFilePath());
        }
        catch (CryptographicException e)
        {
            log.Error(StringLookup.Get(1249651819) + MaskSecret(uuid) + StringLookup.Get(1249651829), e);
        }
        catch (Exception e)
        {
            log.Error(StringLookup.Get(1249651742), e);
        }
        first = string.Empty;
        second = string.Empty;
        return false;
    }

    public static bool TrySaveLicense(string first, string second)
    {
        using (new SmartLock(StringLookup.Get(1249651691), sync, 5000))
        {
            return SaveLicense(first, second);
        }
    }

    /// <summary>
    /// Reads the current field pair first so that writing the new license pair keeps it. If that
    /// read fails, the fields come back empty and are written as empty.
    /// </summary>
    private static bool SaveLicense(string first, string second)
    {
        try
        {
            string fieldFirst, fieldSecond;
            // Calls the unlocked reader, because TrySaveLicense already holds sync.
            ReadLicenseFields(out fieldFirst, out fieldSecond);
            return WriteLicenseFile(first, second, fieldFirst, fieldSecond);
        }
        catch (Exception e)
        {
            log.Error(StringLookup.Get(1249651708), e);
        }
        return false;
    }

    public static bool SaveLicenseFields(string first, string second)
    {
        using (new SmartLock(StringLookup.Get(1249651673), sync, 5000))
        {
            return SaveFields(first, second);
        }
    }

    /// <summary>
    /// Reads the current license pair so that it is written back alongside the new field pair.
    /// </summary>
    private static bool SaveFields(string first, string second)
    {
        try
        {
            string licenseFirst, licenseSecond;
            ReadLicense(out licenseFirst, out licenseSecond);
            bool saved = WriteLicenseFile(licenseFirst, licenseSecond, first, second);
            // The status is raised with the new fields whether or not the write succeeded.
            PageCacheWatcher.RaiseStatus(first, second);
            return saved;
        }
        catch (Exception e)
        {
            log.Error(StringLookup.Get(1249651708), e);
        }
        return false;
    }

    /// <summary>
    /// Fills a looked-up XML template with the four values using string.Format, parses the result
    /// and writes it through XmlWriter. It then encrypts the text to the license path with the
    /// machine UUID as the key. Any exception is logged and gives false.
    /// </summary>
    private static bool WriteLicenseFile(string licenseFirst, string licenseSecond, string fieldFirst, string fieldSecond)
    {
        try
        {
            if (!Directory.Exists(LicenseFolder()))
            {
                // Recreates the folder in case it was removed after the static constructor ran.
                Directory.CreateDirectory(LicenseFolder());
            }

            using (StringWriter output = new StringWriter())
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(string.Format(StringLookup.Get(1249651634), licenseFirst, licenseSecond, fieldFirst, fieldSecond));
                using (XmlWriter writer = XmlWriter.Create(output))
                {
                    document.WriteContentTo(writer);
                }

                string uuid = SystemFunctions.FetchSystemUUID(true);
                log.Debug(StringLookup.Get(1249651470) + MaskSecret(uuid));
                FileFunctions.WriteAllTextEncrypted(LicenseFilePath(), output.ToString(), uuid);
            }
            // Runs only after the encrypted write has succeeded; an exception here also makes the
            // method return false.
            FileFunctions.RemoveAccessAll(LicenseFilePath(), false);
            return true;
        }
        catch (Exception e)
        {
            log.Error(StringLookup.Get(1249651708), e);
        }
        return false;
    }

    public static void AddChangedHandler(LicenseChangedHandler handler)
    {
        licenseChanged += handler;
    }

    public static void RemoveChangedHandler(LicenseChangedHandler handler)
    {
        licenseChanged -= handler;
    }

    public delegate void LicenseChangedHandler(string first, string second);
}
