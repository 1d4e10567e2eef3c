/// <summary>
/// Exception subclass whose four constructors, including the serialization one, pass straight to
/// System.Exception without adding state.
/// </summary>
internal sealed class WrappedException : System.Exception {
    public WrappedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public WrappedException(string message, System.Exception innerException) : base(message, innerException) { }

    public WrappedException(string message) : base(message) { }

    public WrappedException() { }
}
