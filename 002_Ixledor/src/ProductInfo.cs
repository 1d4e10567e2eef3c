/// <summary>
/// Every member forwards directly to ProductData, with no caching, checks or conversion. Return
/// values, nulls and exceptions are exactly whatever ProductData produces.
/// </summary>
internal static class ProductInfo
{
	public static int GetCount(ProductItem[] items)
	{
		return ProductData.GetCount(items);
	}

	public static string GetName()
	{
		return ProductData.GetName();
	}

	public static string GetVersion()
	{
		return ProductData.GetVersion();
	}

	public static string GetEdition()
	{
		return ProductData.GetEdition();
	}

	public static string GetCompany()
	{
		return ProductData.GetCompany();
	}

	public static string GetBuild()
	{
		return ProductData.GetBuild();
	}

	public static string GetSerial()
	{
		return ProductData.GetSerial();
	}

	public static string GetTag()
	{
		return ProductData.GetTag();
	}

	public static string GetProduct()
	{
		return ProductData.GetProduct();
	}

	public static long GetTotalSize()
	{
		return ProductData.GetTotalSize();
	}

	public static long[] GetSizes()
	{
		return ProductData.GetSizes();
	}

	public static string[] GetNames()
	{
		return ProductData.GetNames();
	}

	public static string[] GetLabels()
	{
		return ProductData.GetLabels();
	}
}
