/// <summary>
/// Wraps one bool fixed at construction. Equals and GetHashCode use only that bool, so any two
/// FlagValue objects with the same flag, subclasses included, compare equal, while null or other
/// types never do.
/// </summary>
internal class FlagValue : IKeyHandler
{
    private readonly bool flag;

	public FlagValue(bool flag)
	{
        this.flag = flag;
	}
	public bool GetFlag()
	{
		return this.flag;
	}

	protected bool IsFlagEqual(FlagValue other)
	{
		return this.flag == other.flag;
	}

	public override bool Equals(object obj)
	{
		FlagValue flagValue = obj as FlagValue;
		if (flagValue == null)
		{
			return false;
		}
		return this.IsFlagEqual(flagValue);
	}

	public override int GetHashCode()
	{
		return this.flag.GetHashCode();
	}
}
