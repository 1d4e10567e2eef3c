/*
 * Wraps a TrialTracker configured with a use limit, a flag and a subkey name encoded from a GUID,
 * and exposes its fields through getters and setters. Finish and Complete both reload state and
 * evaluate it, but only Complete passes true and saves afterwards. Reset clears the counters and
 * flags, sets both times to now, deletes the keys and closes the key. Dispose closes the key if it
 * is still set.
 */
using System;

internal sealed class TransferHandle : IDisposable
{
	private readonly TrialTracker tracker;

	public TransferHandle(int A_0, bool A_1, Guid A_2)
	{
		this.tracker = new TrialTracker();
		this.tracker.MaxUses = A_0;
		this.tracker.HasLastUse = A_1;
		this.tracker.SubKeyName = TrialTracker.EncodeGuid(A_2);
	}

	public void Finish()
	{
		this.tracker.LoadState();
		this.tracker.Evaluate(false);
	}

	public void Complete()
	{
		this.tracker.LoadState();
		this.tracker.Evaluate(true);
		this.tracker.SaveState();
	}

	public void Reset()
	{
		this.tracker.IsExpired = false;
		this.tracker.IsLocked = false;
		this.tracker.IsActive = false;
		this.tracker.IsPermitted = false;
		this.tracker.UseCount = 0;
		this.tracker.FirstUse = RegistryStore.Now();
		this.tracker.LastUse = RegistryStore.Now();
		this.tracker.State = TrialState.None;
		this.tracker.DeleteKeys();
		this.tracker.Key.Close();
		// Nulling Key after closing it lets a later Dispose skip the close.
		this.tracker.Key = null;
	}

	public void Flush()
	{
		this.tracker.SaveState();
	}

	public DateTime GetStartTime()
	{
		return this.tracker.FirstUse;
	}

	public void SetStartTime(DateTime A_0)
	{
		this.tracker.FirstUse = A_0;
		// Keeps LastUse no earlier than FirstUse. Example: setting the start to day 10 when
		// LastUse is day 5 moves LastUse to day 10.
		if (this.tracker.LastUse < this.tracker.FirstUse)
		{
			this.tracker.LastUse = this.tracker.FirstUse;
		}
	}

	public DateTime GetEndTime()
	{
		return this.tracker.LastUse;
	}

	public bool IsEnabled()
	{
		return this.tracker.HasLastUse;
	}

	public void SetEnabled(bool A_0)
	{
		this.tracker.HasLastUse = A_0;
	}

	public int GetRemaining()
	{
		// Returns 0 while locked; otherwise it returns MaxUses minus UseCount, which goes negative
		// once UseCount passes MaxUses.
		return (!this.tracker.IsLocked) ? (this.tracker.MaxUses - this.tracker.UseCount) : 0;
	}

	public bool IsPaused()
	{
		return this.tracker.IsLocked;
	}

	public void SetPaused(bool A_0)
	{
		this.tracker.IsLocked = A_0;
	}

	/// <summary>
	/// IsClosed reports the tracker's IsActive flag, IsOpen reports IsExpired and IsCanceled
	/// reports IsPermitted.
	/// </summary>
	public bool IsClosed()
	{
		return this.tracker.IsActive;
	}

	public bool IsOpen()
	{
		return this.tracker.IsExpired;
	}

	public bool IsCanceled()
	{
		return this.tracker.IsPermitted;
	}

	public int GetProgress()
	{
		return this.tracker.UseCount;
	}

	public TrialState GetStatus()
	{
		return this.tracker.State;
	}

	public int GetTotalSize()
	{
		return this.tracker.MaxUses;
	}

	public void Dispose()
	{
		if (this.tracker.Key != null)
		{
			this.tracker.Key.Close();
		}
	}
}
