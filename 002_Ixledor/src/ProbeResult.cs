/// <summary>The outcome of checking a serial (ProductBase.BuildRecord).</summary>
internal sealed class ProbeResult
{
    public bool success;

    /// <summary>
    /// 1 no owner, 2 unknown or refused serial, 3 expired, 7 valid (the codes of the plain twin in
    /// part 009, SigningStatusReport).
    /// </summary>
    public uint code;
}

/// <summary>An edition rule of a product: a serial holding the pattern is of this kind and name.</summary>
internal sealed class bo
{
    public readonly string Pattern;
    public readonly int Kind;
    public readonly string Name;

    public bo(string pattern, int kind, string name)
    {
        Pattern = pattern;
        Kind = kind;
        Name = name;
    }
}

/// <summary>A feature entry of a licence; the virtualized bodies that read them are lost.</summary>
internal sealed class e
{
}
