/// <summary>
/// Event payload. Each of the four fields can be replaced through its setter after construction.
/// </summary>
internal sealed class EventArgsData : global::System.EventArgs
{
	private string source;

	private long size;

	private string target;

	private string signature;

	public EventArgsData(string source, long size, string target, string signature)
	{
		this.source = source;
		this.size = size;
		this.target = target;
		this.signature = signature;
	}

	public string GetSource()
	{
		return source;
	}

	public void SetSource(string value)
	{
		source = value;
	}

	public long GetSize()
	{
		return size;
	}

	public void SetSize(long value)
	{
		size = value;
	}

	public string GetTarget()
	{
		return target;
	}

	public void SetTarget(string value)
	{
		target = value;
	}

	public string GetSignature()
	{
		return signature;
	}

	public void SetSignature(string value)
	{
		signature = value;
	}
}
