namespace Ixledor.Library
{
    /// <summary>Marks text for translation; no translation table ships, so the text is returned as it is.</summary>
    public static class Strings
    {
        public static string _L(string text)
        {
            return text;
        }
    }
}
