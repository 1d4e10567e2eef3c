internal static class EmptyArray<T>
{
	/// <summary>
	/// One shared zero-length array per element type, so callers need not allocate a new empty
	/// array each time.
	/// </summary>
	public static readonly T[] Empty = new T[0];
}
