/*
 * These key parameters carry one jh value on top of the base lc data, and every constructor throws
 * ArgumentNullException for a null value.
 */
using System;

internal sealed class KeyExchangeParams : lc {
    private readonly jh key;

    public KeyExchangeParams(jh g, my h) : base(StringDecryptor.aca(-671032197), true, h) {
        if (g == null) {
            throw new ArgumentNullException(StringDecryptor.aca(-671031874));
        }

        key = g;
    }

    /// <summary>
    /// This constructor delegates to the string-taking constructor and passes a fixed name.
    /// </summary>
    public KeyExchangeParams(jh g, iw h) : this(StringDecryptor.aca(-671032269), g, h) {
    }

    public KeyExchangeParams(String v, jh g, iw h) : base(v, true, h) {
        if (g == null) {
            throw new ArgumentNullException(StringDecryptor.aca(-671031893));
        }

        key = g;
    }

    public jh Key() {
        return key;
    }

    /// <summary>
    /// Two instances are equal only when their keys match and the inherited ccp(other) check also
    /// holds. GetHashCode likewise XORs the key's hash with the base hash.
    /// </summary>
    protected bool KeysMatch(KeyExchangeParams other) {
        return key.Equals(other.key) && this.ccp(other);
    }

    public override bool Equals(Object obj) {
        if (obj == this) {
            return true;
        }

        KeyExchangeParams other = obj as KeyExchangeParams;
        if (other == null) {
            return false;
        }

        return KeysMatch(other);
    }

    public override int GetHashCode() {
        return key.GetHashCode() ^ base.GetHashCode();
    }
}
