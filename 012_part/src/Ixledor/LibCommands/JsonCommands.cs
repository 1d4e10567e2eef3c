namespace Ixledor.LibCommands
{
	/// <summary>The fixed answers of the status commands, and the key of their settings object.</summary>
	internal static class JsonCommands
	{
		public const string HELPGET = "off";
		public const string HELPSET = "on";
		public const string HELPBOTH = "both";
		public const string SETTINGS = "settings";
	}
}
