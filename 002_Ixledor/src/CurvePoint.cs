/*
 * Holds a big integer below a modulus and implements the Element operations as modular arithmetic
 * on it. Each operation returns a new instance with the same modulus. Pow returns the sum mod the
 * modulus, Add the difference, Double the negation, Negate the modular inverse, Multiply the
 * product, and Divide the product with the other value's inverse. Root finds a modular square
 * root: directly when the modulus is 3 mod 4, and through LucasSequence otherwise.
 */
using System;
using System.Security.Cryptography;

sealed class CurvePoint : Element {
	private readonly BigNumber modulus;
	private readonly BigNumber value;

	[System.Runtime.CompilerServices.SpecialName]
	public override int Order() {
		// Returns the bit length of the modulus, so a modulus of 13 gives 4.
		return modulus.BitLength();
	}

	public override Element Pow(Element other) {
		return new CurvePoint(modulus, value.Add(other.Underlying()).Mod(modulus));
	}

	public override Element Divide(Element other) {
		return new CurvePoint(modulus, value.Multiply(other.Underlying().ModInverse(modulus)).Mod(modulus));
	}

	protected bool IsSamePoint(CurvePoint other) {
		return modulus.Equals(other.modulus) && IsSameAs(other);
	}

	public override bool Equals(object obj) {
		if ((object)this == obj) {
			return true;
		}

		var other = obj as CurvePoint;
		if (other == null) {
			return false;
		}

		// Compares the modulus as well as the value from Element.IsSameAs, so equal values under
		// different moduli are unequal.
		return IsSamePoint(other);
	}

	/// <summary>
	/// Computes the Lucas sequence terms for parameters P and Q at index k, all mod p. It walks a
	/// binary ladder over the bits of k from the top down to just above the lowest set bit, then
	/// takes one step for that bit and one doubling per trailing zero. ql and qh hold the matching
	/// powers of Q. The U-term comes back first and the V-term second. Root passes an odd k, so the
	/// trailing loop does not run there.
	/// </summary>
	private static BigNumber[] LucasSequence(BigNumber p, BigNumber P, BigNumber Q, BigNumber k) {
		int bitLength = k.BitLength();
		int lowestSetBit = k.GetLowestSetBit();
		BigNumber uh = BigNumber.One;
		BigNumber vl = BigNumber.Two;
		BigNumber vh = P;
		BigNumber ql = BigNumber.One;
		BigNumber qh = BigNumber.One;
		for (int j = bitLength - 1; j >= lowestSetBit + 1; j--) {
			ql = ql.Multiply(qh).Mod(p);
			if (k.TestBit(j)) {
				qh = ql.Multiply(Q).Mod(p);
				uh = uh.Multiply(vh).Mod(p);
				vl = vh.Multiply(vl).Subtract(P.Multiply(ql)).Mod(p);
				vh = vh.Multiply(vh).Subtract(qh.ShiftLeft(1)).Mod(p);
			} else {
				qh = ql;
				uh = uh.Multiply(vl).Subtract(ql).Mod(p);
				vh = vh.Multiply(vl).Subtract(P.Multiply(ql)).Mod(p);
				vl = vl.Multiply(vl).Subtract(ql.ShiftLeft(1)).Mod(p);
			}
		}

		ql = ql.Multiply(qh).Mod(p);
		qh = ql.Multiply(Q).Mod(p);
		uh = uh.Multiply(vl).Subtract(ql).Mod(p);
		vl = vh.Multiply(vl).Subtract(P.Multiply(ql)).Mod(p);
		ql = ql.Multiply(qh).Mod(p);
		for (int j = 1; j <= lowestSetBit; j++) {
			uh = uh.Multiply(vl).Mod(p);
			vl = vl.Multiply(vl).Subtract(ql.ShiftLeft(1)).Mod(p);
			ql = ql.Multiply(ql).Mod(p);
		}

		return new[]{uh, vl};
	}

	public override int GetHashCode() {
		// Mixes the modulus hash with the value hash from Element, in line with Equals comparing
		// both.
		return modulus.GetHashCode() ^ base.GetHashCode();
	}

	public override Element Negate() {
		return new CurvePoint(modulus, value.ModInverse(modulus));
	}

	public override Element Multiply(Element other) {
		return new CurvePoint(modulus, value.Multiply(other.Underlying()).Mod(modulus));
	}

	public override Element Double() {
		return new CurvePoint(modulus, value.Negate().Mod(modulus));
	}

	public override Element Root() {
		// An even modulus is rejected before any root search.
		if (!modulus.TestBit(0)) {
			throw ExceptionFactory.Create(StringDecryptor.Decrypt(-671033411));
		}

		BigNumber v;
		BigNumber candidate;
		Element root;
		// Bits 0 and 1 both set means the modulus is 3 mod 4, so (modulus >> 2) + 1 equals
		// (modulus + 1) / 4. For 7, that gives 1 + 1 = 2. The result counts as a root only if its
		// square gives back this value; otherwise null is returned.
		if (modulus.TestBit(1)) {
			root = new CurvePoint(modulus, value.ModPow(modulus.ShiftRight(2).Add(BigNumber.One), modulus));
			if (!root.Square().Equals(this)) {
				return null;
			}

			return root;
		}

		BigNumber modulusMinusOne = modulus.Subtract(BigNumber.One);
		BigNumber legendreExponent = modulusMinusOne.ShiftRight(1);
		// Euler's criterion: any result other than 1, including the one for a zero value, means no
		// square root exists, so null is returned.
		if (!value.ModPow(legendreExponent, modulus).Equals(BigNumber.One)) {
			return null;
		}

		// Equals (modulus + 1) / 2. For 13: 12 >> 2 = 3, then << 1 = 6, then + 1 = 7.
		BigNumber k = modulusMinusOne.ShiftRight(2).ShiftLeft(1).Add(BigNumber.One);
		BigNumber q = value;
		BigNumber fourQ = q.ShiftLeft(2).Mod(modulus);
		BigNumber u;
		do {
			var random = new Random();
			// Draws a candidate P below the modulus until P*P - 4Q is a non-residue, that is,
			// until its Euler power equals modulus - 1.
			do {
				candidate = new BigNumber(modulus.BitLength(), random);
			} while (candidate.CompareTo(modulus) >= 0 || !candidate.Multiply(candidate).Subtract(fourQ).ModPow(legendreExponent, modulus).Equals(modulusMinusOne));

			var sequence = LucasSequence(modulus, candidate, q, k);
			u = sequence[0];
			v = sequence[1];
			// If V squared equals 4Q, then V/2 is the root. An odd V first gets the modulus added,
			// so the shift halves it exactly mod the modulus.
			if (v.Multiply(v).Mod(modulus).Equals(fourQ)) {
				if (v.TestBit(0)) {
					v = v.Add(modulus);
				}

				return new CurvePoint(modulus, v.ShiftRight(1));
			}
		} while (u.Equals(BigNumber.One) || u.Equals(modulusMinusOne));

		// Reached once U is neither 1 nor modulus - 1 after a failed check.
		return null;
	}

	public override Element Square() {
		return new CurvePoint(modulus, value.Multiply(value).Mod(modulus));
	}

	public override Element Add(Element other) {
		return new CurvePoint(modulus, value.Subtract(other.Underlying()).Mod(modulus));
	}

	public override BigNumber Underlying() {
		return value;
	}

	public CurvePoint(BigNumber modulus, BigNumber value) {
		// The value must be below the modulus; an equal or larger value throws.
		if (value.CompareTo(modulus) >= 0) {
			throw new ArgumentException(StringDecryptor.Decrypt(-671033498));
		}

		this.modulus = modulus;
		this.value = value;
	}
}
