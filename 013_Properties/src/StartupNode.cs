/// <summary>
/// A NamedNode that adds no members and only passes its name to the base constructor.
/// </summary>
internal sealed class StartupNode : NamedNode
{
    public StartupNode(string name)
        : base(name)
    {
    }
}
