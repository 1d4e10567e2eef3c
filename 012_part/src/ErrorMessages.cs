/// <summary>
/// Static table of ProductId values built from StringTable entries. Each root entry takes one
/// entry. Group entries serve as prefixes, and each child appends a suffix entry to its group. The
/// suffix keys repeat across groups, so children with the same ordinal name share a suffix and
/// differ only in their prefix.
/// </summary>
internal abstract class ErrorMessages
{
    protected ErrorMessages()
    {
    }

    /// <summary>
    /// Each root reads one StringTable key and depends on no other field.
    /// </summary>
    public static readonly ProductId MessageRootA = new ProductId(StringTable.yv(2140622392));
    public static readonly ProductId MessageRootB = new ProductId(StringTable.yv(2140622544));
    public static readonly ProductId MessageRootC = new ProductId(StringTable.yv(2140622536));
    public static readonly ProductId MessageRootD = new ProductId(StringTable.yv(2140622572));
    public static readonly ProductId MessageRootE = new ProductId(StringTable.yv(2140622464));
    public static readonly ProductId MessageRootF = new ProductId(StringTable.yv(2140622500));
    public static readonly ProductId MessageRootG = new ProductId(StringTable.yv(2140621148));
    /// <summary>
    /// Prefix for the four children below, which append suffix keys 2140621164, 2140621079,
    /// 2140621086 and 2140621057 in that order.
    /// </summary>
    public static readonly ProductId MessageGroupH = new ProductId(StringTable.yv(2140621172));
    /// <summary>
    /// Static initializers run in declaration order, so a group must stay above its children; if it
    /// were moved below, a child would read the group field while it is still null.
    /// </summary>
    public static readonly ProductId MessageGroupHFirst = new ProductId(MessageGroupH + StringTable.yv(2140621164));
    public static readonly ProductId MessageGroupHSecond = new ProductId(MessageGroupH + StringTable.yv(2140621079));
    public static readonly ProductId MessageGroupHThird = new ProductId(MessageGroupH + StringTable.yv(2140621086));
    public static readonly ProductId MessageGroupHFourth = new ProductId(MessageGroupH + StringTable.yv(2140621057));
    public static readonly ProductId MessageGroupI = new ProductId(StringTable.yv(2140621064));
    /// <summary>
    /// Itself a child of MessageGroupI, and the prefix for the twenty children that follow.
    /// </summary>
    public static readonly ProductId MessageGroupIBase = new ProductId(MessageGroupI + StringTable.yv(2140621094));
    /// <summary>
    /// The first seven suffixes of this group match those of MessageGroupJ and MessageGroupL, in
    /// the same order.
    /// </summary>
    public static readonly ProductId MessageGroupIBaseFirst = new ProductId(MessageGroupIBase + StringTable.yv(2140621164));
    public static readonly ProductId MessageGroupIBaseSecond = new ProductId(MessageGroupIBase + StringTable.yv(2140621079));
    public static readonly ProductId MessageGroupIBaseThird = new ProductId(MessageGroupIBase + StringTable.yv(2140621086));
    public static readonly ProductId MessageGroupIBaseFourth = new ProductId(MessageGroupIBase + StringTable.yv(2140621057));
    public static readonly ProductId MessageGroupIBaseFifth = new ProductId(MessageGroupIBase + StringTable.yv(2140621097));
    public static readonly ProductId MessageGroupIBaseSixth = new ProductId(MessageGroupIBase + StringTable.yv(2140621264));
    public static readonly ProductId MessageGroupIBaseSeventh = new ProductId(MessageGroupIBase + StringTable.yv(2140621275));
    public static readonly ProductId MessageGroupIBaseEighth = new ProductId(MessageGroupIBase + StringTable.yv(2140621250));
    /// <summary>
    /// The suffix keys from here through the twentieth appear in no other group, except 2140621232,
    /// which MessageGroupKThird also uses.
    /// </summary>
    public static readonly ProductId MessageGroupIBaseNinth = new ProductId(MessageGroupIBase + StringTable.yv(2140621301));
    public static readonly ProductId MessageGroupIBaseTenth = new ProductId(MessageGroupIBase + StringTable.yv(2140621308));
    public static readonly ProductId MessageGroupIBaseEleventh = new ProductId(MessageGroupIBase + StringTable.yv(2140621286));
    public static readonly ProductId MessageGroupIBaseTwelfth = new ProductId(MessageGroupIBase + StringTable.yv(2140621288));
    public static readonly ProductId MessageGroupIBaseThirteenth = new ProductId(MessageGroupIBase + StringTable.yv(2140621202));
    public static readonly ProductId MessageGroupIBaseFourteenth = new ProductId(MessageGroupIBase + StringTable.yv(2140621188));
    public static readonly ProductId MessageGroupIBaseFifteenth = new ProductId(MessageGroupIBase + StringTable.yv(2140621198));
    public static readonly ProductId MessageGroupIBaseSixteenth = new ProductId(MessageGroupIBase + StringTable.yv(2140621232));
    public static readonly ProductId MessageGroupIBaseSeventeenth = new ProductId(MessageGroupIBase + StringTable.yv(2140621242));
    public static readonly ProductId MessageGroupIBaseEighteenth = new ProductId(MessageGroupIBase + StringTable.yv(2140621228));
    public static readonly ProductId MessageGroupIBaseNineteenth = new ProductId(MessageGroupIBase + StringTable.yv(2140620886));
    public static readonly ProductId MessageGroupIBaseTwentieth = new ProductId(MessageGroupIBase + StringTable.yv(2140620888));
    /// <summary>
    /// Built from MessageGroupI with the same suffix key as the First entries, so it sits beside
    /// MessageGroupIBase rather than under it.
    /// </summary>
    public static readonly ProductId MessageGroupJ = new ProductId(MessageGroupI + StringTable.yv(2140621164));
    /// <summary>
    /// Appends key 2140621164 to a prefix whose last part already came from that same key.
    /// </summary>
    public static readonly ProductId MessageGroupJFirst = new ProductId(MessageGroupJ + StringTable.yv(2140621164));
    public static readonly ProductId MessageGroupJSecond = new ProductId(MessageGroupJ + StringTable.yv(2140621079));
    public static readonly ProductId MessageGroupJThird = new ProductId(MessageGroupJ + StringTable.yv(2140621086));
    public static readonly ProductId MessageGroupJFourth = new ProductId(MessageGroupJ + StringTable.yv(2140621057));
    public static readonly ProductId MessageGroupJFifth = new ProductId(MessageGroupJ + StringTable.yv(2140621097));
    public static readonly ProductId MessageGroupJSixth = new ProductId(MessageGroupJ + StringTable.yv(2140621264));
    public static readonly ProductId MessageGroupJSeventh = new ProductId(MessageGroupJ + StringTable.yv(2140621275));
    /// <summary>
    /// Three more roots, with no prefix.
    /// </summary>
    public static readonly ProductId MessageRootH = new ProductId(StringTable.yv(2140620866));
    public static readonly ProductId MessageRootI = new ProductId(StringTable.yv(2140620922));
    public static readonly ProductId MessageRootJ = new ProductId(StringTable.yv(2140620818));
    /// <summary>
    /// Its children start at suffix 2140621079, the key used by the Second entries of the other
    /// groups; no child of this group uses 2140621164.
    /// </summary>
    public static readonly ProductId MessageGroupK = new ProductId(StringTable.yv(2140620810));
    public static readonly ProductId MessageGroupKFirst = new ProductId(MessageGroupK + StringTable.yv(2140621079));
    public static readonly ProductId MessageGroupKSecond = new ProductId(MessageGroupK + StringTable.yv(2140621086));
    /// <summary>
    /// Uses suffix 2140621232, shared with MessageGroupIBaseSixteenth.
    /// </summary>
    public static readonly ProductId MessageGroupKThird = new ProductId(MessageGroupK + StringTable.yv(2140621232));
    /// <summary>
    /// Same suffix sequence as the first eight children of MessageGroupIBase, applied to this
    /// prefix.
    /// </summary>
    public static readonly ProductId MessageGroupL = new ProductId(StringTable.yv(2140620844));
    public static readonly ProductId MessageGroupLFirst = new ProductId(MessageGroupL + StringTable.yv(2140621164));
    public static readonly ProductId MessageGroupLSecond = new ProductId(MessageGroupL + StringTable.yv(2140621079));
    public static readonly ProductId MessageGroupLThird = new ProductId(MessageGroupL + StringTable.yv(2140621086));
    public static readonly ProductId MessageGroupLFourth = new ProductId(MessageGroupL + StringTable.yv(2140621057));
    public static readonly ProductId MessageGroupLFifth = new ProductId(MessageGroupL + StringTable.yv(2140621097));
    public static readonly ProductId MessageGroupLSixth = new ProductId(MessageGroupL + StringTable.yv(2140621264));
    public static readonly ProductId MessageGroupLSeventh = new ProductId(MessageGroupL + StringTable.yv(2140621275));
    public static readonly ProductId MessageGroupLEighth = new ProductId(MessageGroupL + StringTable.yv(2140621250));
}
