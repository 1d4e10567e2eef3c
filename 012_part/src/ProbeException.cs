/*
 * Exception type with the four usual constructors, including the serialization one, each of which
 * passes its arguments straight to System.Exception.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ProbeException : Exception
{
    /// <summary>Constructor.</summary>
    public ProbeException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>Constructor.</summary>
    public ProbeException(string message, Exception inner) : base(message, inner) { }

    /// <summary>Constructor.</summary>
    public ProbeException(string message) : base(message) { }

    /// <summary>Constructor.</summary>
    public ProbeException() { }
}
