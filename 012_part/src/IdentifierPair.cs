/// <summary>
/// Holds a changeable value and a fixed value; equality uses the changeable value only.
/// </summary>
internal sealed class IdentifierPair
{
    /// <summary>
    /// Only currentValue takes part in equality and hashing; fixedValue is ignored.
    /// </summary>
    private int currentValue;
    private readonly int fixedValue;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="token">The changeable value.</param>
    /// <param name="initialPoint">The fixed value.</param>
    public IdentifierPair(int token, int initialPoint)
    {
        Value(token);
        fixedValue = initialPoint;
    }

    /// <summary> Getter for the value. </summary>
    public int Value() { return currentValue; }
    /// <summary> Setter for the value. </summary>
    public void Value(int val) { this.currentValue = val; }

    /// <summary> Getter for the fixed value. </summary>
    public int FixedValue() { return fixedValue; }

    /// <summary>
    /// Compares the values.
    /// </summary>
    /// <param name="other">The other.</param>
    public override bool Equals(object other)
    {
        IdentifierPair bookmark = other as IdentifierPair;
        // The cast to the type makes this comparison use the overloaded operator, whose null
        // checks end before ValueEquals is called.
        if (bookmark == (IdentifierPair)null) return false;

        return this.ValueEquals(bookmark);
    }

  /// <summary> Returns true if the given pair has the same value as this one. </summary>
  /// <param name="other">The other.</param>
  public bool ValueEquals(IdentifierPair other)
    {
        // A null argument throws here; Equals and == reject null before calling this.
        return other.Value() == this.Value();
    }

    public static bool operator ==(IdentifierPair left, IdentifierPair right)
    {
        if (ReferenceEquals(left, right)) return true;
        if ((object)left == null || (object)right == null) return false;
        return left.ValueEquals(right);
    }

    public static bool operator !=(IdentifierPair left, IdentifierPair right)
    {
        return !(left == right);
    }

    /// <summary> Does GetHashCode on the value. </summary>
    public override int GetHashCode()
    {
        return this.Value().GetHashCode();
    }

    /// <summary> Converts the value to string. </summary>
    public override string ToString()
    {
        return this.Value().ToString();
    }
}
