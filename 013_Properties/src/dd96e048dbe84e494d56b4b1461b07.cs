/*
 * Declares small contracts and plain data structs with no behaviour: naming, writing text or byte
 * ranges to a stream with an int result, indexed byte access that must be disposed, raw byte
 * streams, binary writing, handle registration with activity, value and release, and simple flag,
 * range and key-value records.
 */
using System;
using System.IO;

internal interface INameProvider
{
    string GetName();
}

internal interface IStreamWriter
{
    int Write(string text, Stream stream);
    int Write(byte[] buffer, int offset, int count, Stream stream);
}

internal interface IByteAccessor : IDisposable
{
    void ReadByteAt(int index, out byte value);
    /// <summary>
    /// The byte is passed by ref, so the implementation can change the caller's variable.
    /// </summary>
    void UpdateByteAt(int index, ref byte value);
}

internal struct Range
{
    public int Start;
    public int End;
}

internal interface IByteStream
{
    void WriteBytes(byte[] buffer, int offset, int count);
    int ReadBytes(byte[] buffer, int count);
    int ReadByte();
    void WriteByte(byte value);
}

internal interface IBinaryWriter
{
    void Write(byte[] data);
    void Write(long value);
    void WriteChunk(byte[] data);
    void Write(byte[] data, int offset, int count);
}

internal interface IHandleProvider
{
    IRegistration GetHandle();
}

internal interface IRegistration
{
    bool IsActive();
    object GetValue();
    void Release();
}

internal struct ServiceFlags
{
    public bool IsEnabled;
    public bool IsVisible;
}

internal struct LocalizedPair
{
    public string Key;
    public string Value;
}
