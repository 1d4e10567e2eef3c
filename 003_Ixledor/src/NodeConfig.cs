/// <summary>
/// Plain holder for node and link arrays, an enabled flag, a label, a width and a height, exposed
/// as getter/setter method pairs with no validation. Arrays are stored by reference, so later
/// changes to a passed array show through.
/// </summary>
internal sealed class NodeConfig {
    private Counter[] nodes;

    private Link[] links;

    private bool enabled;

    private string label;

    private int width;

    private int height;

    public NodeConfig() { }

    public Counter[] Nodes() {
        return nodes;
    }

    public void Nodes(Counter[] value) {
        nodes = value;
    }

    public Link[] Links() {
        return links;
    }

    public void Links(Link[] value) {
        links = value;
    }

    public bool Enabled() {
        return enabled;
    }

    public void Enabled(bool value) {
        enabled = value;
    }

    public string Label() {
        return label;
    }

    public void Label(string value) {
        label = value;
    }

    public int Width() {
        return width;
    }

    public void Width(int value) {
        width = value;
    }

    public int Height() {
        return height;
    }

    public void Height(int value) {
        height = value;
    }
}
