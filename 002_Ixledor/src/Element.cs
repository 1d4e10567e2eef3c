using System;

/// <summary>
/// Base for values wrapping a BigNumber. Equality and hashing go through Underlying().
/// </summary>
abstract class Element {
	public abstract int Order();

	public abstract Element Pow(Element other);

	public abstract Element Divide(Element other);

	public abstract Element Negate();

	public abstract Element Multiply(Element other);

	public abstract Element Double();

	public abstract Element Root();

	public abstract Element Square();

	public abstract Element Add(Element other);

	public abstract BigNumber Underlying();

	protected Element() {
	}

	protected bool IsSameAs(Element other) {
		return Underlying().Equals(other.Underlying());
	}

	/// <summary>
	/// Determines whether the specified <paramref name="Object" /> is equal to the current <paramref name="Object" />.
	/// </summary>
	/// <param name="obj">The <paramref name="Object" /> to compare with the current <paramref name="Object" />.</param>
	/// <returns>
	/// true if the specified <paramref name="Object" /> is equal to the current <paramref name="Object" />; otherwise, false.
	/// </returns>
	public override bool Equals(object obj) {
		if ((object) this == obj) {
			return true;
		}

		var other = obj as Element;
		if (other == null) {
			return false;
		}

		// Compares only the Underlying values, so elements of different subclasses with equal
		// values are equal. CurvePoint narrows this to the same modulus.
		return IsSameAs(other);
	}

	/// <summary>
	/// Serves as a hash function for a particular type.
	/// </summary>
	/// <returns>
	/// A hash code for the current <paramref name="Object" />.
	/// </returns>
	public override int GetHashCode() {
		// Hashes only Underlying(), to stay consistent with Equals.
		return Underlying().GetHashCode();
	}

	/// <summary>
	/// Returns a <paramref name="string" /> that represents the current <paramref name="Object" />.
	/// </summary>
	/// <returns>
	/// A <paramref name="string" /> that represents the current <paramref name="Object" />.
	/// </returns>
	public override string ToString() {
		return Underlying().ToString(2);
	}
}
