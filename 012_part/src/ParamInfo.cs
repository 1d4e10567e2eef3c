/// <summary>
/// Sealed class holding one private int field, with a parameterless constructor.
/// </summary>
internal sealed class ParamInfo
{
    private int value;

  public ParamInfo()
	{
	}
}
