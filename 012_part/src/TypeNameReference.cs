/// <summary>
/// MetadataEntry holding a MethodSignature, a label and an enabled flag, each with a plain getter
/// and setter. Its NextByte override always returns 1, against 3 for StringReference.
/// </summary>
internal sealed class TypeNameReference: MetadataEntry 
{
	private MethodSignature value;
	private string label;
	private bool enabled;

	public TypeNameReference()
		: base()
	{
	}

	public MethodSignature GetValue()
	{
		return this.value;
	}

	public void SetValue(MethodSignature a)
	{
		this.value = a;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string a)
	{
		this.label = a;
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool a)
	{
		this.enabled = a;
	}
	
	public override byte NextByte()
	{
		return 1;
	}
}
