namespace Ixledor.LibTongue.Properties
{
	/// <summary>The texts the programs show, one property a key.</summary>
	public static class Resources
	{
		public static string ErrorNumbers_CLI_GENERIC
		{
			get { return "Generic command-line error"; }
		}
	}
}
