using System;

/// <summary>
/// An entry bound to a number.
/// </summary>
internal sealed class ServiceBinding : BindingBase
{
    private readonly BigNumber binding;

    /// <summary> Constructor. </summary>
    public ServiceBinding(BigNumber binding, ProductId product) : base(StringTable.Get(2140621635), true, product)
    {
      // The number is required; null is rejected after the base constructor has already run.
      if (binding == null)
          throw new ArgumentNullException(StringTable.Get(2140621326));

      this.binding = binding;
    }

    /// <summary> Constructor. </summary>
    public ServiceBinding(BigNumber binding, Validator validator) : this(StringTable.Get(2140620939), binding, validator)
    {
    }

    /// <summary> Constructor. </summary>
    public ServiceBinding(string name, BigNumber binding, Validator validator) : base(name, true, validator)
    {
      if (binding == null)
          throw new ArgumentNullException(StringTable.Get(2140621363));

      this.binding = binding;
    }

    /// <summary> Getter for the bound number. </summary>
    public BigNumber Binding() { return binding; }

    /// <summary> Returns true if <paramref name="other"/> has the same number and no other base-class differences exist. </summary>
    protected bool IsSameBinding(ServiceBinding other)
    {
        // Both the bound number and the base-class state must match.
        return binding.Equals((object)other.binding) && this.BaseEquals(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
            return true;

        ServiceBinding other = obj as ServiceBinding;
        if (other == null) return false;

        return this.IsSameBinding(other);
    }

    public override int GetHashCode()
    {
        // Equal objects have equal numbers and equal base state, so XOR of the two hashes agrees
        // with Equals.
        return binding.GetHashCode() ^ base.GetHashCode();
    }
}
