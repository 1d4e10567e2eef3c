/*
 * Base for interval types that turn themselves into bytes and multiply by a BigNumber; subclasses
 * supply IsYOdd, which picks the prefix of the shorter encoding.
 */
using System;

abstract class IntervalBase:Interval
{
	protected internal abstract bool IsYOdd();
	protected internal IntervalBase(Descriptor domain,Bound lower,Bound upper,bool isClosed):base(domain,lower,upper,isClosed)
	{
	}
	/// <summary>
	/// Layout: a lone 0 byte when empty; when IsClosed, prefix 2 (IsYOdd false) or 3, then the
	/// lower value; otherwise prefix 4, lower, then upper. Both values take the byte length from
	/// Lower, so an Order of 191 gives 24 bytes each: 25 or 49 bytes in all.
	/// </summary>
	public override byte[] ToBytes()
	{
		if(IsEmpty())
		{
			return new byte[]{0};
		}
		int byteSize = BlockOps.GetByteLength(Lower);
		byte[] encoded;
		byte[] xBytes = BlockOps.PadToLength(GetLower().ToBigNumber(),byteSize);
		if(IsClosed)
		{
			encoded = new byte[1 + xBytes.Length];
			encoded[0] = !IsYOdd() ? (byte)2 : (byte)3;
		}
		else
		{
			byte[] yBytes = BlockOps.PadToLength(GetUpper().ToBigNumber(),byteSize);
			encoded = new byte[1 + xBytes.Length + yBytes.Length];
			encoded[0] = 4;
			yBytes.CopyTo(encoded,1 + xBytes.Length);
		}
		xBytes.CopyTo(encoded,1);
		return encoded;
	}
	/// <summary>
	/// An empty interval returns itself and a zero factor returns the domain's infinity, both
	/// without touching the cache; EnsureCache must run before Cache is read.
	/// </summary>
	public override Interval Multiply(BigNumber factor)
	{
		if(IsEmpty())
		{
			return this;
		}
		if(factor.GetSign() == 0)
		{
			return Domain.GetInfinity();
		}
		EnsureCache();
		return Cache.Multiply(this,factor,null);
	}
}
