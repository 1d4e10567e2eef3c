abstract internal class CommandBase : Block
{
    /// <summary>Subclass must implement, should return true when <paramref name="other"/> matches this command.</summary>
    protected abstract bool MatchesOther(CommandBase other);

    /// <summary>Subclass must implement, should return the code of this command.</summary>
    protected abstract int Code();

    /// <summary>Subclass must implement, should write the command to the given writer.</summary>
    internal abstract void Write(BlockWriter writer);

    /// <summary>Constructor.</summary>
    protected CommandBase() { }

    /// <summary>Returns whether <paramref name="other"/> matches this command.</summary>
    internal bool MatchesOther2(CommandBase other)
    {
        return MatchesOther(other);
    }

    /// <summary>Returns the code of this command.</summary>
    internal int GetCode()
    {
        return Code();
    }

    /// <summary>
    /// A command is already a block's product, so Create returns the command itself and not a copy.
    /// </summary>
    public sealed override CommandBase Create()
    {
        return this;
    }
}
