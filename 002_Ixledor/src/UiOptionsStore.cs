/*
 * Keeps one process-wide IxledorUIOptions object, which the static constructor loads from disk and
 * which is saved back as XML on request. Loading tries a per-user file in the settings folder
 * first, then a file under the local application data folder. When neither yields options, a fresh
 * default object is used. Reads and writes run inside a SmartLock on the shared syncRoot, and
 * failures are logged or swallowed rather than thrown.
 */
using System;
using log4net;
using Ixledor.ui.Options;

internal sealed class UIOptionsStore {
    private static readonly ILog log;
    private static Object syncRoot;
    private static IxledorUIOptions options;

    static UIOptionsStore() {
        // log and syncRoot must be set before LoadOptions runs, because ReadOptions logs and every
        // load takes a SmartLock on syncRoot.
        log = LogManager.GetLogger(typeof(UIOptionsStore));
        syncRoot = new Object();
        options = null;
        options = LoadOptions();
        if (options == null) {
            options = new IxledorUIOptions();
        }
    }

    public UIOptionsStore() {
    }

    public static IxledorUIOptions GetOptions() {
        return options;
    }

    /// <summary>
    /// This reads the files again on each call instead of checking the cached options.
    /// </summary>
    public static bool HasStoredOptions() {
        return LoadOptions() != null;
    }

    public static void SaveCurrentOptions() {
        try {
            WriteOptions(GetOptions());
        } catch (Exception e) {
            log.Error(StringDecryptor.aca(-671073342), e);
        }
    }

    private static IxledorUIOptions LoadOptions() {
        using (Ixledor.Library.Threading.SmartLock l = new Ixledor.Library.Threading.SmartLock(StringDecryptor.aca(-671074270), syncRoot, 5000)) {
            try {
                // This path is built the same way as the one WriteOptions writes to, so saved
                // options are found here first.
                IxledorUIOptions result = ReadOptions(Ixledor.Library.Directories
                                                             .Settings(BuildInfo.CacheFolder) +
                                                         StringDecryptor.aca(-671074288) + Environment.UserName +
                                                         StringDecryptor.aca(-671074296));

                if (result != null) {
                    return result;
                }
            } catch (Exception) {
            }

            try {
                IxledorUIOptions result = ReadOptions(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                    StringDecryptor.aca(-671074182));
                if (result != null) {
                    return result;
                }
            } catch (Exception) {
            }
        }

        return null;
    }

    private static IxledorUIOptions ReadOptions(String s) {
        using (Ixledor.Library.Threading.SmartLock l = new Ixledor.Library.Threading.SmartLock(StringDecryptor.aca(-671074215), syncRoot, 5000)) {
            // A missing file, a null deserialization result and a read error (which is logged) all
            // produce null.
            if (System.IO.File.Exists(s)) {
                try {
                    System.Xml.Serialization.XmlSerializer x =
                        new System.Xml.Serialization.XmlSerializer(typeof(IxledorUIOptions));
                    System.IO.TextReader tr = new System.IO.StreamReader(s);
                    try {
                        log.Debug(StringDecryptor.aca(-671074237));
                        IxledorUIOptions o = (IxledorUIOptions)x.Deserialize(tr);
                        if (o == null) {
                            log.Debug(StringDecryptor.aca(-671074124));
                        } else {
                            return o;
                        }
                    } finally {
                        // The reader is closed whether deserialization returns or throws.
                        tr.Close();
                    }
                } catch (Exception e) {
                    log.Error(StringDecryptor.aca(-671074165), e);
                }
            }
        }

        return null;
    }

    public static void WriteOptions(IxledorUIOptions o) {
        using (Ixledor.Library.Threading.SmartLock l = new Ixledor.Library.Threading.SmartLock(StringDecryptor.aca(-671074056), syncRoot, 5000)) {
            try {
                System.Xml.Serialization.XmlSerializer x =
                    new System.Xml.Serialization.XmlSerializer(typeof(IxledorUIOptions));
                // The settings folder is created on first save so that the StreamWriter can open
                // the file.
                if (!System.IO.Directory.Exists(Ixledor.Library.Directories.Settings(BuildInfo.CacheFolder))) {
                    System.IO.Directory.CreateDirectory(
                        Ixledor.Library.Directories.Settings(BuildInfo.CacheFolder));
                }

                System.IO.TextWriter tw =
                    new System.IO.StreamWriter(Ixledor.Library.Directories.Settings(BuildInfo.CacheFolder) +
                                               StringDecryptor.aca(-671074288) + Environment.UserName +
                                               StringDecryptor.aca(-671074296));
                x.Serialize(tw, o);
                tw.Close();
                return;
            } catch (Exception e) {
                log.Error(StringDecryptor.aca(-671074066), e);
            }
        }
    }
}
