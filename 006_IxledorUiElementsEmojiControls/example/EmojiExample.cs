// Example of the emoji controls library (006): a window whose EmojiLabel shows the text given on
// the command line, beside the library's EmojiKeyboard; an emoji clicked on the keyboard is added to
// the label's text and shown in the EmojiPictureBox.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements.EmojiControls.Example
{
    internal static class EmojiExample
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var label = new EmojiLabel { Text = string.Join(" ", args), Dock = DockStyle.Top, Height = 40 };
            var picture = new EmojiPictureBox(string.Empty) { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            var window = new Form { Text = "Emoji controls", ClientSize = new Size(320, 160) };
            window.Controls.Add(picture);
            window.Controls.Add(label);

            var keyboard = new EmojiKeyboard();
            keyboard.EmojiClicked += character =>
            {
                label.Text += character;
                picture.setEmoji(CodePoints(character));
            };
            window.Shown += (sender, e) => keyboard.Show(window);
            Application.Run(window);
        }

        /// <summary>
        /// The code point string of an emoji, as "1f680" or "1f1fa-1f1f8", which names its picture.
        /// Emojis.getEmojiForChar can't give it for emoji beyond U+FFFF on Mono, whose HtmlEncode
        /// leaves them as surrogates.
        /// </summary>
        private static string CodePoints(string character)
        {
            var codepoints = new List<string>();
            for (int i = 0; i < character.Length; i += char.IsSurrogatePair(character, i) ? 2 : 1)
            {
                // Variation selectors and joiners have no part in the picture's name.
                if (character[i] != '\uFE0F' && character[i] != '\u200D')
                {
                    codepoints.Add(char.ConvertToUtf32(character, i).ToString("x"));
                }
            }
            return string.Join("-", codepoints);
        }
    }
}
