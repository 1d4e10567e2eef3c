namespace Ixledor.ServiceComms
{
	public static class IxledorConstants
	{
		/// <summary>The startup-options program, relative to the install folder.</summary>
		public const string InstalledServiceGuiLocation = "HotspotStartupOptions.exe";
	}
}
