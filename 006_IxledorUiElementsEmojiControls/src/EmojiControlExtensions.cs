/*
 * Splits a control's text into runs of plain text and emoji images, wraps those runs into lines
 * that fit a rectangle, and paints them onto a Graphics for any IEmojiControl. Text is cut at
 * grapheme clusters, so a multi-code-point emoji is looked up as one unit. Adjacent emoji runs are
 * merged when a combined image exists. Sizing stores each run's measured Size on the run itself,
 * and drawing later reads those sizes to lay out each line. drawStringInRect chains the two
 * passes, so drawing a run before it has been sized gives it zero width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Ixledor.UiElements.EmojiControls {

    public static class EmojiControlExtensions {
        /// <summary>
        /// Base flags shared by measuring and drawing; getDirectionAwareFlags adds RightToLeft to
        /// them, so measured widths match what is rendered.
        /// </summary>
        static TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;

        public static bool isDrawnRTL(this IEmojiControl control) {
            return (control.control.RightToLeft == RightToLeft.Yes);
        }

        /// <summary>
        /// Uses the defaults of drawStringInRect: left alignment (mirrored under right-to-left) and
        /// no growing of the control.
        /// </summary>
        public static void draw(this IEmojiControl control, Graphics g, Rectangle bounds) {
            control.drawStringInRect(g, control.control.Text, bounds);
        }

        /// <summary>
        /// Scans text element by text element and stops at the first one that maps to an emoji with
        /// an image; an empty string yields false, and a null string makes StringInfo throw
        /// ArgumentNullException.
        /// </summary>
        public static bool containsEmoji(this IEmojiControl control, string text) {
            TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(text);
            while (enumerator.MoveNext()) {
                Emojis.Emoji e = Emojis.getEmojiForChar(enumerator.GetTextElement());
                if (e != null && e.HaveImage())
                    return true;
            }
            return false;
        }


        /// <summary>
        /// One run of a line, with either String or Emoji set; Size is zero until sizeLineToRect
        /// fills it, and drawInRect relies on it for widths and line heights.
        /// </summary>
        public class EmojiString {
            private string str;
            private Emojis.Emoji e;
            private Size size;

            public EmojiString() {
            }

            public string String {
                get {
                    return str;
                }
                set {
                    str = value;
                }
            }

            public Emojis.Emoji Emoji {
                get {
                    return e;
                }
                set {
                    e = value;
                }
            }

            public Size Size {
                get {
                    return size;
                }
                set {
                    size = value;
                }
            }

            /// <summary>
            /// String takes priority over Emoji, and an empty run prints as an empty string.
            /// </summary>
            public override string ToString() {
                if (String != null) {
                    return String;
                }
                if (Emoji != null) {
                    return Emoji.Character;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// An ordered list of runs; Width is the sum of run widths and Height the tallest run, so
        /// both are only meaningful after sizing.
        /// </summary>
        public class EmojiLine : System.Collections.Generic.IEnumerable<EmojiString> {
            public List<EmojiString> Parts;

            public EmojiLine() {
                Parts = new List<EmojiString>();
            }

            public EmojiLine(EmojiString eString) : this() {
                this.Add(eString);
            }

            /// <summary>
            /// A null text throws at Trim inside Add(string).
            /// </summary>
            public EmojiLine(string text) : this() {
                this.Add(text);
            }

            /// <summary>
            /// Only the ends of the whole text are trimmed, so inner spaces stay on the text runs:
            /// if the middle element of "hi X there" maps to an emoji with an image, the runs are
            /// "hi ", that emoji and " there".
            /// </summary>
            public void Add(string text) {
                text = text.Trim();
                StringBuilder sb = new StringBuilder();
                TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(text);
                while (enumerator.MoveNext()) {
                    string c = enumerator.GetTextElement();
                    Emojis.Emoji e = Emojis.getEmojiForChar(c);
                    if (e != null && e.HaveImage() ) {
                        // Flushes the pending text first so the runs keep their original order
                        // around the emoji.
                        if (sb.Length > 0) {
                            this.Add(new EmojiString() { String = sb.ToString() });
                            sb.Clear();
                        }
                        this.Add(new EmojiString() { Emoji = e });
                    } else {
                        sb.Append(c);
                    }
                }
                if (sb.Length > 0) {
                    this.Add(new EmojiString() { String = sb.ToString() });
                }
            }

            /// <summary>
            /// Every append goes through here, so emoji merging also happens when sizeLineToRect
            /// builds its output lines.
            /// </summary>
            public void Add(EmojiString e) {
                Parts.Add(e);
                if (e.Emoji != null) {
                    //Try joining emojis that the font will merge.
                    const int COUNT = 4;
                    List<Emojis.Emoji> emojis = new List<Emojis.Emoji>();
                    // Collects up to four trailing emoji runs, oldest first, stopping at the first
                    // text run, so a merge never spans text.
                    for (int i=0; i<COUNT && i<Parts.Count;i++) {
                        EmojiString eString = Parts[Parts.Count - 1 - i];
                        if (eString.Emoji != null) {
                            emojis.Insert(0, eString.Emoji);
                        } else {
                            break;
                        }
                    }

                    // Tries the longest candidate first and drops the oldest emoji each round:
                    // with trailing A, B, C, D it tests ABCD, then BCD, then CD, and gives up
                    // before a single emoji remains.
                    while (emojis.Count > 1) {
                        Emojis.Emoji mEmoji = new Emojis.Emoji(emojis);
                        if (mEmoji.HaveImage()) {
                            //Remove the separate emoji parts
                            Parts.RemoveRange(Parts.Count - emojis.Count, emojis.Count);
                            //Add the merged emoji
                            EmojiControlExtensions.EmojiString em = new EmojiString() { Emoji = mEmoji };
                            Parts.Add(em);
                            break; //Force while loop to exit.
                        }
                        // Dropping from the front keeps the newest emoji in every candidate, so
                        // only merges that end at the run just added are tried.
                        emojis.RemoveAt(0);
                    }
                        
                }
            }

            public IEnumerator<EmojiString> GetEnumerator() {
                return Parts.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return this.GetEnumerator();
            }

            private EmojiString last() {
                if (Parts.Count == 0)
                    return null;
                return Parts[Parts.Count - 1];
            }

            /// <summary>
            /// Returns 0 for an empty line or for a line whose runs have not been sized.
            /// </summary>
            public int Height() {
                int height = 0;
                foreach (EmojiString e in Parts) {
                    if (height < e.Size.Height)
                        height = e.Size.Height;
                }
                return height;
            }

            public int Width() {
                int width = 0;
                foreach (EmojiString e in Parts) {
                    width += e.Size.Width;
                }
                return width;
            }

            public int Length() {
                return Parts.Count;
            }

            public EmojiString this[int key] {
                get {
                    return Parts[key];
                }
            }
        }

        /// <summary>
        /// A list of wrapped lines, produced by sizeLineToRect and consumed by drawInRect.
        /// </summary>
        public class EmojiParagraph : System.Collections.IEnumerable {
            public List<EmojiLine> Parts;

            public EmojiParagraph() {
                Parts = new List<EmojiLine>();
            }
            /// <summary>
            /// Puts the whole text on one unsized line with no wrapping.
            /// </summary>
            public EmojiParagraph(string text) : this() {
                this.Add(new EmojiLine(text));
            }

            public void Add(EmojiLine e) {
                Parts.Add(e);
            }

            public System.Collections.IEnumerator GetEnumerator() {
                return ((System.Collections.IEnumerable)Parts).GetEnumerator();
            }

            public int Length() {
                return Parts.Count;
            }

            public EmojiLine this[int key] {
                get {
                    return Parts[key];
                }
            }
        }

        /// <summary>
        /// Greedy wrap: each run is measured and placed on the current line while it fits the
        /// remaining width; the retry paths use continue without MoveNext, so the same run is
        /// handled again on a fresh line. Runs of eLine are changed in place (Size set, String
        /// shortened by a split), so the input line should not be reused afterwards.
        /// </summary>
        public static EmojiParagraph sizeLineToRect(this IEmojiControl control, Graphics g, EmojiLine eLine, Rectangle drawingRect, bool allowExpand) {
            EmojiParagraph result = new EmojiParagraph();

            int currentHeight = drawingRect.Height;
            int currentWidth = drawingRect.Width;

            EmojiLine currentLine = new EmojiLine();
            IEnumerator<EmojiString> enumerator = eLine.GetEnumerator();
            bool hasNext = enumerator.MoveNext();
            while (hasNext) {
                EmojiString s = enumerator.Current;
                Size textSize = new Size();
                if (s.Emoji != null) {
                    textSize = sizeEmojiForContext(control, g, s.Emoji, control.control.Font);
                } else if (s.String != null) {
                    textSize = sizeStringForContext(control, g, s.String, control.control.Font);
                }
                

                // Reached only when the run is wider than the space left on the current line.
                if (currentWidth - textSize.Width < 0) {
                    if (s.Emoji != null) {
                        // An emoji is never split; a non-empty line is closed and the emoji is
                        // retried at full width.
                        if (currentLine.Length() > 0) {
                            result.Add(currentLine);
                            currentLine = new EmojiLine();
                            currentWidth = drawingRect.Width;
                            currentHeight -= textSize.Height;
                            //Retry the same part on the new line.
                            continue;
                        }
                    } else if (s.String != null) {
                        // Searches backwards for a space whose preceding text fits; for "hello big
                        // world" the first prefix tried is "hello big" (space at 9), then "hello"
                        // (space at 5).
                        int lastIndex = s.String.Length;
                        while (lastIndex > 0) {
                            lastIndex = s.String.LastIndexOf(' ', lastIndex - 1);
                            if (lastIndex < 0)
                                break;

                            // The prefix is trimmed before measuring, so the space at the split is
                            // dropped.
                            string str = s.String.Substring(0, lastIndex).Trim();
                            textSize = sizeStringForContext(control, g, str, control.control.Font);
                            if (currentWidth - textSize.Width >= 0) {
                                EmojiString newStr = new EmojiString() {
                                    String = str
                                };
                                newStr.Size = textSize;
                                currentLine.Add(newStr);
                                result.Add(currentLine);
                                currentLine = new EmojiLine();
                                currentWidth = drawingRect.Width;
                                currentHeight -= textSize.Height;

                                // The rest of the run is kept in the same object and retried on
                                // the new line by the continue below.
                                s.String = s.String.Substring(lastIndex).Trim();
                                break;
                            }
                        }
                        // A non-negative index here means a prefix was placed and the run
                        // shortened.
                        if (lastIndex >= 0)
                            continue;
                        if (currentLine.Length() > 0) {
                            // No prefix fits on this line, so the part is retried on a fresh line.
                            result.Add(currentLine);
                            currentLine = new EmojiLine();
                            currentWidth = drawingRect.Width;
                            continue;
                        }
                        // Even a fresh line cannot hold a prefix, so the part is kept whole.
                        s.Size = sizeStringForContext(control, g, s.String, control.control.Font);
                        currentLine.Add(s);
                        currentWidth -= s.Size.Width;
                    }
                } else {
                    s.Size = textSize;
                    currentLine.Add(s);
                    currentWidth -= textSize.Width;
                }
                
                hasNext = enumerator.MoveNext();
            }
            // Closes the last open line so trailing runs are kept.
            if (currentLine.Length() > 0) {
                result.Add(currentLine);
                currentLine = new EmojiLine();
            }
            return result;
        }

        /// <summary>
        /// Lays out lines top-down from drawingRect; only the horizontal part of alignment is used,
        /// and each line is as tall as its tallest run.
        /// </summary>
        public static void drawInRect(
            this IEmojiControl control, 
            Graphics g, 
            EmojiParagraph paragraph, 
            Rectangle drawingRect, 
            bool allowExpand = false, 
            ContentAlignment alignment = ContentAlignment.MiddleLeft) {

            Rectangle bounds = drawingRect;
            foreach (EmojiLine eLine in paragraph) {
                int eLineWidth = eLine.Width();
                int eLineHeight = eLine.Height();

                // A per-line copy, so alignment shifts never move the next line.
                Rectangle currentBounds = bounds;
                currentBounds.Height = eLineHeight;

                switch (alignment) {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.TopLeft:
                    // Under right-to-left, left alignment is mirrored to the right edge; with a
                    // width of 200 and a line width of 120 the line starts 80 pixels in.
                    if (control.isDrawnRTL()) {
                        currentBounds.X += currentBounds.Width - eLineWidth;
                        currentBounds.Width = eLineWidth;
                    }
                    break;
                case ContentAlignment.BottomCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.TopCenter:
                    currentBounds.X = currentBounds.X + (currentBounds.Width - eLineWidth) / 2;
                    currentBounds.Width = eLineWidth;
                    break;
                case ContentAlignment.BottomRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.TopRight:
                    // Right alignment pushes the line to the right edge only left-to-right; under
                    // right-to-left it stays at the left edge, mirroring the left case.
                    if (!control.isDrawnRTL()) {
                        currentBounds.X = currentBounds.X + currentBounds.Width - eLineWidth;
                        currentBounds.Width = eLineWidth;
                    }
                    break;
                }

                // When a line is taller than the remaining height, the control and every ancestor
                // Form get a MinimumSize taller by the difference; with 10 pixels left and a
                // 16-pixel line, each grows by 6.
                if (allowExpand && eLineHeight > bounds.Height) {
                    int diff = eLineHeight - bounds.Height;
                    Size size = control.control.Size;
                    size.Height += diff;
                    control.control.MinimumSize = size;

                    bounds.Height += diff;
                    // drawingRect is a struct copy, so this only widens the local layout, not the
                    // caller's rectangle.
                    drawingRect.Height += diff;

                    Control current = control.control.Parent;
                    while (current != null) {
                        if (current is Form) {
                            Size s = current.Size;
                            s.Height += diff;
                            current.MinimumSize = s;
                        }
                        current = current.Parent;
                    }
                }
                
                for (int j = 0; j < eLine.Length(); j++) {
                    // Under right-to-left the runs are visited from last to first while X still
                    // advances rightwards, so the first run lands at the right.
                    int itemIndex = control.isDrawnRTL() ? eLine.Length() - 1 - j : j;

                    EmojiString e = eLine[itemIndex];
                    Rectangle eBounds = currentBounds;
                    // Each run gets its own measured width and the full line height.
                    eBounds.Width = e.Size.Width;
                    if (e.Emoji != null) {
                        control.drawEmoji(g, e.Emoji, eBounds);
                    } else if (e.String != null) {
                        control.drawText(g, e.String, eBounds);
                    }
                    currentBounds.X = currentBounds.X + e.Size.Width;
                    currentBounds.Width = currentBounds.Width - e.Size.Width;
                }

                // Next line restarts at the rectangle's left edge, below the current one, with the
                // remaining height.
                bounds.X = drawingRect.X;
                bounds.Width = drawingRect.Width;
                bounds.Y += eLineHeight;
                bounds.Height -= eLineHeight;
            }
        }

        /// <summary>
        /// Measures and lays out the text on every call, then draws the resulting lines; nothing is
        /// cached between paints.
        /// </summary>
        public static void drawStringInRect(
            this IEmojiControl control, 
            Graphics g, 
            string text, 
            Rectangle drawingRect, 
            bool allowExpand = false, 
            ContentAlignment alignment = ContentAlignment.MiddleLeft) {

            EmojiParagraph paragraph = control.sizeLineToRect(g, new EmojiLine(text), drawingRect, allowExpand);
            control.drawInRect(g, paragraph, drawingRect, allowExpand, alignment);
        }


        /// <summary>
        /// Falls back to drawing the emoji's character as text when no bitmap is available.
        /// </summary>
        public static void drawEmoji(this IEmojiControl control, Graphics g, Emojis.Emoji emoji, Rectangle drawingRect) {
            Bitmap bitmap = emoji.GetImage();
            if (bitmap != null) {
                // The mode stays set on g after this call, so it also applies to any later drawing
                // by the caller.
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                if (control is EmojiTextBox) {
                    // Draws a square whose side is the run width, moved down by the spare height
                    // divided by 1.5 and rounded up: height 20 and width 13 give an offset of 5.
                    g.DrawImage(
                        bitmap, 
                        drawingRect.X,
                        drawingRect.Y + (int)Math.Ceiling((drawingRect.Height - drawingRect.Width) / 1.5),
                        drawingRect.Width, 
                        drawingRect.Width);
                } else {
                    // Outside a text box the bitmap is stretched over the whole rectangle, which
                    // sizeEmojiForContext makes square.
                    g.DrawImage(bitmap, drawingRect.X, drawingRect.Y, drawingRect.Width, drawingRect.Height);
                }
                
            } else {
                control.drawText(g, emoji.Character, drawingRect);
            }
        }

        private static TextFormatFlags getDirectionAwareFlags(this IEmojiControl e) {
            TextFormatFlags f = flags;
            if (e.isDrawnRTL()) {
                f = f | TextFormatFlags.RightToLeft;
            }
            return f;
        }

        /// <summary>
        /// OverloadColor, when set, replaces the control's ForeColor.
        /// </summary>
        public static void drawText(this IEmojiControl control, Graphics g, string v, Rectangle drawingRect) {
            TextRenderer.DrawText(
                g,
                v,
                control.control.Font,
                drawingRect,
                control.OverloadColor ?? control.control.ForeColor,
                control.getDirectionAwareFlags());
        }

        /// <summary>
        /// Measures only the first emoji of a sequence with GDI+ MeasureString and then fixes the
        /// width from the height: square for most controls, 0.65 of the height rounded up in a text
        /// box (height 20 gives width 13), matching the square drawn by drawEmoji.
        /// </summary>
        private static Size sizeEmojiForContext(this IEmojiControl e, Graphics g, Emojis.Emoji m, Font v) {
            SizeF size = g.MeasureString(m.getFirstOfSequence().Character, v);
            if (!(e is EmojiTextBox)) {
                //This presumes the OS picks the color emoji, rather than the black and white.
                size.Width = size.Height;
            } else {
                size.Width = (int)Math.Ceiling(size.Height * 0.65);
            }
            return Size.Round(size);
        }

        private static Size sizeStringForContext(this IEmojiControl e, Graphics g, string m, Font v) {
            // Uses the control's display rectangle as the proposed size and the same flags as
            // drawText; without a word-break flag the text is measured as a single line.
            Size bounds = new Size(e.control.DisplayRectangle.Width, e.control.DisplayRectangle.Height);
            return TextRenderer.MeasureText(g, m, v, bounds, getDirectionAwareFlags(e));
        }
    }
}
