/// <summary>
/// Calls the subclass's CreateCache on the first GetCache and returns that instance afterwards; a
/// null result is created again on the next call.
/// </summary>
internal abstract class CachedFactory
{
    private SecurityDescriptor cache = null;

    protected CachedFactory()
    {
    }

    protected abstract SecurityDescriptor CreateCache();

    public SecurityDescriptor GetCache()
    {
        if (this.cache == null)
        {
            this.cache = this.CreateCache();
        }
        return this.cache;
    }
}
