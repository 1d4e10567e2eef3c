using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Items are stored under the machine key in a file in the application cache folder.
/// </summary>
internal sealed class DiskCacheStore : ItemBase
{
	public DiskCacheStore() : base(AppEnvironment.GetCurrent().GetMachineKey(), Ixledor.Library.Directories.Cache(AppConstants.CacheFolderName) + ResourceStrings.GetString(-903215053))
	{
	}
}
