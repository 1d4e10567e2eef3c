// Stand-in for HardwareHelperLib, the SetupAPI device library that 014 drives. There is no
// Windows device manager here, so the devices are a table the person running the program gives:
// a text file named by the environment variable HH_LIB_DEVICES (else devices.txt in the current
// folder; no file is an empty table), one device a line: name, hardware id, instance number and 1
// (enabled) or 0 (disabled), separated by tabs; lines starting with # are comments. SetDeviceState
// changes the state and writes the table back. IxledorMagicFunction enables every disabled device
// of the table again.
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
			internal int line;
		}

		private static string TablePath
		{
			get { return Environment.GetEnvironmentVariable("HH_LIB_DEVICES") ?? "devices.txt"; }
		}

		/// <summary>The table's lines; no table is an empty one.</summary>
		private static string[] ReadTable()
		{
			return File.Exists(TablePath) ? File.ReadAllLines(TablePath) : new string[0];
		}

		public List<z> GetDevices()
		{
			List<z> devices = new List<z>();
			string[] lines = ReadTable();
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				string[] f = line.Split('\t');
				if (f.Length >= 4 && !line.StartsWith("#"))
				{
					devices.Add(new z
					{
						bw = f[0],
						cf = f[1],
						bv = new SP_DEVINFO_DATA { devInst = uint.Parse(f[2], CultureInfo.InvariantCulture) },
						enabled = f[3].Trim() == "1",
						line = i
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

		/// <summary>Writes each device back on its own line; the comment lines stay as they are.</summary>
		private static void Save(List<z> devices)
		{
			string[] lines = ReadTable();
			devices.ForEach(d => lines[d.line] = string.Join("\t", d.bw, d.cf, d.bv.devInst.ToString(CultureInfo.InvariantCulture), d.enabled ? "1" : "0"));
			File.WriteAllLines(TablePath, lines);
		}
	}
}
