/// <summary>
/// The licence validators whose status the installer registration writes (Launcher). Both run the
/// product's own serial check (002's ProductBase.BuildRecord) on the stored key and account; the
/// status is the code of the last serial checked (ProductBase.GetVersionCode: 0 before any check,
/// 1 no owner, 2 unknown or refused serial, 3 expired, 7 valid).
/// </summary>
internal class LicenseValidator
{
	private static readonly LicenseValidator instance = new LicenseValidator(ProductCatalog.LoadFromResource());

	private readonly ProductBase product;

	protected LicenseValidator(ProductBase product)
	{
		this.product = product;
	}

	public static LicenseValidator GetInstance()
	{
		return instance;
	}

	public void Validate(string key, string account)
	{
		product.BuildRecord(key, account);
	}

	public uint GetStatus()
	{
		return product.GetVersionCode();
	}
}

/// <summary>
/// The offline check: the same serial check on a product record of its own (002's CacheFileStore),
/// apart from the catalog that the product's features read.
/// </summary>
internal sealed class OfflineLicenseValidator : LicenseValidator
{
	private static readonly OfflineLicenseValidator instance = new OfflineLicenseValidator();

	private OfflineLicenseValidator() : base(new CacheFileStore())
	{
	}

	public static new OfflineLicenseValidator GetInstance()
	{
		return instance;
	}
}
