/// <summary>
/// Shared product id values.
/// </summary>
internal abstract class MessageTable
{
    /// <summary> Constructor. </summary>
    protected MessageTable() { }

    /// <summary>
    /// Each field is static readonly and is built once by the type initializer from a StringTable
    /// entry, so it cannot be reassigned later; every field gets its own ProductId object, even
    /// where the table ids repeat.
    /// </summary>
    public static readonly ProductId Message01 = new ProductId(StringTable.Get(2140630123));
    public static readonly ProductId Message02 = new ProductId(StringTable.Get(2140630016));
    public static readonly ProductId Message03 = new ProductId(StringTable.Get(2140630073));
    public static readonly ProductId Message04 = new ProductId(StringTable.Get(2140630228));
    public static readonly ProductId Message05 = new ProductId(StringTable.Get(2140630211));
    public static readonly ProductId Message06 = new ProductId(StringTable.Get(2140630264));
    public static readonly ProductId Message07 = new ProductId(StringTable.Get(2140630161));
    /// <summary>
    /// Uses the same StringTable id as Message01, but constructs a separate ProductId object.
    /// </summary>
    public static readonly ProductId Message08 = new ProductId(StringTable.Get(2140630123));
    /// <summary>
    /// Uses the same StringTable id as Message02, but constructs a separate ProductId object.
    /// </summary>
    public static readonly ProductId Message09 = new ProductId(StringTable.Get(2140630016));
    public static readonly ProductId Message10 = new ProductId(StringTable.Get(2140630158));
    public static readonly ProductId Message11 = new ProductId(StringTable.Get(2140630181));
    public static readonly ProductId Message12 = new ProductId(StringTable.Get(2140630866));
    public static readonly ProductId Message13 = new ProductId(StringTable.Get(2140630859));
    public static readonly ProductId Message14 = new ProductId(StringTable.Get(2140630880));
    public static readonly ProductId Message15 = new ProductId(StringTable.Get(2140630809));
    public static readonly ProductId Message16 = new ProductId(StringTable.Get(2140630838));
    public static readonly ProductId Message17 = new ProductId(StringTable.Get(2140630831));
    public static readonly ProductId Message18 = new ProductId(StringTable.Get(2140630980));
    public static readonly ProductId Message19 = new ProductId(StringTable.Get(2140631024));
    public static readonly ProductId Message20 = new ProductId(StringTable.Get(2140631017));
    public static readonly ProductId Message21 = new ProductId(StringTable.Get(2140630917));
}
