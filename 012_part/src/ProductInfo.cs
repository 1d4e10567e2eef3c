/// <summary>
/// Describes a product with its edition and level.
/// </summary>
internal sealed class ProductInfo
{
  /// <summary> The product name. </summary>
  public string Product;
  /// <summary> The edition name. </summary>
  public string Edition;
  /// <summary> The level. </summary>
  public int Level;

  /// <summary>
  /// With no arguments this describes the Hotspot product, Lite edition, level 0.
  /// </summary>
  public ProductInfo(string product = "Hotspot",
                     string edition = "Lite",
                     int level = 0)
  {
    this.Product = product;
    this.Edition = edition;
    this.Level = level;
  }
}
