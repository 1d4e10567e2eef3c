/*
 * Captures Environment.NewLine once at type initialization, and builds a NotImplementedException
 * carrying the given message without throwing it.
 */
using System;

internal sealed class ExceptionHelper
{
    public ExceptionHelper()
    {
    }

    internal static readonly string NewLine = GetNewLine();

    internal static Exception CreateNotImplemented(string message)
    {
        return new NotImplementedException(message);
    }

    private static string GetNewLine()
    {
        return Environment.NewLine;
    }
}
