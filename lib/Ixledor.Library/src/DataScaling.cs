namespace Ixledor.Library
{
    public static class DataScaling
    {
        private const string Prefixes = " KMGTP";

        /// <summary>
        /// Scales a value given with the unit prefix current (' ' for none) by thousands until it
        /// is below 1000, and at least to the prefix least; returns the prefix it ends with. For
        /// example 2500000 bytes with least 'K' become 2500 and then 2.5 with 'M'.
        /// </summary>
        public static char Single(ref double value, char least, char current)
        {
            int index = Prefixes.IndexOf(current);
            while (index < Prefixes.Length - 1 && (index < Prefixes.IndexOf(least) || value >= 1000))
            {
                value /= 1000;
                index++;
            }
            return Prefixes[index];
        }
    }
}
