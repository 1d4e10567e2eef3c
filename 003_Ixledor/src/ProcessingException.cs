/*
 * Exception carrying only a message, without an inner exception or extra data.
 */
using System;

internal class ProcessingException : Exception {
    public ProcessingException(string message) : base(message) { }
}
