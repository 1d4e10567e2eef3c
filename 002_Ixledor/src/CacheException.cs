using System;

/// <summary>Thrown by the serial key code for a serial or key it cannot make or read.</summary>
internal sealed class CacheException : Exception
{
    public CacheException(string message) : base(message)
    {
    }
}
