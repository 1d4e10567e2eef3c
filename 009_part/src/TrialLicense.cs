using Microsoft.Win32;
using System;

internal sealed class TrialLicense : RegistryStore
{
	public int RemainingDays;

	public DateTime ExpiryDate;

	public bool IsLocked;

	public bool IsTampered;

	public bool IsChecked;

	public bool IsActive;

	public DateTime ClockCheckDate;

	public DateTime InstallDate;

	public LicenseStatus Status;

	public int TrialDays;

	public void UpdateStatus()
	{
		TimeSpan timeSpan = this.ExpiryDate - this.InstallDate;
		// Tampered when the span exceeds TrialDays, expiry is not after install, the stored clock
		// check lies in the future or after expiry, or the flag is already set.
		if (timeSpan.Days > this.TrialDays || this.ExpiryDate <= this.InstallDate || this.ClockCheckDate > RegistryStore.GetNow() || this.ClockCheckDate > this.ExpiryDate || this.IsTampered)
		{
			this.IsTampered = true;
			this.IsLocked = true;
			this.IsChecked = true;
			this.IsActive = false;
			this.RemainingDays = 0;
			this.Status = LicenseStatus.Tampered;
		}
		else if (this.ExpiryDate < RegistryStore.GetNow() || this.IsLocked)
		{
			this.IsLocked = true;
			this.IsChecked = true;
			this.IsActive = false;
			this.RemainingDays = 0;
			this.Status = LicenseStatus.Expired;
		}
		else
		{
			this.IsTampered = false;
			this.IsLocked = false;
			this.IsChecked = true;
			this.IsActive = true;
			DateTime dateTime = this.ExpiryDate;
			DateTime dateTime2 = RegistryStore.GetNow();
			// With a 5-second margin, a partial day still counts, e.g. 2.5 days left gives Days 2
			// and RemainingDays 3.
			TimeSpan timeSpan2 = dateTime - dateTime2.AddSeconds(5.0);
			this.RemainingDays = timeSpan2.Days + 1;
			this.Status = LicenseStatus.Active;
		}
		// More days left than the trial allows is also treated as tampering.
		if (this.RemainingDays > this.TrialDays)
		{
			this.IsTampered = true;
			this.IsLocked = true;
			this.IsChecked = true;
			this.IsActive = false;
			this.RemainingDays = 0;
			this.Status = LicenseStatus.Tampered;
		}
	}

	public void LoadState()
	{
		// TrialDays must be set before loading, because the default expiry is install plus
		// TrialDays.
		this.Key = OpenOrCreateKey();
		this.InstallDate = ReadDate(ResourceStrings.GetString(-903197697), RegistryStore.GetNow());
		this.ExpiryDate = ReadDate(ResourceStrings.GetString(-903197728), this.InstallDate.AddDays((double)this.TrialDays));
		this.ClockCheckDate = ReadDate(ResourceStrings.GetString(-903197804), this.InstallDate);
		bool defaultValue = false;
		// Convert.ToBoolean throws FormatException for stored text other than a boolean.
		this.IsLocked = Convert.ToBoolean(ReadString(ResourceStrings.GetString(-903197809), defaultValue.ToString()));
		bool defaultValue2 = false;
		this.IsTampered = Convert.ToBoolean(ReadString(ResourceStrings.GetString(-903197766), defaultValue2.ToString()));
	}

	public void SaveState()
	{
		if (this.Key == null)
		{
			this.Key = OpenOrCreateKey();
		}
		this.Key.SetValue(ResourceStrings.GetString(-903197697), RegistryValueCodec.Encode(this.InstallDate));
		this.Key.SetValue(ResourceStrings.GetString(-903197728), RegistryValueCodec.Encode(this.ExpiryDate));
		// Stores the current time, not ClockCheckDate, so a clock set back before this moment is
		// detected on the next load.
		this.Key.SetValue(ResourceStrings.GetString(-903197804), RegistryValueCodec.Encode(RegistryStore.GetNow()));
		this.Key.SetValue(ResourceStrings.GetString(-903197809), RegistryValueCodec.Encode(this.IsLocked.ToString()));
		this.Key.SetValue(ResourceStrings.GetString(-903197766), RegistryValueCodec.Encode(this.IsTampered.ToString()));
		this.Key.CreateSubKey(ResourceStrings.GetString(-903198996));
		this.Key.CreateSubKey(ResourceStrings.GetString(-903199078));
		this.Key.Flush();
	}

	public static string PermuteGuid(Guid guid)
	{
		// After removal the string must have 32 characters.
		string value = guid.ToString().Replace(ResourceStrings.GetString(-903200171), string.Empty).ToUpper();
		string text = string.Empty;
		for (int i = 0; i < 16; i++)
		{
			// Each digit in the first half picks a character from positions 0-15 and each in the
			// second half from 16-31, e.g. 'A' at index 3 gives value[10].
			if (value[i] <= '9')
			{
				text += value[value[i] - '0'].ToString();
			}
			else
			{
				text += value[value[i] - 'A' + 10].ToString();
			}
		}
		for (int i = 16; i < 32; i++)
		{
			if (value[i] <= '9')
			{
				text += value[value[i] - '0' + 16].ToString();
			}
			else
			{
				text += value[value[i] - 'A' + 26].ToString();
			}
		}
		return string.Format(ResourceStrings.GetString(-903198124), new Guid(text)).ToUpper();
	}
}
