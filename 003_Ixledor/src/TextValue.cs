/// <summary>
/// Holds a text string as an EntryKind whose GetKind reports NodeKind.Pdu.
/// </summary>
internal sealed class TextValue : EntryKind {
    private string text;

    public TextValue() { }

    public string Text() {
        return text;
    }

    public void Text(string value) {
        text = value;
    }

    public override NodeKind GetKind() {
        return NodeKind.Pdu;
    }
}
