/*
 * Field element defined by a modulus and built on Bound. Every operation returns a new element
 * with the same modulus and leaves this one unchanged. SquareRoot either tests one direct
 * candidate or searches with random values and the LucasSequence helper. Equality requires both
 * the modulus and the value to match.
 */
using System;

internal sealed class PrimeFieldElement : Bound
{
	private readonly BigNumber modulus;
    private readonly BigNumber value;

    /// <summary>
    /// Rejects a value when b.bsf(a) is non-negative, so every stored value passes that check
    /// against its modulus.
    /// </summary>
    public PrimeFieldElement(BigNumber a, BigNumber b)
    {
        if (b.bsf(a) >= 0)
        {
            throw new ArgumentException(StringTable.yv(2140614659));
        }
        this.modulus = a;
        this.value = b;
    }

    public override int Order()
    {
        return this.modulus.sf();
    }

    public override Bound Multiply(Bound b)
    {
        return new PrimeFieldElement(this.modulus, this.value.sn(b.ToBigNumber()).sl(this.modulus));
    }

    public override Bound Divide(Bound b)
    {
        return new PrimeFieldElement(this.modulus, this.value.sn(b.ToBigNumber().sm(this.modulus)).sl(this.modulus));
    }

    protected bool IsSamePoint(PrimeFieldElement a)
    {
        return this.modulus.Equals(a.modulus) && base.IsSameValue(a);
    }

    public override bool Equals(object a)
    {
        if (a == this)
        {
            return true;
        }
        PrimeFieldElement other = a as PrimeFieldElement;
        return !(other == null) && this.IsSamePoint(other);
    }

    /// <summary>
    /// Walks k from index k.sf() - 1 down to one above k.bst(), choosing one of two update branches
    /// by k.bsn(j). It then does one fixed step and k.bst() repeated steps, and returns uh and vl,
    /// which SquareRoot uses as u and v. For k.sf() = 5 and k.bst() = 1, the loop visits j = 4, 3,
    /// 2, then the fixed step, then one final step.
    /// </summary>
    private static BigNumber[] LucasSequence(BigNumber p, BigNumber pValue, BigNumber qValue, BigNumber k)
    {
        int bitLength = k.sf();
        int lowestSetBit = k.bst();
        BigNumber uh = BigNumber.rj;
        BigNumber vl = BigNumber.rk;
        BigNumber vh = pValue;
        BigNumber ql = BigNumber.rj;
        BigNumber qh = BigNumber.rj;
        for (int j = bitLength - 1; j >= lowestSetBit + 1; j--)
        {
            ql = ql.sn(qh).sl(p);
            if (k.bsn(j))
            {
                qh = ql.sn(qValue).sl(p);
                uh = uh.sn(vh).sl(p);
                vl = vh.sn(vl).sp(pValue.sn(ql)).sl(p);
                vh = vh.sn(vh).sp(qh.bsm(1)).sl(p);
            }
            else
            {
                qh = ql;
                uh = uh.sn(vl).sp(ql).sl(p);
                vh = vh.sn(vl).sp(pValue.sn(ql)).sl(p);
                vl = vl.sn(vl).sp(ql.bsm(1)).sl(p);
            }
        }
        ql = ql.sn(qh).sl(p);
        qh = ql.sn(qValue).sl(p);
        uh = uh.sn(vl).sp(ql).sl(p);
        vl = vh.sn(vl).sp(pValue.sn(ql)).sl(p);
        ql = ql.sn(qh).sl(p);
        for (int j = 1; j <= lowestSetBit; j++)
        {
            uh = uh.sn(vl).sl(p);
            vl = vl.sn(vl).sp(ql.bsm(1)).sl(p);
            ql = ql.sn(ql).sl(p);
        }
        return new BigNumber[]
        {
        uh,
        vl
        };
    }

    public override int GetHashCode()
    {
        return this.modulus.GetHashCode() ^ base.GetHashCode();
    }

    public override Bound Negate()
    {
        return new PrimeFieldElement(this.modulus, this.value.bsp().sl(this.modulus));
    }

    public override Bound Add(Bound b)
    {
        return new PrimeFieldElement(this.modulus, this.value.se(b.ToBigNumber()).sl(this.modulus));
    }

    public override Bound Inverse()
    {
        return new PrimeFieldElement(this.modulus, this.value.sm(this.modulus));
    }

    /// <summary>
    /// Three cases. When modulus.bsn(0) is false, it throws not-implemented. When bsn(1) is true,
    /// it builds one candidate and returns it only if its Square equals this element, otherwise
    /// null. Otherwise it runs the randomized search below.
    /// </summary>
    public override Bound SquareRoot()
    {
        if (!this.modulus.bsn(0))
        {
            throw ExceptionHelper.CreateNotImplemented(StringTable.yv(2140614698));
        }
        if (this.modulus.bsn(1))
        {
            Bound root = new PrimeFieldElement(this.modulus, this.value.se(this.modulus.sg(2).se(BigNumber.rj), this.modulus));
            return (!root.Square().Equals(this)) ? null : root;
        }
        BigNumber qMinusOne = this.modulus.sp(BigNumber.rj);
        BigNumber legendreExponent = qMinusOne.sg(1);
        // The search runs only when value.se(legendreExponent, modulus) equals BigNumber.rj;
        // otherwise null is returned.
        if (this.value.se(legendreExponent, this.modulus).Equals(BigNumber.rj))
        {
            BigNumber k = qMinusOne.sg(2).bsm(1).se(BigNumber.rj);
            BigNumber qValue = this.value;
            BigNumber fourQ = qValue.bsm(2).sl(this.modulus);
            BigNumber u;
            do
            {
                // A new Random is created for each outer attempt. pValue is redrawn until it is
                // below the modulus and its se check gives qMinusOne.
                Random random = new Random();
                BigNumber pValue;
                do
                {
                    pValue = new BigNumber(this.modulus.sf(), random);
                }
                while (pValue.bsf(this.modulus) >= 0 || !pValue.sn(pValue).sp(fourQ).se(legendreExponent, this.modulus).Equals(qMinusOne));

                BigNumber[] array = PrimeFieldElement.LucasSequence(this.modulus, pValue, qValue, k);
                u = array[0];
                BigNumber v = array[1];
                // A candidate is accepted when v.sn(v).sl(modulus) equals fourQ. When v.bsn(0) is
                // set, v is first combined with the modulus through se before v.sg(1) gives the
                // root.
                if (v.sn(v).sl(this.modulus).Equals(fourQ))
                {
                    if (v.bsn(0))
                    {
                        v = v.se(this.modulus);
                    }
                    return new PrimeFieldElement(this.modulus, v.sg(1));
                }
            }
            while (u.Equals(BigNumber.rj) || u.Equals(qMinusOne));
        }
        return null;
    }

    public override Bound Square()
    {
        return new PrimeFieldElement(this.modulus, this.value.sn(this.value).sl(this.modulus));
    }

    public override Bound Subtract(Bound b)
    {
        return new PrimeFieldElement(this.modulus, this.value.sp(b.ToBigNumber()).sl(this.modulus));
    }

    public override BigNumber ToBigNumber()
    {
        return this.value;
    }
}
