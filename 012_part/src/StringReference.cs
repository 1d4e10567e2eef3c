/// <summary>
/// MetadataEntry holding one settable string; its NextByte override always returns 3.
/// </summary>
internal sealed class StringReference: MetadataEntry 
{
	private string text;

	public StringReference()
		: base()
	{
	}

	public string GetText()
	{
		return this.text;
	}

	public void SetText(string a)
	{
		this.text = a;
	}
	
	public override byte NextByte()
	{
		return 3;
	}
}
