/*
 * Keeps trial status in a registry key through RegistryStore. Load reads install date, expiry
 * value, locked and expired flags and run count, each with a default. UpdateStatus turns the
 * fields into Expired, Locked or Active and may count a run. Save writes the values back in
 * encrypted form. Load does not set isTimed or maxRuns, so UpdateStatus depends on whatever values
 * they hold when it is called.
 */
using System;

internal sealed class LicenseState : RegistryStore
{
    public bool isTimed;
    public bool isLocked;
    public bool isExpired;
    public bool isChecked;
    public bool isActive;
    public DateTime expiryDate;
    public int maxRuns;
    public DateTime installDate;
    public TrialStatus status;
    public int runCount;

    public void UpdateStatus(bool countRun)
    {
        // The Expired branch is taken when the timed check holds, when the flag is already set or
        // when the run count is above maxRuns. With maxRuns 5, a runCount of 6 lands here, 5 gives
        // Locked, and 4 stays Active and may rise to 5.
        if (isTimed && expiryDate > CurrentTimestamp() || (isExpired || runCount > maxRuns))
        {
            isExpired = true;
            isLocked = true;
            isChecked = true;
            isActive = false;
            status = TrialStatus.Expired;
        }
        else if (runCount == maxRuns || isLocked)
        {
            isLocked = true;
            isChecked = true;
            isActive = false;
            status = TrialStatus.Locked;
        }
        else
        {
            if (countRun)
            {
                // A timed state whose stored expiry value falls on today's date is not counted
                // again.
                if (!isTimed || expiryDate.Date != CurrentTimestamp().Date)
                {
                    runCount++;
                }
            }
            isExpired = false;
            isLocked = false;
            isChecked = true;
            isActive = true;
            status = TrialStatus.Active;
        }

        if (runCount > maxRuns)
        {
            isExpired = true;
            isLocked = true;
            isChecked = true;
            isActive = false;
            status = TrialStatus.Expired;
        }
    }

    public void Load()
    {
        registryKey = OpenOrCreateKey();
        // A missing install date defaults to now, and a missing expiry value defaults to the
        // install date.
        installDate = ReadValue(StringDecoder.Decode(1035197774), CurrentTimestamp());
        expiryDate = ReadValue(StringDecoder.Decode(1035197867), installDate);
        bool defaultLocked = false;
        isLocked = Convert.ToBoolean(ReadValue(StringDecoder.Decode(1035197886), defaultLocked.ToString()));
        bool defaultExpired = false;
        isExpired = Convert.ToBoolean(ReadValue(StringDecoder.Decode(1035197829), defaultExpired.ToString()));
        int defaultRunCount = 0;
        runCount = Convert.ToInt32(ReadValue(StringDecoder.Decode(1035197945), defaultRunCount.ToString()));
    }

    public void Save()
    {
        if (registryKey == null)
        {
            registryKey = OpenOrCreateKey();
        }
        registryKey.SetValue(StringDecoder.Decode(1035197774), DesCipher.EncryptValue(installDate));
        // The current time is written under the expiry value rather than the expiryDate field, so
        // after the next Load expiryDate holds the time of the last save.
        registryKey.SetValue(StringDecoder.Decode(1035197867), DesCipher.EncryptValue(CurrentTimestamp()));
        registryKey.SetValue(StringDecoder.Decode(1035197886), DesCipher.EncryptString(isLocked.ToString()));
        registryKey.SetValue(StringDecoder.Decode(1035197829), DesCipher.EncryptString(isExpired.ToString()));
        registryKey.SetValue(StringDecoder.Decode(1035197945), DesCipher.EncryptString(runCount.ToString()));
        // CreateSubKey opens a subkey that already exists, so repeated saves do not fail here.
        registryKey.CreateSubKey(StringDecoder.Decode(1035197011));
        registryKey.CreateSubKey(StringDecoder.Decode(1035197093));
        registryKey.Flush();
    }

    /// <summary>
    /// Removes the separator string from the GUID text, uppercases it and expects 32 hex digits.
    /// Each of digits 16–31 selects a digit from the first half by its value, and each of digits
    /// 0–15 selects one from the second half at value + 16. For example, 'A' at position 16
    /// contributes hex[10], and '3' at position 0 contributes hex[19]. The 32 selected digits are
    /// parsed as a new Guid and formatted.
    /// </summary>
    public static string DeriveCode(Guid id)
    {
        string hex = id.ToString().Replace(StringDecoder.Decode(1035191784), string.Empty).ToUpper();
        string code = string.Empty;

        for (int i = 16; i < 32; i++)
        {
            if (hex[i] <= '9')
            {
                code += hex[hex[i] - '0'].ToString();
            }
            else
            {
                code += hex[hex[i] - 'A' + 10].ToString();
            }
        }

        for (int i = 0; i < 16; i++)
        {
            if (hex[i] <= '9')
            {
                code += hex[hex[i] - '0' + 16].ToString();
            }
            else
            {
                code += hex[hex[i] - 'A' + 26].ToString();
            }
        }

        return string.Format(StringDecoder.Decode(1035197931), new Guid(code)).ToUpper();
    }
}
