using System;

internal sealed class TrialLicense : RegistryStore
{
	public int RemainingDays;

	public DateTime ExpiryDate;

	public bool IsExpired;

	public bool IsTampered;

	public bool IsActive;

	public bool IsValid;

	public DateTime LastUsed;

	public DateTime StartDate;

	public TrialStatus Status;

	public int TrialDays;

	/// <summary>
	/// Order matters. Tamper checks run first, then expiry. A last check marks tampered any result
	/// whose remaining days exceed the trial length.
	/// </summary>
	public void Evaluate()
	{
		TimeSpan timeSpan = ExpiryDate - StartDate;
		// Tampered when the span is longer than the trial, expiry is not after start, last use is
		// in the future or after expiry, or the stored flag is set.
		if (timeSpan.Days > TrialDays || ExpiryDate <= StartDate || LastUsed > RegistryStore.CurrentTimestamp() || LastUsed > ExpiryDate || IsTampered)
		{
			IsTampered = true;
			IsExpired = true;
			IsActive = true;
			IsValid = false;
			RemainingDays = 0;
			Status = TrialStatus.Tampered;
		}
		else if (ExpiryDate < RegistryStore.CurrentTimestamp() || IsExpired)
		{
			IsExpired = true;
			IsActive = true;
			IsValid = false;
			RemainingDays = 0;
			Status = TrialStatus.Expired;
		}
		else
		{
			IsTampered = false;
			IsExpired = false;
			IsActive = true;
			IsValid = true;
			// The 5 seconds plus one day count the current partial day: 10 days 3 hours left gives
			// 10 + 1 = 11.
			TimeSpan timeSpan2 = ExpiryDate - RegistryStore.CurrentTimestamp().AddSeconds(5.0);
			RemainingDays = timeSpan2.Days + 1;
			Status = TrialStatus.Active;
		}
		if (RemainingDays > TrialDays)
		{
			IsTampered = true;
			IsExpired = true;
			IsActive = true;
			IsValid = false;
			RemainingDays = 0;
			Status = TrialStatus.Tampered;
		}
	}

	public void LoadState()
	{
		registryKey = OpenOrCreateKey();
		// Missing values default so a first run starts now and ends TrialDays later; LastUsed
		// falls back to the start.
		StartDate = ReadValue(StringDecoder.Decode(1035197774), RegistryStore.CurrentTimestamp());
		ExpiryDate = ReadValue(StringDecoder.Decode(1035197791), StartDate.AddDays(TrialDays));
		LastUsed = ReadValue(StringDecoder.Decode(1035197867), StartDate);
		bool bl = false;
		IsExpired = global::System.Convert.ToBoolean(ReadValue(StringDecoder.Decode(1035197886), bl.ToString()));
		bl = false;
		IsTampered = global::System.Convert.ToBoolean(ReadValue(StringDecoder.Decode(1035197829), bl.ToString()));
	}

	public void SaveState()
	{
		if (registryKey == null)
		{
			registryKey = OpenOrCreateKey();
		}
		registryKey.SetValue(StringDecoder.Decode(1035197774), DesCipher.EncryptValue(StartDate));
		registryKey.SetValue(StringDecoder.Decode(1035197791), DesCipher.EncryptValue(ExpiryDate));
		// LastUsed is written as the current time, not the loaded field.
		registryKey.SetValue(StringDecoder.Decode(1035197867), DesCipher.EncryptValue(RegistryStore.CurrentTimestamp()));
		registryKey.SetValue(StringDecoder.Decode(1035197886), DesCipher.EncryptString(IsExpired.ToString()));
		registryKey.SetValue(StringDecoder.Decode(1035197829), DesCipher.EncryptString(IsTampered.ToString()));
		registryKey.CreateSubKey(StringDecoder.Decode(1035197011));
		registryKey.CreateSubKey(StringDecoder.Decode(1035197093));
		registryKey.Flush();
	}

	/// <summary>
	/// Rearranges the input's own characters. Each of the first 16 hex digits picks the character
	/// at its value (3 picks index 3, A picks index 10). Each of the last 16 picks at its value
	/// plus 16.
	/// </summary>
	public static string FormatGuid(Guid guid)
	{
		string text = guid.ToString().Replace(StringDecoder.Decode(1035191784), string.Empty).ToUpper();
		string text2 = string.Empty;
		for (int i = 0; i < 16; i++)
		{
			if (text[i] <= '9')
			{
				text2 += text[text[i] - 48].ToString();
			}
			else
			{
				text2 += text[text[i] - 65 + 10].ToString();
			}
		}
		for (int j = 16; j < 32; j++)
		{
			if (text[j] <= '9')
			{
				text2 += text[text[j] - 48 + 16].ToString();
			}
			else
			{
				text2 += text[text[j] - 65 + 26].ToString();
			}
		}
		return string.Format(StringDecoder.Decode(1035197931), new Guid(text2)).ToUpper();
	}
}
