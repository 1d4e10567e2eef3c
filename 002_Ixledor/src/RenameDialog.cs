/*
 * Small dialog of fixed size that shows the current name in a text box. OK copies the text to
 * NewName and closes; Cancel closes and leaves NewName untouched. The window icon is taken from
 * the theme when the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixledor.UiElements;

internal sealed class RenameDialog : IxledorForm
{
    private IContainer components;
    private TextBox textName;
    private Button buttonCancel;
    private Button buttonOk;

    /// <summary>
    /// Stays empty when the dialog is cancelled, because only the OK handler assigns it.
    /// </summary>
    public string NewName = string.Empty;

    public RenameDialog(string currentName)
    {
        InitializeComponent();
        textName.Text = currentName;
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void buttonOk_Click(object sender, EventArgs e)
    {
        NewName = textName.Text;
        Close();
    }

    private void RenameDialog_Load(object sender, EventArgs e)
    {
        Icon = ThemeProvider.GetTheme().AppIcon;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.textName = new TextBox();
        this.buttonCancel = new Button();
        this.buttonOk = new Button();
        this.SuspendLayout();
        //
        // textName
        //
        this.textName.Location = new Point(9, 13);
        this.textName.Name = StringLookup.Get(1249670859);
        this.textName.Size = new Size(277, 20);
        this.textName.TabIndex = 0;
        //
        // buttonCancel
        //
        this.buttonCancel.DialogResult = DialogResult.Cancel;
        this.buttonCancel.Location = new Point(211, 39);
        this.buttonCancel.Name = StringLookup.Get(1249670874);
        this.buttonCancel.Size = new Size(75, 23);
        this.buttonCancel.TabIndex = 1;
        this.buttonCancel.Text = Ixledor.LibTongue.Properties.Resources.Cancel;
        this.buttonCancel.UseVisualStyleBackColor = true;
        this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
        //
        // buttonOk
        //
        this.buttonOk.Location = new Point(130, 39);
        this.buttonOk.Name = StringLookup.Get(1249670825);
        this.buttonOk.Size = new Size(75, 23);
        this.buttonOk.TabIndex = 2;
        this.buttonOk.Text = Ixledor.LibTongue.Properties.Resources.OK;
        this.buttonOk.UseVisualStyleBackColor = true;
        this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
        //
        // RenameDialog
        //
        this.AcceptButton = this.buttonOk;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.buttonCancel;
        this.ClientSize = new Size(296, 70);
        this.Controls.Add(this.buttonOk);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.textName);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.Name = StringLookup.Get(1249670840);
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = Ixledor.LibTongue.Properties.Resources.RenameDialog_Title;
        this.Load += new EventHandler(this.RenameDialog_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
