/*
 * Abstract two-part key over a Left and a Right Element, whose equality and hash both use the two
 * parts; subclasses supply combining, byte parsing and resolving.
 */
using System;

namespace Ixledor
{
    internal abstract class PairKey
    {
        internal Element Left;
        internal Element Right;

        public abstract ct Combine(jh first, jh second, bool flag);
        public abstract ct FromBytes(byte[] data);
        public abstract Element Resolve(jh key);

        protected PairKey()
        {
        }

        public Element GetLeft()
        {
            return this.Left;
        }

        public Element GetRight()
        {
            return this.Right;
        }

        protected bool IsEqualTo(PairKey other)
        {
            // Left and Right must be non-null here, because Equals is invoked on them.
            return Left.Equals((object)other.Left) && Right.Equals((object)other.Right);
        }

        public override bool Equals(object obj)
        {
            if (obj == (object)this)
            {
                return true;
            }
            PairKey other = obj as PairKey;
            if (other == null)
            {
                return false;
            }
            return this.IsEqualTo(other);
        }

        public override int GetHashCode()
        {
            // XOR is symmetric, so (a, b) and (b, a) share a hash even though they are unequal;
            // Equals then tells them apart.
            return Left.GetHashCode() ^ Right.GetHashCode();
        }
    }
}
