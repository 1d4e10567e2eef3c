internal interface IRefreshable
{
    void Refresh();
}

internal interface ITermTransformer
{
    BoundKey Apply(BoundKey key, SymbolKind kind, EvaluationContext context);
}

internal interface IConfigSource
{
    ConfigNode GetConfig();
}

internal delegate void ChangeHandler(object sender, ItemChangedArgs e);
