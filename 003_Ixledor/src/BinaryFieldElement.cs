/*
 * Represents an element of the binary field GF(2^m) as a polynomial over GF(2) held in a
 * BinaryPolynomial. It reduces by x^m + x^k1 + 1, or, when k2 and k3 are nonzero, by x^m + x^k3 +
 * x^k2 + x^k1 + 1. Each arithmetic method returns a new element with the same m and k values,
 * built through the private constructor. Addition and subtraction are XOR, multiplication and
 * squaring reduce a carryless product, and division multiplies by the inverse that ModInverse
 * finds with a Euclid-style loop. CheckCompatible is what detects operands from different fields;
 * the arithmetic methods only cast.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BinaryFieldElement : Provider {
    private readonly int k1;

    private readonly int k2;

    private readonly int k3;

    private readonly int m;

    /// <summary>
    /// 2 for the three-term form (k2 and k3 both zero) and 3 for the five-term form; ModInverse
    /// uses it to decide whether bits k2 and k3 go into the modulus.
    /// </summary>
    private readonly int representation;

    /// <summary>
    /// Number of 32-bit words for m bits, rounded up: m = 163 gives (163 + 31) &gt;&gt; 5 = 6.
    /// </summary>
    private readonly int wordCount;

    private readonly BinaryPolynomial x;

    public BinaryFieldElement(int m, int k1, int k2, int k3, Context value) {
        wordCount = m + 31 >> 5;
        x = new BinaryPolynomial(value, wordCount);
        // Zero k2 and k3 select the three-term form; otherwise the checks below require 0 < k2 <
        // k3.
        if (k2 == 0 && k3 == 0) {
            representation = 2;
        } else {
            if (k2 >= k3)
                throw new ArgumentException("k2 must be smaller than k3");
            if (k2 <= 0)
                throw new ArgumentException("k2 must be larger than 0");
            representation = 3;
        }
        // Rejects negative values; m and k1 are stored as given.
        if (value.SignValue() < 0)
            throw new ArgumentException("x value cannot be negative");
        this.m = m;
        this.k1 = k1;
        this.k2 = k2;
        this.k3 = k3;
    }

    /// <summary>
    /// Used for the results of arithmetic: stores the polynomial reference as is and skips the
    /// argument checks of the public constructor.
    /// </summary>
    private BinaryFieldElement(int m, int k1, int k2, int k3, BinaryPolynomial value) {
        wordCount = m + 31 >> 5;
        x = value;
        this.m = m;
        this.k1 = k1;
        this.k2 = k2;
        this.k3 = k3;
        if (k2 == 0 && k3 == 0) {
            representation = 2;
            return;
        }
        representation = 3;
    }

    public override int Degree() {
        return m;
    }

    public override Provider Add(Provider other) {
        // XorShifted changes its target in place, so x is cloned first to keep this element's
        // value intact.
        BinaryPolynomial sum = (BinaryPolynomial)x.Clone();
        BinaryFieldElement element = (BinaryFieldElement)other;
        // Addition in GF(2^m) is XOR of the coefficients, with no carries; two polynomials below
        // degree m stay below m, so no reduction is needed.
        sum.XorShifted(element.x, 0);
        return new BinaryFieldElement(m, k1, k2, k3, sum);
    }

    /// <summary>
    /// Raises ArgumentException rather than returning false; Add, Multiply and Divide cast without
    /// comparing parameters, so this is the method that detects operands from different fields.
    /// </summary>
    public static void CheckCompatible(Provider first, Provider second) {
        if (!(first is BinaryFieldElement) || !(second is BinaryFieldElement))
            throw new ArgumentException("Field elements are not both elements of GF(2^m)");
        BinaryFieldElement firstElement = (BinaryFieldElement)first;
        BinaryFieldElement secondElement = (BinaryFieldElement)second;
        if (firstElement.m != secondElement.m || firstElement.k1 != secondElement.k1 || firstElement.k2 != secondElement.k2 || firstElement.k3 != secondElement.k3)
            throw new ArgumentException("One of the field elements are not elements has incorrect representation");
        if (firstElement.representation != secondElement.representation)
            throw new ArgumentException("One of the field elements are not elements of the same field GF(2^m)");
    }

    public override Provider Divide(Provider other) {
        Provider inverse = other.ModInverse();
        return Multiply(inverse);
    }

    protected bool IsEqualTo(BinaryFieldElement other) {
        return m == other.m && k1 == other.k1 && k2 == other.k2 && k3 == other.k3 && representation == other.representation && ValueEquals(other);
    }

    public override bool Equals(Object obj) {
        if (obj == this)
            return true;
        BinaryFieldElement element = obj as BinaryFieldElement;
        if (element == null)
            return false;
        return IsEqualTo(element);
    }

    public override int GetHashCode() {
        return m.GetHashCode() ^ k1.GetHashCode() ^ k2.GetHashCode() ^ k3.GetHashCode() ^ representation.GetHashCode() ^ base.GetHashCode();
    }

    public override Provider ModInverse() {
        // Extended Euclid over GF(2)[x]: remainder starts as x and modulus as the field
        // polynomial, while factor = 1 and result = 0 track the multipliers of x that give each of
        // them. Each pass cancels the top bit of the longer one by XORing in the shorter one,
        // shifted to line up, and mirrors the step on factor and result.
        BinaryPolynomial modulus;
        BinaryPolynomial remainder = (BinaryPolynomial)x.Clone();
        modulus = new BinaryPolynomial(wordCount);
        // Builds the reduction polynomial from bit m, bit k1 and bit 0, adding bits k2 and k3 in
        // the five-term form.
        modulus.SetBit(m);
        modulus.SetBit(0);
        modulus.SetBit(k1);
        if (representation == 3) {
            modulus.SetBit(k2);
            modulus.SetBit(k3);
        }
        BinaryPolynomial factor = new BinaryPolynomial(wordCount);
        factor.SetBit(0);
        BinaryPolynomial result = new BinaryPolynomial(wordCount);
        while (remainder.SignificantWordCount() > 0) {
            int shift = remainder.BitLength() - modulus.BitLength();
            // Swapping both pairs keeps remainder the longer operand, so the shift is never
            // negative when the XOR runs.
            if (shift < 0) {
                BinaryPolynomial swapRemainder = remainder;
                remainder = modulus;
                modulus = swapRemainder;
                BinaryPolynomial swapFactor = factor;
                factor = result;
                result = swapFactor;
                shift = -shift;
            }
            // Splits the shift into whole words and leftover bits: a shift of 37 gives wordShift 1
            // and bitShift 5.
            int wordShift = shift >> 5;
            int bitShift = shift & 31;
            BinaryPolynomial shiftedModulus = modulus.ShiftLeft(bitShift);
            remainder.XorShifted(shiftedModulus, wordShift);
            BinaryPolynomial shiftedResult = result.ShiftLeft(bitShift);
            factor.XorShifted(shiftedResult, wordShift);
        }
        // When remainder reaches zero, result holds the inverse of a nonzero x; a zero x skips the
        // loop and yields the zero element.
        return new BinaryFieldElement(m, k1, k2, k3, result);
    }

    public override Provider Multiply(Provider other) {
        BinaryFieldElement element = (BinaryFieldElement)other;
        // Carryless product of the two polynomials, then reduction with m and the k values so the
        // degree drops below m.
        BinaryPolynomial product = x.CarrylessMultiply(element.x, m);
        product.ReducePolynomial(m, new int[3] { k1, k2, k3 });
        return new BinaryFieldElement(m, k1, k2, k3, product);
    }

    public override Provider Negate() {
        // In characteristic 2 every element is its own additive inverse, so negation returns the
        // same instance.
        return this;
    }

    public override Provider Invert() {
        throw new ArithmeticException("Use sqrt() instead of invert() in characteristic 2.");
    }

    public override Provider Square() {
        BinaryPolynomial squared = x.Square(m);
        squared.ReducePolynomial(m, new int[3] { k1, k2, k3 });
        return new BinaryFieldElement(m, k1, k2, k3, squared);
    }

    public override Provider Subtract(Provider other) {
        return Add(other);
    }

    public override Context ToValue() {
        return x.ToField();
    }
}
