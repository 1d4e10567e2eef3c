using System;

/// <summary>
/// Binary-field element of the given degree, reduced by a trinomial (k2 and k3 both zero) or a
/// pentanomial, with bits stored in 32-bit words.
/// </summary>
internal sealed class BitVectorDomain : NumericValue
{
	private readonly int k1;

	private readonly int k2;

	private readonly int k3;

	private readonly int degree;

	private readonly int representation;

	private readonly int wordCount;

	private readonly WordArray bits;

	public BitVectorDomain(int degree, int k1, int k2, int k3, BigNumber value)
	{
		// Words needed to hold degree bits, e.g. degree 163 gives (163 + 31) >> 5 = 6.
		wordCount = degree + 31 >> 5;
		bits = new WordArray(value, wordCount);
		// Representation 2 uses only k1; representation 3 requires 0 < k2 < k3.
		if (k2 == 0 && k3 == 0)
		{
			representation = 2;
		}
		else
		{
			if (k2 >= k3)
			{
				throw new ArgumentException(ResourceStrings.GetString(-903199357));
			}
			if (k2 <= 0)
			{
				throw new ArgumentException(ResourceStrings.GetString(-903199326));
			}
			representation = 3;
		}
		// Negative values are rejected, but only after the word array is built.
		if (value.SignValue() < 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-903199677));
		}
		this.degree = degree;
		this.k1 = k1;
		this.k2 = k2;
		this.k3 = k3;
	}

	/// <summary>
	/// Takes the word array as given, without copying or validation, so callers must pass an array
	/// nobody else changes.
	/// </summary>
	private BitVectorDomain(int degree, int k1, int k2, int k3, WordArray bits)
	{
		wordCount = degree + 31 >> 5;
		this.bits = bits;
		this.degree = degree;
		this.k1 = k1;
		this.k2 = k2;
		this.k3 = k3;
		if (k2 == 0 && k3 == 0)
		{
			representation = 2;
		}
		else
		{
			representation = 3;
		}
	}

	public override int GetFieldSize()
	{
		return degree;
	}

	public override NumericValue Add(NumericValue other)
	{
		// Working on a clone leaves this instance unchanged.
		WordArray sum = (WordArray)bits.Clone();
		BitVectorDomain domain = (BitVectorDomain)other;
		sum.AddShiftedByWords(domain.bits, 0);
		return new BitVectorDomain(degree, k1, k2, k3, sum);
	}

	/// <summary>
	/// Throws unless both are of this type with the same degree, k-terms and representation.
	/// </summary>
	public static void CheckCompatible(NumericValue first, NumericValue second)
	{
		if (!(first is BitVectorDomain) || !(second is BitVectorDomain))
		{
			throw new ArgumentException(ResourceStrings.GetString(-903199646));
		}
		BitVectorDomain left = (BitVectorDomain)first;
		BitVectorDomain right = (BitVectorDomain)second;
		if (left.degree != right.degree || left.k1 != right.k1 || left.k2 != right.k2 || left.k3 != right.k3)
		{
			throw new ArgumentException(ResourceStrings.GetString(-903199709));
		}
		if (left.representation != right.representation)
		{
			throw new ArgumentException(ResourceStrings.GetString(-903199513));
		}
	}

	public override NumericValue Subtract(NumericValue other)
	{
		NumericValue inverse = other.Negate();
		return Multiply(inverse);
	}

	protected bool SameSpecAs(BitVectorDomain other)
	{
		return degree == other.degree && k1 == other.k1 && k2 == other.k2 && k3 == other.k3 && representation == other.representation && SameValue(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		BitVectorDomain other = obj as BitVectorDomain;
		if (other == null)
		{
			return false;
		}
		return SameSpecAs(other);
	}

	public override int GetHashCode()
	{
		return degree.GetHashCode() ^ k1.GetHashCode() ^ k2.GetHashCode() ^ k3.GetHashCode() ^ representation.GetHashCode() ^ base.GetHashCode();
	}

	public override NumericValue Negate()
	{
		// Extended Euclid over GF(2)[x]: the top bit of remainder is cancelled by XORing a shifted
		// copy of modulus, and the same step is mirrored on the factor pair.
		WordArray remainder = (WordArray)bits.Clone();
		// Modulus starts as the full reduction polynomial: bits degree, k1 and 0, plus k2 and k3
		// for a pentanomial.
		WordArray modulus = new WordArray(wordCount);
		modulus.SetBit(degree);
		modulus.SetBit(0);
		modulus.SetBit(k1);
		if (representation == 3)
		{
			modulus.SetBit(k2);
			modulus.SetBit(k3);
		}
		WordArray firstFactor = new WordArray(wordCount);
		firstFactor.SetBit(0);
		WordArray secondFactor = new WordArray(wordCount);
		while (remainder.GetUsedLength() > 0)
		{
			int shift = remainder.GetBitLength() - modulus.GetBitLength();
			// Swapping keeps remainder as the polynomial with the higher degree, so shift is never
			// negative below.
			if (shift < 0)
			{
				WordArray swappedRemainder = remainder;
				remainder = modulus;
				modulus = swappedRemainder;
				WordArray swappedFactor = firstFactor;
				firstFactor = secondFactor;
				secondFactor = swappedFactor;
				shift = -shift;
			}
			// Splits the shift into whole words and leftover bits, e.g. shift 37 gives wordShift 1
			// and bitShift 5.
			int wordShift = shift >> 5;
			int bitShift = shift & 31;
			WordArray shiftedModulus = modulus.ShiftLeft(bitShift);
			remainder.AddShiftedByWords(shiftedModulus, wordShift);
			WordArray shiftedFactor = secondFactor.ShiftLeft(bitShift);
			firstFactor.AddShiftedByWords(shiftedFactor, wordShift);
		}
		// When remainder reaches zero, secondFactor holds the result.
		return new BitVectorDomain(degree, k1, k2, k3, secondFactor);
	}

	public override NumericValue Multiply(NumericValue other)
	{
		BitVectorDomain domain = (BitVectorDomain)other;
		WordArray product = bits.MultiplyBy(domain.bits, degree);
		// Zero k2 and k3 are passed for trinomials as well.
		product.Reduce(degree, new int[] { k1, k2, k3 });
		return new BitVectorDomain(degree, k1, k2, k3, product);
	}

	public override NumericValue Invert()
	{
		return this;
	}

	public override NumericValue Square()
	{
		throw new ArithmeticException(ResourceStrings.GetString(-903199575));
	}

	public override NumericValue Clone()
	{
		WordArray squared = bits.SquareBits(degree);
		squared.Reduce(degree, new int[] { k1, k2, k3 });
		return new BitVectorDomain(degree, k1, k2, k3, squared);
	}

	public override NumericValue Assign(NumericValue other)
	{
		return Add(other);
	}

	public override BigNumber GetValueKey()
	{
		return bits.ToBigNumber();
	}
}
