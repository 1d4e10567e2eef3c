using System;
using HardwareHelperLib;

internal sealed class Program
{
	public Program()
	{
	}

	/// <summary>
	/// Chooses a mode from the arguments: one argument picks one of two fixed modes, two or more
	/// give a command and a device name, and anything else prints the usage text.
	/// </summary>
	private static void Main(string[] args)
	{
		if (args.Length == 1 && args[0].Equals(StringDecryptor.GetString(1758419056)))
		{
			HH_Lib hardwareHelper = new HH_Lib();
			hardwareHelper.IxledorMagicFunction();
		}
		else if (args.Length == 1 && args[0].Equals(StringDecryptor.GetString(1758419044)))
		{
			HH_Lib hardwareHelper = new HH_Lib();
			// Prints each device whose bw contains the fixed text, then its cf and bv.devInst.
			foreach (HH_Lib.z device in hardwareHelper.GetDevices())
			{
				if (device.bw.Contains(StringDecryptor.GetString(1758419055)))
				{
					Console.WriteLine(device.bw);
					Console.WriteLine(StringDecryptor.GetString(1758419037) + device.cf);
					Console.WriteLine(StringDecryptor.GetString(1758419037) + device.bv.devInst);
				}
			}
		}
		else if (args.Length >= 2)
		{
			bool disable = false;
			bool enable = false;
			string command = args[0];
			if (command == StringDecryptor.GetString(1758419013))
			{
				disable = true;
			}
			else if (command == StringDecryptor.GetString(1758419019))
			{
				enable = true;
			}
			else if (command == StringDecryptor.GetString(1758419000))
			{
				// Sets both flags, so the device is disabled and then enabled again, because the
				// disable call runs first.
				disable = true;
				enable = true;
			}
			else
			{
				Console.WriteLine(StringDecryptor.GetString(1758418964));
				return;
			}
			// Joins all arguments after the command, so a device name split at spaces on the
			// command line becomes one string again.
			string deviceName = string.Join(StringDecryptor.GetString(1758418988), args, 1, args.Length - 1);
			HH_Lib hardwareHelper = new HH_Lib();
			if (disable)
			{
				hardwareHelper.SetDeviceState(new string[1]
				{
					deviceName
				}, false);
			}
			if (enable)
			{
				hardwareHelper.SetDeviceState(new string[1]
				{
					deviceName
				}, true);
			}
		}
		else
		{
			Console.WriteLine(StringDecryptor.GetString(1758418964));
		}
	}
}
