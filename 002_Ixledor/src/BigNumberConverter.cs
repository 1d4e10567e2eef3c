/// <summary>
/// Static helper that returns a BigNumber's bytes by calling the value's own ToByteArray.
/// </summary>
internal sealed class BigNumberConverter
{
    public static byte[] ToByteArray(BigNumber value)
    {
        return value.ToByteArray();
    }
}
