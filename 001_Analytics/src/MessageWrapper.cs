/// <summary>
/// Sealed MessageBase subclass that only passes its message text to the base constructor.
/// </summary>
internal sealed class MessageWrapper : MessageBase
{
	public MessageWrapper(string message)
		: base(message)
	{
	}
}
