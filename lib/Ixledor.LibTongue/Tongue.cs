using System.Collections.Generic;
using System.Globalization;

namespace Ixledor.LibTongue
{
	/// <summary>
	/// The languages the programs can show and the one chosen. The texts exist in English only, so
	/// the only entry is "use the system default" (an empty culture code); the menu adds en-US
	/// itself. The chosen culture is kept in memory for this run.
	/// </summary>
	public static class Tongue
	{
		private static string chosenCulture = string.Empty;

		public static List<UseableTongue> GetTongues()
		{
			return new List<UseableTongue> { new UseableTongue(CultureInfo.InvariantCulture) };
		}

		/// <summary>The culture code chosen by SetCulture; empty while the system default is used.</summary>
		public static string GetChosenCultureString()
		{
			return chosenCulture;
		}

		/// <summary>Chooses a culture by code; null or empty goes back to the system default.</summary>
		public static void SetCulture(string cultureCode)
		{
			chosenCulture = cultureCode ?? string.Empty;
		}

		public static CultureInfo GetCulture()
		{
			return string.IsNullOrWhiteSpace(chosenCulture) ? CultureInfo.InstalledUICulture : new CultureInfo(chosenCulture);
		}

		public static UseableTongue GetCurrentTongue()
		{
			return new UseableTongue(GetCulture());
		}

		public class UseableTongue
		{
			private readonly CultureInfo culture;

			public UseableTongue(CultureInfo culture)
			{
				this.culture = culture;
			}

			/// <summary>The culture's code, such as "en-US"; empty for the system default.</summary>
			public string CultureCode
			{
				get { return culture.Name; }
			}

			public bool isRTL
			{
				get { return culture.TextInfo.IsRightToLeft; }
			}

			/// <summary>The language's name in itself, such as "English (United States)".</summary>
			public string getFullName()
			{
				return culture.NativeName;
			}
		}
	}
}
