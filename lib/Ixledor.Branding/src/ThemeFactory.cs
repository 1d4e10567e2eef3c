using System;

namespace Ixledor.Branding
{
    /// <summary>
    /// Picks the theme of the running product from the theme types the program names at start,
    /// most specific first. The last type is the default theme, used when no theme stands for
    /// the product. Each type has a constructor taking the rollover code. The theme made last is
    /// kept and handed out again while rollover and product stay the same.
    /// </summary>
    public static class ThemeFactory
    {
        private static Type[] themeTypes = new Type[0];
        private static Theme current;
        private static string currentRollover;
        private static string currentProduct;
        private static Theme defaultTheme;
        private static readonly object sync = new object();

        public static void SetDefaultThemeArray(Type[] types)
        {
            lock (sync)
            {
                themeTypes = types ?? new Type[0];
                current = null;
                defaultTheme = null;
            }
        }

        public static Theme GetCurrentTheme(string rollover, string productName)
        {
            lock (sync)
            {
                if (current != null && currentRollover == rollover && currentProduct == productName)
                {
                    return current;
                }
                Theme chosen = null;
                foreach (Type type in themeTypes)
                {
                    Theme theme = Create(type, rollover);
                    if (string.Equals(theme.ProductName, productName, StringComparison.OrdinalIgnoreCase))
                    {
                        chosen = theme;
                        break;
                    }
                }
                if (chosen == null)
                {
                    chosen = themeTypes.Length > 0 ? Create(themeTypes[themeTypes.Length - 1], rollover) : null;
                }
                current = chosen;
                currentRollover = rollover;
                currentProduct = productName;
                return current;
            }
        }

        public static Theme GetDefaultTheme()
        {
            lock (sync)
            {
                if (defaultTheme == null && themeTypes.Length > 0)
                {
                    defaultTheme = Create(themeTypes[themeTypes.Length - 1], null);
                }
                return defaultTheme;
            }
        }

        private static Theme Create(Type type, string rollover)
        {
            return (Theme)Activator.CreateInstance(type, new object[] { rollover });
        }
    }
}
