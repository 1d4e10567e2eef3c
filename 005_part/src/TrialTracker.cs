using System;
using System.Management;

internal sealed class TrialTracker : RegistryStoreBase
{
    #region Public Fields

    public bool hasLastRun;

    public bool isBlocked;

    public bool limitReached;

    public bool isDecided;

    public bool isAllowed;

    public DateTime lastRunDate;

    public int maxRuns;

    public DateTime firstRunDate;

    public TrialStatus status;

    public int runCount;
    #endregion
    #region Public Methods

    public void EvaluateRun(bool countRun)
    {
        // A run is blocked when the last recorded run is later than now (the clock went back),
        // when an earlier block was saved, or when the count is already above maxRuns.
        if ((hasLastRun && lastRunDate > RegistryStoreBase.GetNow()) || limitReached || (runCount > maxRuns)) {
            limitReached = true;
            isBlocked = true;
            isDecided = true;
            isAllowed = false;
            status = TrialStatus.Blocked;
        }
        else if ((runCount == maxRuns) || isBlocked) {
            isBlocked = true;
            isDecided = true;
            isAllowed = false;
            status = TrialStatus.Exhausted;
        }
        else {
            // At most one run is counted per calendar day. A first run with no recorded last run
            // always counts. Further launches on a day that already counted add nothing.
            if (countRun && (!hasLastRun || (lastRunDate.Date != RegistryStoreBase.GetNow().Date))) {
                runCount++;
            }

            limitReached = false;
            isBlocked = false;
            isDecided = true;
            isAllowed = true;
            status = TrialStatus.Allowed;
        }

        // Final guard: any count above maxRuns ends as Blocked, whichever branch ran.
        if (runCount > maxRuns) {
            limitReached = true;
            isBlocked = true;
            isDecided = true;
            isAllowed = false;
            status = TrialStatus.Blocked;
        }
    }

    /// <summary>
    /// Missing values fall back to defaults: the first run is now, the last run equals the first
    /// run, both flags are false and the count is 0. Stored text that cannot be parsed makes
    /// Convert throw FormatException.
    /// </summary>
    public void LoadState()
    {
        this.StoreKey = OpenOrCreateKey();
        this.firstRunDate = ReadDate(StringResolver.GetString(241986026), RegistryStoreBase.GetNow());
        this.lastRunDate = ReadDate(StringResolver.GetString(241985793), this.firstRunDate);
        bool blockedDefault = false;
        this.isBlocked = System.Convert.ToBoolean(ReadText(StringResolver.GetString(241985850), blockedDefault.ToString()));
        bool limitDefault = false;
        this.limitReached = System.Convert.ToBoolean(ReadText(StringResolver.GetString(241985879), limitDefault.ToString()));
        int countDefault = 0;
        this.runCount = System.Convert.ToInt32(ReadText(StringResolver.GetString(241985907), countDefault.ToString()));
    }

    public void SaveState()
    {
        // Saving works even if LoadState was never called.
        if (this.StoreKey == null) {
            this.StoreKey = OpenOrCreateKey();
        }
        
        this.StoreKey.SetValue(StringResolver.GetString(241986026), BinaryConverter.kx(this.firstRunDate));
        // The current time is saved as the last run, not the lastRunDate field, so each save moves
        // the clock-back check forward.
        this.StoreKey.SetValue(StringResolver.GetString(241985793), BinaryConverter.kx(RegistryStoreBase.GetNow()));
        this.StoreKey.SetValue(StringResolver.GetString(241985850), BinaryConverter.kx(this.isBlocked.ToString()));
        this.StoreKey.SetValue(StringResolver.GetString(241985879), BinaryConverter.kx(this.limitReached.ToString()));
        this.StoreKey.SetValue(StringResolver.GetString(241985907), BinaryConverter.kx(this.runCount.ToString()));
        this.StoreKey.CreateSubKey(StringResolver.GetString(241986571));
        this.StoreKey.CreateSubKey(StringResolver.GetString(241986617));
        this.StoreKey.Flush();
    }
    #endregion
    #region Public Static Methods

    /// <summary>
    /// The stripped, upper-cased text must hold 32 hex digits. Output char i &lt; 16 is hex[digit
    /// value of hex[16+i]], and char 16+i is hex[16 + digit value of hex[i]]. For example, hex[16]
    /// = 'A' gives hex[10], and hex[0] = '3' gives hex[19].
    /// </summary>
    public static string PermuteGuid(Guid a)
    {
        var hex = a.ToString().Replace(StringResolver.GetString(241987954), string.Empty).ToUpper();
        string result = string.Empty;
        for (
            var index = 16; 
            index < 32; 
            index++)
        {
            if (hex[index] <= '9') {
                // '0'..'9' map to 0..9 and 'A'..'F' to 10..15, so this loop only picks from the
                // first half.
                result += hex[(int)hex[index] - '0'];
            }
            else {
                result += hex[((int)hex[index] - 'A') + 10];
            }
        }

        for (var index = 0; index < 16; index++)
        {
            if (hex[index] <= '9') {
                result += hex[((int)hex[index] - '0') + 16];
                continue;
            }

            result += hex[((int)hex[index] - 'A') + 26];
        }

        // The result is 32 hex digits, which is what the Guid constructor needs to parse it.
        return string.Format(StringResolver.GetString(241985857), new Guid(result)).ToUpper();
    }
    #endregion
}
