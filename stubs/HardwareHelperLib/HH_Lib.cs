// Stand-in for HardwareHelperLib, the SetupAPI device library that 014 drives. There is no
// Windows device manager here, so the devices are a table the person running the program gives:
// a text file named by the environment variable HH_LIB_DEVICES (else devices.txt in the current
// folder), one device a line: name, hardware id, instance number and 1 (enabled) or 0 (disabled),
// separated by tabs. SetDeviceState changes the state and writes the table back.
// IxledorMagicFunction enables every disabled device of the table again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace HardwareHelperLib
{
	public struct SP_DEVINFO_DATA
	{
		public uint devInst;
	}

	public class HH_Lib
	{
		public class z
		{
			public string bw;
			public string cf;
			public SP_DEVINFO_DATA bv;
			internal bool enabled;
		}

		private static string TablePath
		{
			get { return Environment.GetEnvironmentVariable("HH_LIB_DEVICES") ?? "devices.txt"; }
		}

		public List<z> GetDevices()
		{
			List<z> devices = new List<z>();
			foreach (string line in File.ReadAllLines(TablePath))
			{
				string[] f = line.Split('\t');
				if (f.Length >= 4 && !line.StartsWith("#"))
				{
					devices.Add(new z
					{
						bw = f[0],
						cf = f[1],
						bv = new SP_DEVINFO_DATA { devInst = uint.Parse(f[2], CultureInfo.InvariantCulture) },
						enabled = f[3].Trim() == "1"
					});
				}
			}
			return devices;
		}

		/// <summary>Enables or disables every device whose name contains one of the given texts.</summary>
		public bool SetDeviceState(string[] match, bool bEnable)
		{
			List<z> devices = GetDevices();
			List<z> hits = devices.Where(d => match.Any(m => d.bw.IndexOf(m, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
			hits.ForEach(d => d.enabled = bEnable);
			Save(devices);
			return hits.Count > 0;
		}

		public void IxledorMagicFunction()
		{
			List<z> devices = GetDevices();
			devices.ForEach(d => d.enabled = true);
			Save(devices);
		}

		private static void Save(List<z> devices)
		{
			File.WriteAllLines(TablePath, devices.Select(d => string.Join("\t", d.bw, d.cf, d.bv.devInst.ToString(CultureInfo.InvariantCulture), d.enabled ? "1" : "0")));
		}
	}
}
