/*
 * Base for keys that pair an uppercased name, checked against five accepted values, with a
 * Validator. The Validator is either looked up from a ProductId through ProductRegistry or passed
 * in directly. Equality and hashing combine the validator with the inherited IsEqualTo check and
 * the base hash.
 */
using System;
using System.Globalization;

internal abstract class ProviderKey : BoolKey
{
    private readonly string algorithmName;
    private readonly Validator validator;
    private readonly ProductId productId;

    protected ProviderKey(string name, bool enabled, ProductId productId) : base(enabled)
    {
        if (name == null)
        {
            throw new ArgumentNullException(StringTable.Get(2140621703));
        }
        if (productId == null)
        {
            throw new ArgumentNullException(StringTable.Get(2140621704));
        }
        // The name is checked before the validator lookup, so a bad name throws even when the
        // product id is also unknown.
        algorithmName = NormalizeName(name);
        validator = ResolveValidator(productId);
        this.productId = productId;
    }

    /// <summary>
    /// This overload takes the validator directly and leaves productId null.
    /// </summary>
    protected ProviderKey(string name, bool enabled, Validator validator) : base(enabled)
    {
        if (name == null)
        {
            throw new ArgumentNullException(StringTable.Get(2140621757));
        }
        if (validator == null)
        {
            throw new ArgumentNullException(StringTable.Get(2140621734));
        }
        algorithmName = NormalizeName(name);
        this.validator = validator;
    }

    public Validator GetIdentity()
    {
        return validator;
    }

    protected bool IsSameIdentity(ProviderKey other)
    {
        return validator.Equals(other.validator) && IsEqualTo(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }
        ProviderKey other = obj as ProviderKey;
        if (other == null)
        {
            return false;
        }
        return IsSameIdentity(other);
    }

    public override int GetHashCode()
    {
        return validator.GetHashCode() ^ base.GetHashCode();
    }

    private static Validator ResolveValidator(ProductId productId)
    {
        if (productId == null)
        {
            throw new ArgumentNullException(StringTable.Get(2140621739));
        }
        Validator result = ProductRegistry.GetValidator(productId);
        // A product with no registered validator is rejected here, so every key holds a non-null
        // validator for Equals and GetHashCode.
        if (result == null)
        {
            throw new ArgumentException(StringTable.Get(2140621404), StringTable.Get(2140621328));
        }
        return result;
    }

    private string NormalizeName(string name)
    {
        // Invariant culture keeps uppercasing identical on every machine. Under Turkish rules, for
        // example, 'i' would become a dotted capital 'İ' and fail the comparison below.
        string upper = name.ToUpper(CultureInfo.InvariantCulture);
        if (upper != StringTable.Get(2140620939)
            && upper != StringTable.Get(2140621663)
            && upper != StringTable.Get(2140621635)
            && upper != StringTable.Get(2140621682)
            && upper != StringTable.Get(2140621671))
        {
            // The message carries the caller's original spelling, not the uppercased form.
            throw new ArgumentException(StringTable.Get(2140621675) + name, StringTable.Get(2140621317));
        }
        return upper;
    }
}
