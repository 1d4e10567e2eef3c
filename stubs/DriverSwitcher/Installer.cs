// Stand-in for DriverSwitcher.Installer, 005's access to the Windows driver store: the installed
// drivers and their signing. There is no driver store here, so the drivers are a list the person
// running the program gives: a text file named by the environment variable DRIVERSWITCHER_DRIVERS
// (else drivers.txt in the current folder), one driver a line: its description, then a tab and
// 1 (signed) or 0 (not signed). No file is an empty store. Run is the worker of the Start button:
// with the sign option it signs each unsigned driver and writes the list back, with the check
// option it reports each driver's state; it writes what it does to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DriverSwitcher
{
	public static class Installer
	{
		public class kj
		{
			internal string Description;
			internal bool Signed;
		}

		private static string ListPath
		{
			get { return Environment.GetEnvironmentVariable("DRIVERSWITCHER_DRIVERS") ?? "drivers.txt"; }
		}

		public static List<kj> GetInstalledDrivers()
		{
			if (!File.Exists(ListPath))
			{
				return new List<kj>();
			}
			return File.ReadAllLines(ListPath).Where(line => line.Length > 0).Select(line => line.Split('\t'))
				.Select(f => new kj { Description = f[0], Signed = f.Length > 1 && f[1].Trim() == "1" }).ToList();
		}

		public static string DriverDescription(kj driver)
		{
			return driver.Description;
		}

		/// <summary>Runs the option the window passes: the sign or the check option (hidden strings).</summary>
		public static void Run(string option)
		{
			bool sign = option == StringResolver.GetString(241968613);
			if (!sign && option != StringResolver.GetString(241968407))
			{
				Console.WriteLine("Unknown option \"" + option + "\": nothing done.");
				return;
			}
			List<kj> drivers = GetInstalledDrivers();
			foreach (kj driver in drivers)
			{
				if (!sign)
				{
					Console.WriteLine("Checked " + driver.Description + ": " + (driver.Signed ? "signed" : "not signed"));
				}
				else if (driver.Signed)
				{
					Console.WriteLine(driver.Description + " is already signed");
				}
				else
				{
					driver.Signed = true;
					Console.WriteLine("Signed " + driver.Description);
				}
			}
			if (sign)
			{
				File.WriteAllLines(ListPath, drivers.Select(d => d.Description + "\t" + (d.Signed ? "1" : "0")));
			}
		}
	}
}
