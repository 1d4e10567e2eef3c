using log4net;

/// <summary>
/// The tray program's usage and error reports, by the names its callers use. The product's report
/// server is not in the sources, so each report is written to the log.
/// </summary>
internal static class CrashReporter
{
    private static readonly ILog log = LogManager.GetLogger(typeof(CrashReporter));

    public static void ReportCode(uint code, string text) { Report("code", "0x" + code.ToString("X8") + " " + text); }
    public static void ReportMessage(string message) { Report("message", message); }
    public static void ReportNamed(string name) { Report("named", name); }
    public static void ReportWarning(string text) { Report("warning", text); }
    public static void ReportCompressed(string key) { Report("key", key); }
    public static void ReportBool(bool value) { Report("flag", value.ToString()); }
    public static void Ignore(string name) { Report("ignore", name); }
    public static void ReportStartup() { Report("startup", null); }
    public static void ReportDefault() { Report("default", null); }
    public static void ReportDebug() { Report("debug", null); }
    public static void ReportInfo() { Report("info", null); }
    public static void ReportTrace() { Report("trace", null); }
    public static void ReportVerbose() { Report("verbose", null); }

    private static void Report(string kind, string text)
    {
        log.Debug("Report " + kind + (text == null ? string.Empty : ": " + text));
    }
}
