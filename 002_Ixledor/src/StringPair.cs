/// <summary>
/// Value type that holds two strings, First and Second.
/// </summary>
internal struct StringPair
{
	public string First;

	public string Second;
}
