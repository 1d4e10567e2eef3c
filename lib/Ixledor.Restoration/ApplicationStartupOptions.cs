using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.Restoration
{
    /// <summary>
    /// The window where a person chooses what of a program starts with the computer: its interface
    /// (a box to tick) and its functionality (a FunctionalityMode). A program's page sets the icon,
    /// name and texts in its constructor and reads and writes the two states; the window shows them
    /// when it opens and writes each change at once. A state that can't be read or written shows
    /// the error's message below, and a functionality that can't be read can't be changed.
    /// </summary>
    public abstract class ApplicationStartupOptions : Form
    {
        protected Image applicationIcon;
        protected string applicationName;
        protected string functionalityStartupText;
        protected string interfaceStartupText;

        private readonly PictureBox icon = new PictureBox();
        private readonly Label nameLabel = new Label();
        private readonly CheckBox interfaceStartup = new CheckBox();
        private readonly Label functionalityLabel = new Label();
        private readonly ComboBox functionalityStartup = new ComboBox();
        private readonly Label errorLabel = new Label();

        protected ApplicationStartupOptions()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.AutoSize = true;
            layout.ColumnCount = 2;
            layout.Padding = new Padding(12);
            icon.Size = new Size(128, 128);
            icon.SizeMode = PictureBoxSizeMode.Zoom;
            layout.Controls.Add(icon, 0, 0);
            layout.SetRowSpan(icon, 5);
            nameLabel.AutoSize = true;
            nameLabel.Font = new Font(nameLabel.Font.FontFamily, 14f, FontStyle.Bold);
            interfaceStartup.Name = "interfaceStartup";
            interfaceStartup.AutoSize = true;
            functionalityLabel.AutoSize = true;
            functionalityStartup.Name = "functionalityStartup";
            functionalityStartup.DropDownStyle = ComboBoxStyle.DropDownList;
            functionalityStartup.Items.AddRange(new object[] { FunctionalityMode.Never, FunctionalityMode.Resume, FunctionalityMode.Always });
            errorLabel.Name = "error";
            errorLabel.AutoSize = true;
            errorLabel.MaximumSize = new Size(300, 0);
            errorLabel.ForeColor = Color.DarkRed;
            layout.Controls.Add(nameLabel, 1, 0);
            layout.Controls.Add(interfaceStartup, 1, 1);
            layout.Controls.Add(functionalityLabel, 1, 2);
            layout.Controls.Add(functionalityStartup, 1, 3);
            layout.Controls.Add(errorLabel, 1, 4);
            this.Controls.Add(layout);
        }

        /// <summary>Whether the program's interface starts when the person logs in.</summary>
        public abstract bool StateInterface { get; set; }

        public abstract FunctionalityMode StateFunctionality { get; set; }

        public abstract void Shutdown();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.Text = applicationName;
            icon.Image = applicationIcon;
            nameLabel.Text = applicationName;
            interfaceStartup.Text = interfaceStartupText;
            functionalityLabel.Text = functionalityStartupText;
            Apply(() => interfaceStartup.Checked = StateInterface);
            functionalityStartup.Enabled = Apply(() => functionalityStartup.SelectedItem = StateFunctionality);
            interfaceStartup.CheckedChanged += (sender, args) => Apply(() => StateInterface = interfaceStartup.Checked);
            functionalityStartup.SelectedIndexChanged += (sender, args) => Apply(() => StateFunctionality = (FunctionalityMode)functionalityStartup.SelectedItem);
        }

        private bool Apply(Action change)
        {
            try
            {
                change();
                errorLabel.Text = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                errorLabel.Text = ex.Message;
                return false;
            }
        }
    }
}
