using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace Ixledor.UiElements.EmojiControls
{
    public partial class EmojiKeyboard : Form
    {
        /// <summary>
        /// Builds the emoji data and bitmaps on the calling thread, then hands them to the UI
        /// thread once the form's window exists.
        /// </summary>
        private void PopulateWhenReady()
        {
            LoadContext context = new LoadContext();
            context.keyboard = this;
            InitializeData();
            context.bitmaps = BuildImageMap();

            // Invoke needs a window handle, so this thread polls every 50 ms and blocks until the
            // handle has been created. Mono shows the handle before it marks the creating thread,
            // so it also waits until Invoke would cross threads.
            while (!this.IsHandleCreated || !this.InvokeRequired)
                Thread.Sleep(50);

            // ShowEmojis runs on the UI thread, because controls may only be touched there.
            this.Invoke(new InvokeCallback(context.ShowEmojis));
        }

        [Serializable]
        private sealed class EmojiComparers
        {
            public static Comparison<Emojis.Emoji> sortComparison;
            public static readonly EmojiComparers instance = new EmojiComparers();
        }

        private sealed partial class LoadContext
        {
            public Dictionary<string, Bitmap> bitmaps;
            public EmojiKeyboard keyboard;

            public void ShowEmojis()
            {
                keyboard.PopulateTabs(bitmaps);
            }
        }

        private sealed class ImageMapContext
        {
            public EmojiKeyboard keyboard;
            public Dictionary<string, Bitmap> bitmaps;
        }

        private sealed class PanelContext
        {
            public EmojiKeyboard keyboard;
            public FlowLayoutPanel flowPanel;
            public List<PictureBox> pictureBoxes;
        }

        private sealed class ClickContext
        {
            public string character;
            public EmojiKeyboard keyboard;
        }

        private delegate void InvokeCallback();

        public delegate void EmojiClickedHandler(string character);
    }
}
