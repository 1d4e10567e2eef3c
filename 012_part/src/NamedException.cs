/// <summary>
/// LoggedException subclass that takes only a message and passes it to the base class.
/// </summary>
internal class NamedException : LoggedException
{
    public NamedException(string message) : base(message) { }
}
