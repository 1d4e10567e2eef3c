/*
 * Wraps one TrialData record built from a day allowance and a key derived from the product Guid,
 * and exposes its fields. Refresh runs Load, Evaluate and Store in that order, while ResetExpiry
 * only stores. Reset clears all flags, restarts the period from the current time, flushes, then
 * closes and drops Storage. Dispose closes Storage only if it is still set.
 */
using System;

internal sealed class TrialTracker : IDisposable
{
	private readonly TrialData data;

	public TrialTracker(int daysAllowed, Guid productId)
		: base()
	{
		data = new TrialData
		{
			DaysAllowed = daysAllowed,
			Key = TrialData.BuildKey(productId)
		};
	}

	public void Refresh()
	{
		data.Load();
		data.Evaluate();
		data.Store();
	}

	public void ResetExpiry()
	{
		data.Store();
	}

	public void Reset()
	{
		data.Activated = false;
		data.Enabled = false;
		data.Expired = false;
		data.Blocked = false;
		data.StartTime = StateBase.CurrentTime();
		// Expiry is the start time plus DaysAllowed, so with 30 days a start at noon expires at
		// noon 30 days later.
		data.ExpiryTime = data.StartTime.AddDays((double)data.DaysAllowed);
		data.LastUsedTime = StateBase.CurrentTime();
		data.State = AttemptState.None;
		data.DaysLeft = data.DaysAllowed;
		data.Flush();
		// Storage is set to null after closing so that Dispose does not close it a second time.
		data.Storage.Close();
		data.Storage = null;
	}

	public void Dispose()
	{
		if (data.Storage != null)
		{
			data.Storage.Close();
		}
	}

	public DateTime GetStartTime()
	{
		return data.StartTime;
	}

	public void SetStartTime(DateTime startTime)
	{
		data.StartTime = startTime;
		// LastUsedTime is moved forward so it is never earlier than the new start time.
		if (data.LastUsedTime < data.StartTime)
		{
			data.LastUsedTime = data.StartTime;
		}
	}

	public bool IsEnabled()
	{
		return data.Enabled;
	}

	public void SetEnabled(bool enabled)
	{
		data.Enabled = enabled;
	}

	public int GetDaysAllowed()
	{
		return data.DaysAllowed;
	}

	public int GetDaysLeft()
	{
		return data.DaysLeft;
	}

	public DateTime GetExpiryTime()
	{
		return data.ExpiryTime;
	}

	public bool IsExpired()
	{
		return data.Expired;
	}

	public bool IsActivated()
	{
		return data.Activated;
	}

	public bool IsBlocked()
	{
		return data.Blocked;
	}

	public DateTime GetLastUsedTime()
	{
		return data.LastUsedTime;
	}

	public AttemptState GetState()
	{
		return data.State;
	}
}
