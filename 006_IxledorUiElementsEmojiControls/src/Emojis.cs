using System;
using System.Collections.Generic;

using System.Drawing;
using System.Reflection;
using System.Web;

namespace Ixledor.UiElements.EmojiControls
{
    public class Emojis
    {
        internal static string GetResourceName(string codepoint)
        {
            // A fixed culture keeps the lowercasing independent of the user's culture, e.g.
            // "1F680" gives "Ixledor.UiElements.Icons.Emojis.E1f680.png".
            return "Ixledor.UiElements.Icons.Emojis.E" + codepoint.ToLower(System.Globalization.CultureInfo.CreateSpecificCulture("en-GB")) + ".png";
        }

        /// <summary>
        /// Returns null when no codepoint was collected or when any exception occurs while parsing.
        /// </summary>
        public static Emoji getEmojiForChar(string character)
        {
            // Any entities the encoding produces, such as "&amp;" or "&#233;", are decoded below.
            // Other characters are read one UTF-16 char at a time.
            string str = HttpUtility.HtmlEncode(character);

            try
            {

                List<string> codepoints = new List<string>();

                // an individual emoji can consist of various sequences of unicode characters,
                // starting normal, then continuing with any number of variation selectors etc
                // all decoded to a codepoint string like '1f680' or '0061-fe0f',
                // storing each unicode separated by '-' in the final codepoint string.

                while (str.Length > 0)
                {
                    // html based special character
                    if (str[0] == '&')
                    {
                        // An '&' with no ';' after it gives -1 here, so Substring throws and the
                        // method returns null.
                        int startIndex = str.IndexOf(';');
                        string unicode = str.Substring(0, startIndex);
                        str = str.Substring(startIndex + 1);
                        // The hex digits are kept as written, e.g. "&#x1F680;" gives "1F680".
                        // GetResourceName lowercases them later.
                        if (unicode.StartsWith("&#x"))
                        {
                            string hexCode = unicode.Substring(3);
                            codepoints.Add(hexCode);
                            continue;
                        }
                        else if (unicode.StartsWith("&#") )
                        {
                            // For example, "&#233;" gives "e9". A number too large for long
                            // throws, and the result is null.
                            string decCode = unicode.Substring(2);
                            string decConvert = string.Format("{0:x}", long.Parse(decCode));
                            codepoints.Add(decConvert);
                            continue;
                        }

                        // Named entities such as "&amp;" or "&lt;" add no codepoint.
                        continue;
                    }

                    char cChar = str[0];
                    str = str.Substring(1); // shift to next char in string

                    // skip invisibles; they are handled by associated images
                    if (cChar == '\uFE0F' || // variation-selector-16 'emoji variation selector font emoji presentation'
                        cChar == '\u200D') // 'ZERO WIDTH JOINER'
                        continue;

                    if (str.Length > 0 || cChar > 255) // skip ascii at the end of the string
                    {
                        // "{0:x}" adds no zero padding, so 'a' gives "61". A character outside the
                        // BMP that reaches this line yields two parts, one per surrogate.
                        string codepoint = string.Format("{0:x}", (int)cChar);
                        codepoints.Add(codepoint);
                    }
                }

                if (codepoints.Count > 0)
                {
                    // For example, "1f468" and "1f469" join to "1f468-1f469". Skipped joiners and
                    // selectors do not appear.
                    string fileName = string.Join("-", codepoints);
                    return new Emoji() { Character = character, FileName = fileName };
                }
            }
            catch (Exception) { }

            return null;
        }

        public class Emoji
        {
            private string name;
            private string shortName;
            private string character;
            private string category;
            private string keywords;
            private string fileName;
            private int order;

            /// <summary>
            /// Character and FileName start null here, and appending to null yields the string. A
            /// "-" goes between parts once FileName is non-blank, e.g. "1f1fa" and "1f1f8" give
            /// "1f1fa-1f1f8". The other text fields stay null.
            /// </summary>
            public Emoji(List<Emoji> sequenceList)
            {
                foreach (Emoji em in sequenceList)
                {
                    Character += em.Character;

                    if (!string.IsNullOrWhiteSpace(FileName))
                        FileName += "-";

                    FileName += em.FileName;
                }
            }

            public Emoji()
            {
                Name = string.Empty;
                ShortName = string.Empty;
                Character = string.Empty;
                Category = string.Empty;
                Keywords = string.Empty;
                FileName = string.Empty;
                Order = 0;
            }

            public string Name
            {
                get { return this.name; }
                set { this.name = value; }
            }

            public string ShortName
            {
                get { return this.shortName; }
                set { this.shortName = value; }
            }

            public string Character
            {
                get { return this.character; }
                set { this.character = value; }
            }

            public string Category
            {
                get { return this.category; }
                set { this.category = value; }
            }

            public string Keywords
            {
                get { return this.keywords; }
                set { this.keywords = value; }
            }

            public string FileName
            {
                get { return this.fileName; }
                set { this.fileName = value; }
            }

            public int Order
            {
                get { return this.order; }
                set { this.order = value; }
            }
            
            /// <summary>
            /// Only checks that the resource exists, without loading it.
            /// </summary>
            public bool HaveImage()
            {
                if (Assembly.GetExecutingAssembly().GetManifestResourceInfo(GetResourceName(fileName)) != null)
                    return true;

                return false;
            }

            /// <summary>
            /// Each call creates a new Bitmap. The stream stays open because a GDI+ bitmap needs
            /// its source stream for its lifetime.
            /// </summary>
            public Bitmap GetImage()
            {
                Assembly a = Assembly.GetExecutingAssembly();
                if (a != null)
                {
                    System.IO.Stream stream = a.GetManifestResourceStream(GetResourceName(fileName));
                    if (stream != null)
                        return new Bitmap(stream);
                }
                return null;
            }

            /// <summary>
            /// Returns null unless the joined sequence has an embedded image.
            /// </summary>
            internal Emoji CombineWithNext(Emoji other)
            {
                Emoji em = new Emoji() { Character = this.Character + other.Character, FileName = this.FileName + "-" + other.FileName };
                if (em.HaveImage())
                    return em;

                return null;
            }

            /// <summary>
            /// Same as CombineWithNext, but with the other emoji placed first.
            /// </summary>
            internal Emoji CombineWithPrevious(Emoji other)
            {
                Emoji em = new Emoji() { Character = other.Character + this.Character, FileName = other.FileName + "-" + this.FileName };
                if (em.HaveImage())
                    return em;

                return null;
            }

            /// <summary>
            /// An ordinal, case-sensitive substring match. An empty search matches every emoji.
            /// </summary>
            public bool matchesSearch(string search)
            {
                if (Name.Contains(search))
                    return true;

                if (ShortName.Contains(search))
                    return true;

                if (Keywords.Contains(search))
                    return true;

                return false;
            }

            /// <summary>
            /// For example, "1f468-1f469" gives 2. An empty file name gives 1.
            /// </summary>
            public int sequenceSize()
            {
                return fileName.Split(new char[] { '-' }).Length;
            }

            /// <summary>
            /// Returns an Emoji holding only the first text element of Character, with an empty
            /// FileName. An empty Character returns this.
            /// </summary>
            public Emoji getFirstOfSequence()
            {
                System.Globalization.TextElementEnumerator enumerator = System.Globalization.StringInfo.GetTextElementEnumerator(Character);

                while (enumerator.MoveNext())
                {
                    return new Emoji() { Character = enumerator.GetTextElement() };
                }

                return this;
            }
        }
    }
}
