using System;

/// <summary>
/// Curve over a binary field of degree m. With k2 = k3 = 0 only k1 is used; otherwise k1 &lt; k2
/// &lt; k3 must hold.
/// </summary>
internal sealed class KeyParameters : CurveBase
{
	private readonly Context cofactor;

	private readonly CurvePoint2 infinity;

	private readonly int term1;

	private readonly int term2;

	private readonly int term3;

	private readonly int fieldDegree;

	private readonly Context order;

	public KeyParameters(int m, int k1, Context a, Context b, Context order, Context cofactor)
		: this(m, k1, 0, 0, a, b, order, cofactor)
	{
	}

	public KeyParameters(int m, int k1, int k2, int k3, Context a, Context b, Context order, Context cofactor)
	{
		fieldDegree = m;
		term1 = k1;
		term2 = k2;
		term3 = k3;
		this.order = order;
		this.cofactor = cofactor;
		// The point at infinity has null coordinates.
		infinity = new CurvePoint2(this, null, null);
		if (k1 == 0)
		{
			throw new ArgumentException(StringDecoder.Decode(1035192125));
		}
		if (k2 == 0)
		{
			if (k3 != 0)
			{
				throw new ArgumentException(StringDecoder.Decode(1035192064));
			}
		}
		else
		{
			if (k2 <= k1)
			{
				throw new ArgumentException(StringDecoder.Decode(1035192174));
			}
			if (k3 <= k2)
			{
				throw new ArgumentException(StringDecoder.Decode(1035192180));
			}
		}
		// Coefficients are built after the terms are checked, because CreateElement uses the
		// terms.
		coefficientA = CreateElement(a);
		coefficientB = CreateElement(b);
	}

	public override int GetFieldSize()
	{
		return fieldDegree;
	}

	public override Message GetInfinity()
	{
		return infinity;
	}

	public int Term1()
	{
		return term1;
	}

	public int Term2()
	{
		return term2;
	}

	public int Term3()
	{
		return term3;
	}

	public int FieldDegree()
	{
		return fieldDegree;
	}

	public override Message MakePoint(Context x, Context y, bool withCompression)
	{
		return new CurvePoint2(this, CreateElement(x), CreateElement(y), withCompression);
	}

	protected internal override Message DecompressPoint(int yTilde, Context x1)
	{
		Provider x = CreateElement(x1);
		Provider y = null;
		// For x = 0, y is b squared m-1 times, which is the square root of b in this field.
		if (x.ToBigInteger().SignValue() == 0)
		{
			y = coefficientB;
			for (int i = 0; i < fieldDegree - 1; i++)
			{
				y = y.Square();
			}
		}
		else
		{
			// beta = x + a + b/x^2. A root z of z^2 + z = beta gives y = x*z.
			Provider beta = x.Add(coefficientA).Add(coefficientB.Multiply(x.Square().Reciprocal()));
			Provider z = SolveQuadratic(beta);
			if (z == null)
			{
				throw new ArithmeticException(StringDecoder.Decode(1035192154));
			}
			// The two roots are z and z+1. Take the other root when the low bit of z differs from
			// yTilde.
			if ((z.ToBigInteger().TestBit(0) ? 1 : 0) != yTilde)
			{
				z = z.Add(CreateElement(Context.One));
			}
			y = x.Multiply(z);
		}
		return new CurvePoint2(this, x, y, true);
	}

	protected bool MatchesParameters(KeyParameters other)
	{
		return fieldDegree == other.fieldDegree && term1 == other.term1 && term2 == other.term2 && term3 == other.term3 && MatchesCurve((Algorithm)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		KeyParameters other = obj as KeyParameters;
		if (other == null)
		{
			return false;
		}
		return MatchesParameters(other);
	}

	public override Provider CreateElement(Context x)
	{
		return new BinaryFieldElement(fieldDegree, term1, term2, term3, x);
	}

	public override int GetHashCode()
	{
		// Mixes in the same field terms that Equals compares, so equal curves hash alike.
		return base.GetHashCode() ^ fieldDegree ^ term1 ^ term2 ^ term3;
	}

	/// <summary>
	/// Returns z with z^2 + z = beta: zero for zero beta, null when no root exists. Retries with a
	/// fresh random t while the candidate gives z^2 + z = 0.
	/// </summary>
	private Provider SolveQuadratic(Provider beta)
	{
		if (beta.ToBigInteger().SignValue() == 0)
		{
			return CreateElement(Context.Zero);
		}
		Provider z = null;
		for (Provider gamma = CreateElement(Context.Zero); gamma.ToBigInteger().SignValue() == 0; gamma = z.Square().Add(z))
		{
			Provider t = CreateElement(new Context(fieldDegree, new Random()));
			z = CreateElement(Context.Zero);
			Provider w = beta;
			for (int i = 1; i <= fieldDegree - 1; i++)
			{
				Provider w2 = w.Square();
				z = z.Square().Add(w2.Multiply(t));
				w = w2.Add(beta);
			}
			// A nonzero w after the loop means beta has trace one, so no root exists.
			if (w.ToBigInteger().SignValue() != 0)
			{
				return null;
			}
		}
		return z;
	}
}
