/*
 * Represents an element of the binary field GF(2^m), held as a BitPolynomial of 32-bit words and
 * reduced by a trinomial x^m + x^k1 + 1 or a pentanomial x^m + x^k3 + x^k2 + x^k1 + 1. Addition
 * and subtraction XOR the words, and negation returns the element itself. Multiplication and
 * squaring build a wide product and then call Reduce with k1, k2 and k3. Division multiplies by
 * Inverse, which runs an extended Euclid loop over polynomials. The arithmetic methods build their
 * results through the private constructor, which skips the argument checks.
 */
using System;

internal sealed class BinaryFieldElement : FieldElement
{
    /// <summary>
    /// Representation tags. The pentanomial form is chosen whenever k2 or k3 is nonzero.
    /// </summary>
    private const int Trinomial = 2;
    private const int Pentanomial = 3;

    private readonly int k1;
    private readonly int k2;
    private readonly int k3;
    private readonly int m;
    private readonly int representation;
    private readonly int wordCount;
    private readonly BitPolynomial bits;

    public BinaryFieldElement(int m, int k1, int k2, int k3, BigNumber x)
    {
        // Number of 32-bit words needed for m bits, rounded up. For example, m = 163 gives (163 +
        // 31) >> 5 = 6.
        wordCount = (m + 31) >> 5;
        bits = new BitPolynomial(x, wordCount);
        // k2 and k3 both zero means a trinomial. Otherwise the checks below require 0 < k2 < k3;
        // k1 is not checked.
        if (k2 == 0 && k3 == 0)
        {
            representation = Trinomial;
        }
        else
        {
            if (k2 >= k3)
            {
                throw new ArgumentException(StringLookup.Get(1249673580));
            }
            if (k2 <= 0)
            {
                throw new ArgumentException(StringLookup.Get(1249673549));
            }
            representation = Pentanomial;
        }
        // A negative x is rejected only after the bit words have already been built from it.
        if (x.SignValue < 0)
        {
            throw new ArgumentException(StringLookup.Get(1249673516));
        }
        this.m = m;
        this.k1 = k1;
        this.k2 = k2;
        this.k3 = k3;
    }

    /// <summary>
    /// Wraps a result that is already held as bits, without the checks made by the public
    /// constructor.
    /// </summary>
    private BinaryFieldElement(int m, int k1, int k2, int k3, BitPolynomial bits)
    {
        wordCount = (m + 31) >> 5;
        this.bits = bits;
        this.m = m;
        this.k1 = k1;
        this.k2 = k2;
        this.k3 = k3;
        representation = (k2 == 0 && k3 == 0) ? Trinomial : Pentanomial;
    }

    public override int Degree
    {
        get { return m; }
    }

    public override FieldElement Add(FieldElement b)
    {
        // Clones first so that XorInto cannot change this element's own words.
        BitPolynomial sum = (BitPolynomial)bits.Clone();
        // The cast throws if b is not a binary element. Its m and k values are not compared here;
        // CheckCompatible is the separate check for that.
        BinaryFieldElement other = (BinaryFieldElement)b;
        sum.XorInto(other.bits, 0);
        return new BinaryFieldElement(m, k1, k2, k3, sum);
    }

    /// <summary>
    /// Throws ArgumentException unless both arguments are binary elements with the same m, k1, k2,
    /// k3 and representation.
    /// </summary>
    public static void CheckCompatible(FieldElement a, FieldElement b)
    {
        if (!(a is BinaryFieldElement) || !(b is BinaryFieldElement))
        {
            throw new ArgumentException(StringLookup.Get(1249673485));
        }
        BinaryFieldElement first = (BinaryFieldElement)a;
        BinaryFieldElement second = (BinaryFieldElement)b;
        if (first.m != second.m || first.k1 != second.k1 || first.k2 != second.k2 || first.k3 != second.k3)
        {
            throw new ArgumentException(StringLookup.Get(1249673420));
        }
        if (first.representation != second.representation)
        {
            throw new ArgumentException(StringLookup.Get(1249673352));
        }
    }

    public override FieldElement Divide(FieldElement b)
    {
        // A zero b has no used words, so Inverse skips its loop and returns zero. The quotient is
        // then zero rather than an exception.
        FieldElement inverse = b.Inverse();
        return Multiply(inverse);
    }

    /// <summary>
    /// Compares the field parameters first and then the value, using HasEqualValue from the base
    /// class.
    /// </summary>
    protected bool HasSameParameters(BinaryFieldElement other)
    {
        return m == other.m
            && k1 == other.k1
            && k2 == other.k2
            && k3 == other.k3
            && representation == other.representation
            && HasEqualValue(other);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
        {
            return true;
        }
        BinaryFieldElement other = obj as BinaryFieldElement;
        if (other == null)
        {
            return false;
        }
        return HasSameParameters(other);
    }

    public override int GetHashCode()
    {
        // XORs the parameter hashes with the base hash, so equal parameters and an equal base
        // value give equal hashes.
        return m.GetHashCode() ^ k1.GetHashCode() ^ k2.GetHashCode() ^ k3.GetHashCode() ^ representation.GetHashCode() ^ base.GetHashCode();
    }

    /// <summary>
    /// Extended Euclid over GF(2)[x]. u starts as this value with g1 = 1, and v starts as the
    /// reduction polynomial with g2 = 0. The loop keeps g1·a ≡ u and g2·a ≡ v, and it XORs a
    /// shifted copy of one into the other until u is zero. When the value is invertible, v then
    /// equals 1 and g2 is the inverse.
    /// </summary>
    public override FieldElement Inverse()
    {
        BitPolynomial u = (BitPolynomial)bits.Clone();

        BitPolynomial v = new BitPolynomial(wordCount);
        v.SetBit(m);
        v.SetBit(0);
        v.SetBit(k1);
        if (representation == Pentanomial)
        {
            v.SetBit(k2);
            v.SetBit(k3);
        }

        BitPolynomial g1 = new BitPolynomial(wordCount);
        g1.SetBit(0);
        BitPolynomial g2 = new BitPolynomial(wordCount);

        while (u.UsedWordCount() > 0)
        {
            // The degree gap. When u is the shorter polynomial, both pairs are swapped so that the
            // longer one is always the one reduced.
            int shift = u.BitLength - v.BitLength;
            if (shift < 0)
            {
                BitPolynomial swap = u;
                u = v;
                v = swap;

                swap = g1;
                g1 = g2;
                g2 = swap;

                shift = -shift;
            }

            // Splits the shift into whole words and leftover bits. For example, a shift of 37
            // gives wordShift 1 and bitShift 5.
            int wordShift = shift >> 5;
            int bitShift = shift & 31;
            u.XorInto(v.ShiftLeft(bitShift), wordShift);
            // g1 receives the same shifted XOR as u, which keeps the g1·a ≡ u relation true.
            g1.XorInto(g2.ShiftLeft(bitShift), wordShift);
        }

        return new BinaryFieldElement(m, k1, k2, k3, g2);
    }

    public override FieldElement Multiply(FieldElement b)
    {
        BinaryFieldElement other = (BinaryFieldElement)b;
        // The product from MultiplyMod is then reduced with all three k values. For a trinomial,
        // k2 and k3 are passed as 0.
        BitPolynomial product = bits.MultiplyMod(other.bits, m);
        product.Reduce(m, new int[] { k1, k2, k3 });
        return new BinaryFieldElement(m, k1, k2, k3, product);
    }

    public override FieldElement Negate()
    {
        // In characteristic 2, every element is its own negative.
        return this;
    }

    public override FieldElement Reciprocal()
    {
        // Always throws; the reciprocal is reached through Inverse instead.
        throw new ArithmeticException(StringLookup.Get(1249673306));
    }

    public override FieldElement Square()
    {
        // In GF(2), a square places a zero bit between the value's bits, so SpreadBits yields the
        // unreduced square.
        BitPolynomial squared = bits.SpreadBits(m);
        squared.Reduce(m, new int[] { k1, k2, k3 });
        return new BinaryFieldElement(m, k1, k2, k3, squared);
    }

    public override FieldElement Subtract(FieldElement b)
    {
        // Subtraction equals addition, because XOR undoes itself.
        return Add(b);
    }

    public override BigNumber ToBigNumber()
    {
        return bits.ToBitVector();
    }
}
