using System.Text;
using System.Windows.Forms;

internal sealed partial class SettingsPanel : UserControl {
    /// <summary>
    /// Adds text at the current position
    /// </summary>
    void InsertAtCaret(string str) {
        // Kept before Text is reassigned, because replacing Text moves the caret and the old
        // position is needed afterwards.
        var selectionStart = ProtectedTextBox.SelectionStart;
        if (selectionStart > -1) {
            ProtectedTextBox.Text = ProtectedTextBox.Text.Insert(ProtectedTextBox.SelectionStart, str);
            ProtectedTextBox.SelectionStart = selectionStart + str.Length;
        } else  // insert at end
            ProtectedTextBox.Text += str;
    }

    internal void ProtectContent() => ProtectedTextBox.Protect();

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
        // Managed components are released only on an explicit dispose, not from the finalizer.
        if (disposing && (Components != null))
            Components.Dispose();
        // Runs on both paths so the base control releases its own resources.
        base.Dispose(disposing);
    }
}
