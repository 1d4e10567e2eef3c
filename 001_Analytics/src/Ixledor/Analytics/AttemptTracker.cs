/*
 * Keeps a trial-style attempt record in a registry key and decides whether the caller is active,
 * locked or expired. The expected order is LoadState to fill the fields from the key, then
 * RecordAttempt to update the count and flags, then SaveState to write them back through the
 * shared registry field. FormatGuid stands apart and derives a reordered GUID string from another
 * GUID.
 */
using System;
using System.Text;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Management;
using Microsoft.Win32;

using Ixledor.Library;
using Ixledor.Library.Threading;
using Ixledor.Library.Exceptions;
using Ixledor.Library.IO;

/**
 * Keeps track of attempts in the registry and locks or expires once they run out.
 */
internal sealed class AttemptTracker : StateBase {
	public bool HasStartTime;
	public bool IsLocked;
	public bool IsExpired;
	public bool IsFinal;
	public bool CanRetry;
	public DateTime LastAttempt;
	public int MaxAttempts;
	public DateTime FirstAttempt;
	public AttemptState State;
	public int AttemptCount;

	// updates the state flags, counting a new attempt once per day if requested
	public void RecordAttempt(bool countAttempt) {
		// A stored last attempt later than the current StateBase.brv() value is treated as a clock
		// set back, but only once a start time exists.
		bool clockRolledBack = HasStartTime && LastAttempt > StateBase.brv();
		if (clockRolledBack || IsExpired || AttemptCount > MaxAttempts) {
			MarkExpired();
		} else if (AttemptCount == MaxAttempts || IsLocked) {
			IsLocked = true;
			IsFinal = true;
			CanRetry = false;
			State = AttemptState.Locked;
		} else {
			// Attempts count at most once per calendar day; with MaxAttempts 3 and a count of 2, a
			// new day raises it to 3, and the next call then takes the locked branch.
			if (countAttempt && (!HasStartTime || LastAttempt.Date != StateBase.brv().Date)) {
				AttemptCount++;
			}
			IsExpired = false;
			IsLocked = false;
			IsFinal = true;
			CanRetry = true;
			State = AttemptState.Active;
		}

		if (AttemptCount > MaxAttempts) {
			MarkExpired();
		}
	}

	private void MarkExpired() {
		IsExpired = true;
		IsLocked = true;
		IsFinal = true;
		CanRetry = false;
		State = AttemptState.Expired;
	}

	// reads the stored state from the registry
	public void LoadState() {
		registry = brw();
		FirstAttempt = abb(StringDecoder.GetString(1141629085), StateBase.brv());
		// A missing last-attempt value falls back to the first attempt.
		LastAttempt = abb(StringDecoder.GetString(1141629304), FirstAttempt);
		IsLocked = System.Convert.ToBoolean(abb(StringDecoder.GetString(1141629293), false.ToString()));
		IsExpired = System.Convert.ToBoolean(abb(StringDecoder.GetString(1141629270), false.ToString()));
		AttemptCount = System.Convert.ToInt32(abb(StringDecoder.GetString(1141629226), 0.ToString()));
	}

	// writes the current state to the registry
	public void SaveState() {
		if (registry == null) {
			registry = brw();
		}
		registry.SetValue(StringDecoder.GetString(1141629085), Convert2.awj(FirstAttempt));
		// The last attempt is saved as the current brv() time, not the LastAttempt field.
		registry.SetValue(StringDecoder.GetString(1141629304), Convert2.awj(StateBase.brv()));
		registry.SetValue(StringDecoder.GetString(1141629293), Convert2.awj(IsLocked.ToString()));
		registry.SetValue(StringDecoder.GetString(1141629270), Convert2.awj(IsExpired.ToString()));
		registry.SetValue(StringDecoder.GetString(1141629226), Convert2.awj(AttemptCount.ToString()));
		registry.CreateSubKey(StringDecoder.GetString(1141630336));
		registry.CreateSubKey(StringDecoder.GetString(1141630582));
		registry.Flush();
	}

	// scrambles the hex digits of a guid, each digit picking another digit of the guid
	public static string FormatGuid(Guid value) {
		string hex = value.ToString().Replace(StringDecoder.GetString(1141614205), string.Empty).ToUpper();
		string result = string.Empty;

		// Digits 16–31 each pick a digit from positions 0–15 (hex 'A' picks index 10), and digits
		// 0–15 then pick from 16–31, so hex must hold 32 digits.
		for (int i = 16; i < 32; i++) {
			int index = hex[i] <= '9' ? hex[i] - '0' : hex[i] - 'A' + 10;
			result += hex[index].ToString();
		}

		for (int i = 0; i < 16; i++) {
			int index = hex[i] <= '9' ? hex[i] - '0' + 16 : hex[i] - 'A' + 26;
			result += hex[index].ToString();
		}

		return string.Format(StringDecoder.GetString(1141629240), new Guid(result)).ToUpper();
	}
}
