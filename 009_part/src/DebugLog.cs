using System.Diagnostics;

internal sealed class DebugLog
{
	/// <summary>
	/// Calls, including evaluation of their arguments, are removed unless DEBUG is defined.
	/// </summary>
	[Conditional("DEBUG")]
	public static void TraceDebug(string text)
	{
	}
}
