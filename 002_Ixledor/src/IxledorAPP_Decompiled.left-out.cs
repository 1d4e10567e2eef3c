using log4net;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

internal sealed class CurvePoint : FieldElement
{
    private readonly BigNumber modulus;
    private readonly BigNumber value;

    public CurvePoint(BigNumber modulus, BigNumber value)
    {
        if (value.deq(modulus) >= 0)
        {
            throw new ArgumentException(StringLookup.cla(1249677279));
        }
        this.modulus = modulus;
        this.value = value;
    }

    public override int Degree()
    {
        return this.modulus.xo();
    }

    public override FieldElement Add(FieldElement other)
    {
        return new CurvePoint(this.modulus, this.value.xn(other.GetValue()).xu(this.modulus));
    }

    public override FieldElement Subtract(FieldElement other)
    {
        return new CurvePoint(this.modulus, this.value.xw(other.GetValue().xv(this.modulus)).xu(this.modulus));
    }

    protected bool IsSamePoint(CurvePoint other)
    {
        return this.modulus.Equals(other.modulus) && boo(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        CurvePoint other = obj as CurvePoint;
        if (other == null)
        {
            return false;
        }
        return this.IsSamePoint(other);
    }

    private static BigNumber[] LucasSequence(BigNumber prime, BigNumber p, BigNumber q, BigNumber k)
    {
        int bitLength = k.xo();
        int lowestSetBit = k.dfe();
        BigNumber uh = BigNumber.ws;
        BigNumber vl = BigNumber.wt;
        BigNumber vh = p;
        BigNumber ql = BigNumber.ws;
        BigNumber qh = BigNumber.ws;

        for (int j = bitLength - 1; j >= lowestSetBit + 1; j--)
        {
            ql = ql.xw(qh).xu(prime);
            if (k.dey(j))
            {
                qh = ql.xw(q).xu(prime);
                uh = uh.xw(vh).xu(prime);
                vl = vh.xw(vl).xy(p.xw(ql)).xu(prime);
                vh = vh.xw(vh).xy(qh.dex(1)).xu(prime);
            }
            else
            {
                qh = ql;
                uh = uh.xw(vl).xy(ql).xu(prime);
                vh = vh.xw(vl).xy(p.xw(ql)).xu(prime);
                vl = vl.xw(vl).xy(ql.dex(1)).xu(prime);
            }
        }

        ql = ql.xw(qh).xu(prime);
        qh = ql.xw(q).xu(prime);
        uh = uh.xw(vl).xy(ql).xu(prime);
        vl = vh.xw(vl).xy(p.xw(ql)).xu(prime);
        ql = ql.xw(qh).xu(prime);

        for (int j = 1; j <= lowestSetBit; j++)
        {
            uh = uh.xw(vl).xu(prime);
            vl = vl.xw(vl).xy(ql.dex(1)).xu(prime);
            ql = ql.xw(ql).xu(prime);
        }

        return new BigNumber[] { uh, vl };
    }

    public override int GetHashCode()
    {
        return this.modulus.GetHashCode() ^ base.GetHashCode();
    }

    public override FieldElement Double()
    {
        return new CurvePoint(this.modulus, this.value.xv(this.modulus));
    }

    public override FieldElement Multiply(FieldElement other)
    {
        return new CurvePoint(this.modulus, this.value.xw(other.GetValue()).xu(this.modulus));
    }

    public override FieldElement Halve()
    {
        return new CurvePoint(this.modulus, this.value.dfa().xu(this.modulus));
    }

    public override FieldElement SquareRoot()
    {
        if (!this.modulus.dey(0))
        {
            throw g.pv(StringLookup.cla(1249677188));
        }

        if (this.modulus.dey(1))
        {
            FieldElement root = new CurvePoint(this.modulus, this.value.xn(this.modulus.xp(2).xn(BigNumber.ws), this.modulus));
            if (!root.Negate().Equals(this))
            {
                return null;
            }
            return root;
        }

        BigNumber modulusMinusOne = this.modulus.xy(BigNumber.ws);
        BigNumber legendreExponent = modulusMinusOne.xp(1);
        if (this.value.xn(legendreExponent, this.modulus).Equals(BigNumber.ws))
        {
            BigNumber k = modulusMinusOne.xp(2).dex(1).xn(BigNumber.ws);
            BigNumber q = this.value;
            BigNumber fourQ = q.dex(2).xu(this.modulus);
            BigNumber u;
            do
            {
                Random random = new Random();
                BigNumber p;
                do
                {
                    p = new BigNumber(this.modulus.xo(), random);
                }
                while (p.deq(this.modulus) >= 0 || !p.xw(p).xy(fourQ).xn(legendreExponent, this.modulus).Equals(modulusMinusOne));

                BigNumber[] result = LucasSequence(this.modulus, p, q, k);
                u = result[0];
                BigNumber v = result[1];
                if (v.xw(v).xu(this.modulus).Equals(fourQ))
                {
                    if (v.dey(0))
                    {
                        v = v.xn(this.modulus);
                    }
                    return new CurvePoint(this.modulus, v.xp(1));
                }
            }
            while (u.Equals(BigNumber.ws) || u.Equals(modulusMinusOne));
        }
        return null;
    }

    public override FieldElement Negate()
    {
        return new CurvePoint(this.modulus, this.value.xw(this.value).xu(this.modulus));
    }

    public override FieldElement Divide(FieldElement other)
    {
        return new CurvePoint(this.modulus, this.value.xy(other.GetValue()).xu(this.modulus));
    }

    public override BigNumber GetValue()
    {
        return this.value;
    }
}

internal class LicenseException : SettingsException
{
    public LicenseException(string message)
        : base(message)
    {
    }
}

internal sealed class KeyRegistry
{
    internal static readonly Hashtable nameByKey;
    internal static readonly Hashtable keyByName;
    internal static readonly Hashtable authorityByKey;

    static KeyRegistry()
    {
        nameByKey = new Hashtable();
        keyByName = new Hashtable();
        authorityByKey = new Hashtable();

        BigNumber baseNumber = new BigNumber(StringLookup.cla(1249663501));
        BigNumber orderNumber = new BigNumber(StringLookup.cla(1249663398));
        GenericTypeReference reference = new GenericTypeReference(baseNumber, new BigNumber(StringLookup.cla(1249663355)), new BigNumber(StringLookup.cla(1249663244)));
        EndpointKey key = new EndpointKey(reference, reference.MakeBinding(BigNumber.ws, new BigNumber(StringLookup.cla(1249663258)), false), orderNumber);
        authorityByKey[StorageKeys.StorageKey05] = key;

        baseNumber = new BigNumber(StringLookup.cla(1249663501));
        orderNumber = new BigNumber(StringLookup.cla(1249663398));
        reference = new GenericTypeReference(baseNumber, new BigNumber(StringLookup.cla(1249663355)), new BigNumber(StringLookup.cla(1249663244)));
        key = new EndpointKey(reference, reference.MakeBinding(BigNumber.ws, new BigNumber(StringLookup.cla(1249663258)), false), orderNumber);
        authorityByKey[StorageKeys.StorageKey08] = key;

        baseNumber = new BigNumber(StringLookup.cla(1249663150));
        orderNumber = new BigNumber(StringLookup.cla(1249663042));
        reference = new GenericTypeReference(baseNumber, new BigNumber(StringLookup.cla(1249662998)), new BigNumber(StringLookup.cla(1249683370)));
        key = new EndpointKey(reference, reference.MakeBinding(BigNumber.ws, new BigNumber(StringLookup.cla(1249683326)), false), orderNumber);
        authorityByKey[StorageKeys.StorageKey06] = key;

        baseNumber = new BigNumber(StringLookup.cla(1249683218));
        orderNumber = new BigNumber(StringLookup.cla(1249683110));
        reference = new GenericTypeReference(baseNumber, new BigNumber(StringLookup.cla(1249683066)), new BigNumber(StringLookup.cla(1249682958)));
        key = new EndpointKey(reference, reference.MakeBinding(BigNumber.wr, new BigNumber(StringLookup.cla(1249682970)), false), orderNumber);
        authorityByKey[StorageKeys.StorageKey09] = key;

        baseNumber = new BigNumber(StringLookup.cla(1249683218));
        orderNumber = new BigNumber(StringLookup.cla(1249683110));
        reference = new GenericTypeReference(baseNumber, new BigNumber(StringLookup.cla(1249683066)), new BigNumber(StringLookup.cla(1249682958)));
        key = new EndpointKey(reference, reference.MakeBinding(BigNumber.wr, new BigNumber(StringLookup.cla(1249682970)), false), orderNumber);
        authorityByKey[StorageKeys.StorageKey07] = key;

        keyByName[StringLookup.cla(1249682862)] = StorageKeys.StorageKey05;
        keyByName[StringLookup.cla(1249682831)] = StorageKeys.StorageKey06;
        keyByName[StringLookup.cla(1249682796)] = StorageKeys.StorageKey07;
        keyByName[StringLookup.cla(1249682765)] = StorageKeys.StorageKey08;
        keyByName[StringLookup.cla(1249682737)] = StorageKeys.StorageKey09;

        nameByKey[StorageKeys.StorageKey05] = StringLookup.cla(1249682862);
        nameByKey[StorageKeys.StorageKey06] = StringLookup.cla(1249682831);
        nameByKey[StorageKeys.StorageKey07] = StringLookup.cla(1249682796);
        nameByKey[StorageKeys.StorageKey08] = StringLookup.cla(1249682765);
        nameByKey[StorageKeys.StorageKey09] = StringLookup.cla(1249682737);
    }

    public static EndpointKey GetAuthority(ObjectIdentifier id)
    {
        return (EndpointKey)authorityByKey[id];
    }
}

internal sealed class LicenseBase : CopyableValue
{
    private bool initialized;
}
