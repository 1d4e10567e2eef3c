using System.IO;
using System.Text;
using System.Windows.Forms;

// A TextWriter into a RichTextBox (InstallerForm points Console at it). Text written on another
// thread is appended on the box's own thread, through Invoke.
internal sealed class RichTextBoxWriter : TextWriter
{
    private readonly RichTextBox box;

    public RichTextBoxWriter(RichTextBox box)
    {
        this.box = box;
    }

    public override Encoding Encoding
    {
        get
        {
            return Encoding.Unicode;
        }
    }

    public override void Write(char value)
    {
        Write(new[] {value}, 0, 1);
    }

    public override void Write(char[] buffer, int index, int count)
    {
        string text = new string(buffer, index, count);
        if (box.InvokeRequired) {
            box.Invoke(new MethodInvoker(() => box.AppendText(text)));
        } else {
            box.AppendText(text);
        }
    }
}
