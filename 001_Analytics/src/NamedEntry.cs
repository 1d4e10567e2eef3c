/// <summary>
/// Mutable holder for a name, an integer amount and a label, all set together by the constructor.
/// </summary>
internal sealed class NamedEntry
{
	public string Name;
	public int Amount;
	public string Label;

	public NamedEntry(string name, int amount, string label)
	{
		Name = name;
		Amount = amount;
		Label = label;
	}
}
