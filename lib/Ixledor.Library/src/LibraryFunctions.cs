namespace Ixledor.Library
{
    /// <summary>The product's helper programs, started by their type's name.</summary>
    public static class LibraryFunctions
    {
        /// <summary>The log collector, which gathers the product's logs into a report.</summary>
        public sealed class NoHorse
        {
        }
    }
}
