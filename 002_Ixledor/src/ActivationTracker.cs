using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Ixledor.Library.Threading;

/// <summary>
/// Counts distinct keys seen for this machine's hash and runs follow-up calls once the limit is
/// passed.
/// </summary>
internal sealed class ActivationTracker
{
	private static List<string> trackedKeys;
	private static int baseLimit;
	private static int tolerance;
	private static int keyLimit;
	private static string machineHash;

	static ActivationTracker()
	{
		trackedKeys = new List<string>();
		baseLimit = 1;
		tolerance = 2;
		// Defaults to 1 + 2 = 3. It is replaced by GetKeyLimit when a machine id is available.
		keyLimit = baseLimit + tolerance;
		RefreshMachineHash();
	}

	public ActivationTracker()
	{
	}

	internal static void RefreshMachineHash()
	{
		// Any failure leaves the hash empty, and then no key ever matches it, so none is tracked.
		machineHash = string.Empty;
		try
		{
			string machineId = ActionRequest.GetInstance().GetMachineId();
			if (!string.IsNullOrEmpty(machineId))
			{
				keyLimit = ActionRequest.GetInstance().GetKeyLimit();
				// The hash is MD5 over the UTF-8 machine id; each byte is formatted and the
				// results are appended in order.
				byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(machineId));
				StringBuilder builder = new StringBuilder();
				foreach (byte b in hash)
				{
					builder.Append(b.ToString(StringDecryptor.Decrypt(-671067244)));
				}
				machineHash = builder.ToString();
			}
		}
		catch (Exception)
		{
		}
	}

	internal static void TrackKey(string key, string hash)
	{
		bool limitExceeded = false;
		if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(hash))
		{
			return;
		}

		using (new SmartLock(StringDecryptor.Decrypt(-671067261), trackedKeys, 5000))
		{
			// Keys from another hash, and repeated keys, do not count.
			if (hash.Equals(machineHash) && !trackedKeys.Contains(key))
			{
				trackedKeys.Add(key);
				// A keyLimit of zero or below turns the check off. With the defaults, 3 + 2 = 5,
				// so the sixth distinct key trips it.
				if (keyLimit > 0 && trackedKeys.Count > keyLimit + tolerance)
				{
					EventReporter.Report(StringDecryptor.Decrypt(-671067147));
					limitExceeded = true;
				}
			}
		}

		// Runs after the lock is released, so the calls below never hold it.
		if (limitExceeded)
		{
			Ixledor.gopher.Lib.DoN(StringDecryptor.Decrypt(-671067167), null);
			Ixledor.gopher.Lib.DoLi(string.Empty, string.Empty);
		}
	}

	private delegate void Callback();
}
