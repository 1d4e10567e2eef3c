/*
 * Write has an empty body and carries Conditional("DEBUG"), so calls to it are removed from builds
 * without DEBUG and do nothing in builds with it.
 */
using System.Diagnostics;

sealed class DebugLog
{
	public DebugLog(){}
	[Conditional("DEBUG")]
	public static void Write(string message)
	{
	}
}
