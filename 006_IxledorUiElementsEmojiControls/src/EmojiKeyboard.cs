/*
 * A WinForms window that shows emoji as clickable pictures, grouped into bottom-aligned category
 * tabs, with a search box above them. Clicking a picture passes that emoji's Character to
 * EmojiClicked. The category data, the loader flag and its lock are static, so every instance
 * shares them, and only the first instance starts a background TrackedThread running
 * PopulateWhenReady. InitializeData fills EmojisByCategory and sorts each category by Order.
 * BuildImageMap turns that data into bitmaps keyed by character, and PopulateTabs builds one tab
 * of pictures per category. Tab 0, made in the constructor, holds search results, and the methods
 * that touch controls re-invoke themselves on the UI thread when a worker calls them.
 */
using static Ixledor.UiElements.EmojiControls.Emojis;
using LibThreading;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace Ixledor.UiElements.EmojiControls
{
    public partial class EmojiKeyboard : Form
    {
        /// <summary>
        /// Maps a category name to its emoji. InitializeData replaces it with a new dictionary and
        /// AddToCategory adds to it. PopulateTabs makes one tab per key, in the dictionary's
        /// enumeration order.
        /// </summary>
        internal static Dictionary<string, List<Emoji>> EmojisByCategory;
        /// <summary>
        /// Holds every category picture built by PopulateTabs. Search filters this list, not the
        /// emoji data, so a search run before the tabs are populated finds nothing.
        /// </summary>
        private List<PictureBox> emojiPictures = new List<PictureBox>();
        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        private System.Windows.Forms.TextBox searchBox;
        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl categoryTabs;
        private System.Windows.Forms.ImageList tabImages;
        /// <summary>
        /// The panel of tab 0, made in the constructor. FillTab puts search results here.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel defaultPanel;
        /// <summary>
        /// Called with the clicked emoji's Character. While it is null, clicks do nothing.
        /// </summary>
        public EmojiClickedHandler EmojiClicked;

        /// <summary>
        /// Read and set only under threadLock, so only the first keyboard built in the process
        /// starts the loading thread.
        /// </summary>
        internal static bool threadStarted = false;
        internal static object threadLock = new object();
        private static int emojiSize = 32;
        private static int columnCount = 17;
        private static int rowCount = 3;
        private static int emojiPadding = 0;
        private static int searchBoxHeight = 31;
        private static int tabHeight = 35;
        /// <summary>
        /// Diameter of the round tab icon. With iconInnerSize 27, the emoji sits (37 - 27) / 2 = 5
        /// pixels in from each side.
        /// </summary>
        private static int cellSize = 37;
        private static int iconInnerSize = 27;
        private static int borderWidth = 2;

        public EmojiKeyboard()
        {
            // Must run first, because every line below uses controls it creates.
            InitializeComponents();

            // Set before any image is added, replacing the 16 and 35 pixel sizes from
            // InitializeComponents.
            tabImages.ImageSize = new Size(iconInnerSize, iconInnerSize);
            categoryTabs.ItemSize = new Size(iconInnerSize, iconInnerSize);
            var categoryEm = new Emoji { FileName = "smilies-sunglasses" };
            searchButton.BackgroundImage = categoryEm.GetImage();
            // This icon takes image index 0 and no tab uses it. CreateCategoryTab reads the image
            // count next, so the smilies tab gets index 1.
            tabImages.Images.Add(CreateIconBitmap(categoryEm));
            defaultPanel = CreateCategoryTab("smilies", categoryEm);

            // Width example: 32 * 17 + 16 * 0 + (int)(32 * 0.25) = 544 + 0 + 8 = 552.
            int keySize = emojiSize * columnCount + (columnCount - 1) * emojiPadding + (int)(emojiSize*0.25);
            // Height example: 32 * 3 + 0 + scroll bar height + 37 + 35 + 2 * 2 = 172 plus the
            // scroll bar height. The search box's 31 pixels are added when ClientSize is set.
            int keyboardSize =emojiSize * rowCount + (rowCount - 1) * emojiPadding +
                SystemInformation.HorizontalScrollBarHeight + cellSize + tabHeight + 2*borderWidth;

            searchBox.Height = searchBoxHeight;
            ClientSize = new System.Drawing.Size(keySize, keyboardSize + searchBoxHeight);
            using (var windowIcon = new Emoji { FileName = "balloon" }.GetImage())
            {
                // White pixels become transparent before the bitmap is turned into an icon handle.
                windowIcon.MakeTransparent(Color.White);
                Icon = Icon.FromHandle(windowIcon.GetHicon());
            }

            // The flag is checked and set inside one lock, so two constructors on different
            // threads cannot both start the loader.
            lock (threadLock)
            {
                if (!threadStarted)
                {
                    threadStarted = true;
                    new TrackedThread(PopulateWhenReady){IsBackground = true, Name = "Load emoji"}.Start();
                }
            }
        }

        /// <summary>
        /// Creates a category's list the first time that category is seen, then appends. Any
        /// exception, such as a null Category or a dictionary not yet created, silently drops this
        /// emoji.
        /// </summary>
        private static void AddToCategory(Emoji emoji)
        {
            try
            {
                if (!EmojisByCategory.ContainsKey(emoji.Category)) { EmojisByCategory.Add(emoji.Category, new List<Emoji>()); }
                EmojisByCategory[emoji.Category].Add(emoji);
            } catch (Exception) { }
        }
        private Bitmap CreateIconBitmap(Emoji emoji)
        {
            // The bitmap is 39 x 39, one border width larger than the 37-pixel circle.
            // Premultiplied ARGB leaves every unpainted pixel transparent around the circle.
            var image = new Bitmap(cellSize + borderWidth, cellSize + borderWidth, PixelFormat.Format32bppPArgb);
            var g = Graphics.FromImage(image);

            var pen = new Pen(Color.LightGray, borderWidth);
            var brush = new SolidBrush(Color.White);

            var inner = new Rectangle((cellSize - iconInnerSize) / 2, (cellSize - iconInnerSize) / 2, iconInnerSize, iconInnerSize);
            var outer = new Rectangle(0, 0, cellSize, cellSize);
            // The ring is inset by the pen width, to 2,2 and 33 x 33, so the 2-pixel pen stays
            // inside the filled circle. It is drawn after the emoji, so it covers the emoji's
            // edge.
            var border = new Rectangle(borderWidth, borderWidth, cellSize - borderWidth * 2, cellSize - borderWidth * 2);
            g.FillEllipse(brush, outer);
            g.DrawImage(emoji.GetImage(), inner);
            g.DrawEllipse(pen, border);
            return image;

        }

        private string GetCharacterKey(Emoji emoji)
        {
            return emoji.Character;
        }

        /// <summary>
        /// Key is the emoji's Character. A repeated character throws on Add and is skipped, so the
        /// first one in category order keeps the key. An emoji whose GetImage throws is also left
        /// out, and PopulateTabs later fails to find it.
        /// </summary>
        private Dictionary<string, Bitmap> BuildImageMap()
        {
            var emojis = new Dictionary<string, Bitmap>();
            foreach (var key in EmojisByCategory.Keys)
            {
                foreach (var emoji in EmojisByCategory[key])
                {
                    try
                    {
                        Bitmap img = emoji.GetImage();
                        emojis.Add(GetCharacterKey(emoji), img);
                    } catch (Exception) { }
                }
            }
            return emojis;
        }

        private void PopulateTabs(Dictionary<string, Bitmap> emojis)
        {
            // Invoke blocks the calling worker until the UI thread has run the whole method.
            if (this.InvokeRequired)
            {
                this.Invoke(new InvokeCallback(() => PopulateTabs(emojis)));
            }
            else
            {
                // Replaced rather than appended, so calling this again does not double the search
                // pool.
                emojiPictures = new List<PictureBox>();
                foreach (string category in EmojisByCategory.Keys.ToList())
                {
                    var l = EmojisByCategory[category];
                    // The category's first emoji, after sorting, gives the tab its icon. An empty
                    // list would throw here, outside the try.
                    var tabPage = CreateCategoryTab(category, l[0]);

                    var current = new List<PictureBox>();
                    foreach (var emoji in l)
                    {
                        try
                        {
                            // A character missing from the map throws KeyNotFoundException, which
                            // is caught and printed. That emoji then has no picture in its tab or
                            // in search.
                            var control = CreateEmojiPicture(emoji, emojis[GetCharacterKey(emoji)]);

                            emojiPictures.Add(control);
                            current.Add(control);
                        } catch (Exception ex)
                        {
                            Console.Write(ex.ToString());
                        }
                    }

                    // FillTab selects tab 0 after each category. The assignment after the loop
                    // then leaves tab 1, the first category tab, selected.
                    FillTab(tabPage, current);
                }

                categoryTabs.SelectedIndex = 1;
            }
        }

        private PictureBox CreateEmojiPicture(Emoji emoji, Image image)
        {
            var control = new PictureBox();
            control.Width = emojiSize;
            control.Height = emojiSize;
            // With zero padding, the image fills the 32 x 32 box, and Zoom keeps its aspect ratio.
            control.Padding = new Padding(emojiPadding);
            control.SizeMode = PictureBoxSizeMode.Zoom;
            // The click handler and the search read the Emoji back from Tag.
            control.Tag = emoji;
            control.Click += OnEmojiPictureClick;
            control.Image = image;
            toolTip.SetToolTip(control, emoji.Name);
            return control;
        }

        private FlowLayoutPanel CreateCategoryTab(string name, Emoji cat)
        {
            System.Windows.Forms.TabPage c = new System.Windows.Forms.TabPage();

            // Tabs are appended, so the constructor's smilies tab is 0 and categories follow in
            // call order.
            categoryTabs.Controls.Add(c);

            c.Location = new System.Drawing.Point(8, 8);
            c.Name = name;
            c.Padding = new System.Windows.Forms.Padding(3);
            c.Size = new System.Drawing.Size(396, 128);
            c.TabIndex = 0;
            c.UseVisualStyleBackColor = true;

            // The count before the Add below is the index the new icon will get.
            c.ImageIndex = tabImages.Images.Count;
            c.ToolTipText = name;

            tabImages.Images.Add(CreateIconBitmap(cat));

            System.Windows.Forms.FlowLayoutPanel g = new System.Windows.Forms.FlowLayoutPanel();

            c.Controls.Add(g);

            g.AutoScroll = true;
            g.HorizontalScroll.Visible = true;
            g.AutoSize = true;
            g.Dock = System.Windows.Forms.DockStyle.Fill;
            g.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            g.Location = new System.Drawing.Point(3, 3);
            g.Name = "fp";
            g.Size = new System.Drawing.Size(390, 122);
            g.TabIndex = 0;

            return g;
        }

        /// <summary>
        /// A null list means leave search: the panel is emptied and tab 1 is selected. Any non-null
        /// list, even an empty one, fills the panel and selects tab 0.
        /// </summary>
        private void FillTab(FlowLayoutPanel panel, List<PictureBox> controls)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new InvokeCallback(() => FillTab(panel, controls)));
            }
            else
            {
                SuspendLayout();
                // Removes the previous results. Search results are separate PictureBoxes, so the
                // category tabs keep their own.
                panel.Controls.Clear();
                if (controls != null)
                {
                    panel.Controls.AddRange(controls.ToArray());
                    categoryTabs.SelectedIndex = 0;
                }
                else
                {
                    categoryTabs.SelectedIndex = 1;
                }
                ResumeLayout(false);
            }
        }

        private void OnEmojiPictureClick(object sender, EventArgs e)
        {
            // The safe casts mean a sender that is not a PictureBox, or a Tag that is not an
            // Emoji, is ignored.
            PictureBox pb = sender as PictureBox;
            if (pb != null)
            {
                Emoji emoji = pb.Tag as Emoji;
                if (emoji != null)
                {
                    if (EmojiClicked != null) { EmojiClicked(emoji.Character); }
                }
            }
        }

        /// <summary>
        /// Must finish before BuildImageMap or PopulateTabs reads the dictionary. A second call
        /// discards everything loaded before.
        /// </summary>
        private static void InitializeData()
        {
            EmojisByCategory = new Dictionary<string, List<Emoji>>();
            LoadEmojis();
            SortCategories();
        }

        private static void SortCategories()
        {
            foreach (string category in EmojisByCategory.Keys)
            {
                // Sorts ascending by Order: 3 comes before 7 because 3 - 7 is negative. List.Sort
                // is not stable, so emoji with equal Order may come out in any order.
                EmojisByCategory[category].Sort((a, b) => a.Order - b.Order);
            }
        }

        private void InitializeComponents()
        {
            this.components = new System.ComponentModel.Container();
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.searchBox = new System.Windows.Forms.TextBox();
            this.searchButton = new System.Windows.Forms.Button();
            this.categoryTabs = new System.Windows.Forms.TabControl();
            this.tabImages = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.layoutPanel.SuspendLayout();
            this.categoryTabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 2;
            // Column 0 takes all the width the button column does not need, so the search box
            // stretches. Row 0 sizes to the search box and row 1 gives the rest to the tabs.
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutPanel.Controls.Add(this.searchBox, 0, 0);
            this.layoutPanel.Controls.Add(this.searchButton, 1, 0);
            this.layoutPanel.Controls.Add(this.categoryTabs, 0, 1);
            this.layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutPanel.Location = new System.Drawing.Point(0, 0);
            this.layoutPanel.Name = "ct";
            this.layoutPanel.RowCount = 2;
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutPanel.Size = new System.Drawing.Size(418, 218);
            this.layoutPanel.TabIndex = 1;
            // 
            // searchBox
            // 
            this.searchBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.searchBox.Location = new System.Drawing.Point(3, 3);
            this.searchBox.Name = "cu";
            this.searchBox.Size = new System.Drawing.Size(381, 31);
            this.searchBox.TabIndex = 2;
            // 
            // searchButton
            // 
            this.searchButton.AutoSize = true;
            this.searchButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.searchButton.Location = new System.Drawing.Point(390, 3);
            this.searchButton.Name = "cv";
            this.searchButton.Size = new System.Drawing.Size(25, 23);
            this.searchButton.TabIndex = 3;
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new System.EventHandler(this.OnSearchButtonClick);
            // 
            // categoryTabs
            // 
            this.categoryTabs.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            // The tabs span both columns, under the search box and its button.
            this.layoutPanel.SetColumnSpan(this.categoryTabs, 2);
            this.categoryTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoryTabs.ImageList = this.tabImages;
            this.categoryTabs.ItemSize = new System.Drawing.Size(35, 35);
            this.categoryTabs.Location = new System.Drawing.Point(3, 40);
            this.categoryTabs.Name = "cy";
            this.categoryTabs.SelectedIndex = 0;
            this.categoryTabs.Size = new System.Drawing.Size(412, 175);
            this.categoryTabs.TabIndex = 1;
            this.categoryTabs.ShowToolTips = true;
            // 
            // tabImages
            // 
            this.tabImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.tabImages.ImageSize = new System.Drawing.Size(16, 16);
            this.tabImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // EmojiKeyboard
            // 
            this.AcceptButton = this.searchButton;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(418, 218);
            this.Controls.Add(this.layoutPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmojiKeyboard";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Emoji Keyboard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.categoryTabs.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled and the form hidden, so its tabs survive for
            // the next Show. Closes for other reasons, such as application exit, go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void OnSearchButtonClick(object sender, EventArgs e)
        {
            // Returns at once, while the search runs on a worker thread.
            RunSearchAsync(searchBox.Text);
        }

        private void RunSearchAsync(string text)
        {
            var thread = new TrackedThread(() =>
                        {
                            // An empty search shows the categories again. Any other fills the
                            // first tab with new pictures of the loaded emoji that match it (a
                            // control has one parent, so the category tabs keep theirs), made on
                            // the UI thread.
                            List<PictureBox> found = null;
                            if (!string.IsNullOrEmpty(text))
                            {
                                // Invoke blocks the worker until the query has run, so found is
                                // set before FillTab reads it. Matching is decided by the Emoji's
                                // matchesSearch, and each new picture reuses the original's Image
                                // object.
                                this.Invoke(new InvokeCallback(() => found = emojiPictures
                                    .Where(picture => ((Emoji)picture.Tag).matchesSearch(text))
                                    .Select(picture => CreateEmojiPicture((Emoji)picture.Tag, picture.Image)).ToList()));
                            }
                            // FillTab marshals itself back onto the UI thread.
                            FillTab(defaultPanel, found);
                        });
            // A background thread does not keep the process alive if the application exits
            // mid-search.
            thread.IsBackground = true;
            thread.Name = "Start search";
            thread.Start();
        }
    }
}
