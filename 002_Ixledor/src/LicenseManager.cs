using System;

/// <summary>
/// Wraps LicenseStore and owns its Storage, which is closed on Dispose or after ResetLicense.
/// </summary>
internal sealed class LicenseManager : IDisposable
{
	private readonly LicenseStore store;

	public LicenseManager(int trialDays, Guid productId)
	{
		store = new LicenseStore();
		store.TrialDays = trialDays;
		store.Key = LicenseStore.GetKey(productId);
	}

	public void Renew()
	{
		// Refresh works on the state just loaded, and only then is the result written back.
		store.Load();
		store.Refresh();
		store.Save();
	}

	public void Save()
	{
		store.Save();
	}

	public void ResetLicense()
	{
		store.IsExpired = false;
		store.IsActivated = false;
		store.IsLocked = false;
		store.IsRegistered = false;
		// IssueDate and LastCheckDate come from separate Clock calls, so they can differ slightly.
		store.IssueDate = Clock.GetNow();
		// Derived from the new issue date: an issue date plus 30 trial days gives an expiry 30
		// days later.
		store.ExpiryDate = store.IssueDate.AddDays(store.TrialDays);
		store.LastCheckDate = Clock.GetNow();
		store.LicenseType = LicenseType.None;
		store.RemainingDays = store.TrialDays;
		store.WriteAll();
		store.Storage.Close();
		// Storage is set to null after closing, so a later Dispose skips closing it a second time.
		store.Storage = null;
	}

	public void Dispose()
	{
		if (store.Storage != null)
		{
			store.Storage.Close();
		}
	}

	public DateTime GetIssueDate()
	{
		return store.IssueDate;
	}

	public void SetIssueDate(DateTime issueDate)
	{
		store.IssueDate = issueDate;
		// Keeps LastCheckDate no earlier than IssueDate. Nothing is persisted until Save runs.
		if (store.LastCheckDate < store.IssueDate)
		{
			store.LastCheckDate = store.IssueDate;
		}
	}

	public bool GetIsActivated()
	{
		return store.IsActivated;
	}

	public void SetIsActivated(bool isActivated)
	{
		store.IsActivated = isActivated;
	}

	public int GetTrialDays()
	{
		return store.TrialDays;
	}

	public int GetRemainingDays()
	{
		return store.RemainingDays;
	}

	public DateTime GetExpiryDate()
	{
		return store.ExpiryDate;
	}

	public bool GetIsLocked()
	{
		return store.IsLocked;
	}

	public bool GetIsExpired()
	{
		return store.IsExpired;
	}

	public bool GetIsRegistered()
	{
		return store.IsRegistered;
	}

	public DateTime GetLastCheckDate()
	{
		return store.LastCheckDate;
	}

	public LicenseType GetLicenseType()
	{
		return store.LicenseType;
	}
}
