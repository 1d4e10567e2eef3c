public static partial class AppBar
{
    /// <summary>The screen edge the taskbar sits on (the shell's ABE_ values).</summary>
    public enum TaskbarEdge
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
    }
}
