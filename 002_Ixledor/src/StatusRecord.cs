/// <summary>
/// Plain result holder; until set, fields are null and false.
/// </summary>
internal sealed class StatusRecord
{
	public string Message;
	public bool IsSuccess;
	public bool IsWarning;
	public bool IsRetryable;

	public StatusRecord()
	{
	}
}
