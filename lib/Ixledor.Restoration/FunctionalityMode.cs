namespace Ixledor.Restoration
{
    /// <summary>
    /// How a program's functionality comes back when the computer starts: never, as it was when the
    /// computer shut down, or always. The numbers are the service's startup resume (0, 1, 2).
    /// </summary>
    public enum FunctionalityMode
    {
        Never,
        Resume,
        Always,
    }
}
