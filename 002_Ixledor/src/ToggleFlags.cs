/// <summary>
/// Value type that holds two booleans, IsPrimary and IsSecondary.
/// </summary>
internal struct ToggleFlags
{
	public bool IsPrimary;

	public bool IsSecondary;
}
