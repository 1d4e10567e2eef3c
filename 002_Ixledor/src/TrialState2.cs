/*
 * Tracks a trial period stored in a registry key. Load reads the start, expiry and last-seen dates
 * along with the expired and tampered flags. Evaluate turns these into an Active, Expired or
 * Tampered status with a count of days left. Save writes the values back encrypted and stamps
 * last-seen with the current time.
 */
using System;

internal sealed class TrialState2 : RegistryStore
{
    public int DaysLeft;
    public DateTime ExpiresOn;
    public bool IsExpired;
    public bool IsTampered;
    public bool IsChecked;
    public bool IsActive;
    public DateTime LastSeen;
    public DateTime StartedOn;
    public TrialState Status;
    public int TrialDays;

    public void Evaluate()
    {
        TimeSpan length = ExpiresOn - StartedOn;
        // Treated as tampering when the span from start to expiry is longer than TrialDays, when
        // expiry is not after start, when last-seen lies in the future or after expiry, or when
        // the flag is already set.
        if (length.Days > TrialDays || ExpiresOn <= StartedOn || LastSeen > Now() || LastSeen > ExpiresOn || IsTampered)
        {
            IsTampered = true;
            IsExpired = true;
            IsChecked = true;
            IsActive = false;
            DaysLeft = 0;
            Status = TrialState.Tampered;
        }
        else if (ExpiresOn < Now() || IsExpired)
        {
            IsExpired = true;
            IsChecked = true;
            IsActive = false;
            DaysLeft = 0;
            Status = TrialState.Expired;
        }
        else
        {
            IsTampered = false;
            IsExpired = false;
            IsChecked = true;
            IsActive = true;
            // Five seconds are removed before whole days are taken, and then one is added. For
            // example, an expiry exactly 48 hours away gives 47:59:55, so Days is 1 and DaysLeft
            // is 2.
            TimeSpan remaining = ExpiresOn - Now().AddSeconds(5d);
            DaysLeft = remaining.Days + 1;
            Status = TrialState.Active;
        }

        // A count above TrialDays is also treated as tampering.
        if (DaysLeft > TrialDays)
        {
            IsTampered = true;
            IsExpired = true;
            IsChecked = true;
            IsActive = false;
            DaysLeft = 0;
            Status = TrialState.Tampered;
        }
    }

    public void Load()
    {
        Key = OpenOrCreateKey();
        // With no stored values, the trial starts now, expires TrialDays later and was last seen
        // at the start.
        StartedOn = ReadDate(StringLookup.Get(1249676160), Now());
        ExpiresOn = ReadDate(StringLookup.Get(1249676179), StartedOn.AddDays(TrialDays));
        LastSeen = ReadDate(StringLookup.Get(1249676191), StartedOn);
        // A missing value defaults to the text of false. Convert.ToBoolean throws on any text
        // other than true or false.
        IsExpired = Convert.ToBoolean(ReadString(StringLookup.Get(1249676144), false.ToString()));
        IsTampered = Convert.ToBoolean(ReadString(StringLookup.Get(1249676101), false.ToString()));
    }

    public void Save()
    {
        if (Key == null)
        {
            Key = OpenOrCreateKey();
        }
        Key.SetValue(StringLookup.Get(1249676160), DesStringCipher.EncryptValue(StartedOn));
        Key.SetValue(StringLookup.Get(1249676179), DesStringCipher.EncryptValue(ExpiresOn));
        // Last-seen is stamped with the current time rather than the LastSeen field.
        Key.SetValue(StringLookup.Get(1249676191), DesStringCipher.EncryptValue(Now()));
        Key.SetValue(StringLookup.Get(1249676144), DesStringCipher.Encrypt(IsExpired.ToString()));
        Key.SetValue(StringLookup.Get(1249676101), DesStringCipher.Encrypt(IsTampered.ToString()));
        Key.CreateSubKey(StringLookup.Get(1249676951));
        Key.CreateSubKey(StringLookup.Get(1249676901));
        Key.Flush();
    }

    /// <summary>
    /// Builds a new GUID in which each hex digit is replaced by the digit at the position it names,
    /// within its own half of the string. In the first 16 positions, digit d picks hex[d]; in the
    /// last 16, it picks hex[16 + d]. For example, a leading 3 is replaced by hex[3]. The index
    /// arithmetic assumes 32 hex digits remain once the looked-up string is removed.
    /// </summary>
    public static string PermuteGuid(Guid guid)
    {
        string hex = guid.ToString().Replace(StringLookup.Get(1249672210), string.Empty).ToUpper();
        string permuted = string.Empty;
        for (int i = 0; i < 16; i++)
        {
            if (hex[i] <= '9')
            {
                permuted += hex[hex[i] - '0'].ToString();
            }
            else
            {
                permuted += hex[hex[i] - 'A' + 10].ToString();
            }
        }
        for (int i = 16; i < 32; i++)
        {
            if (hex[i] <= '9')
            {
                permuted += hex[hex[i] - '0' + 16].ToString();
            }
            else
            {
                permuted += hex[hex[i] - 'A' + 26].ToString();
            }
        }
        // The permuted digits are parsed as a GUID, formatted with a looked-up format string and
        // upper-cased.
        return string.Format(StringLookup.Get(1249676127), new Guid(permuted)).ToUpper();
    }
}
