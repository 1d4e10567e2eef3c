/*
 * Produces and checks a pair of jh values for a message, using key parameters and a random source
 * that Initialize sets. Initialize must run first, and the role matters. Encrypt casts keyParams
 * to KeyExchangeParams, which requires initiator true. Verify casts it to y, which requires
 * initiator false. Both methods take p from keyParams.ccp().dki() and turn the message into a jh
 * with MessageToInteger.
 */
using System;

internal sealed class BlindingProtocol : ce {
    private lc keyParams;
    private kc random;

    public BlindingProtocol() {
    }

    private jh MessageToInteger(jh p, byte[] tag) {
        // At most p.bur() / 8 leading bytes are used. If bur() gives 256, a 40-byte message is cut
        // to its first 32 bytes.
        return new jh(1, tag, 0, Math.Min(tag.Length, p.bur() / 8));
    }

    public jh[] Encrypt(byte[] message) {
        jh p = keyParams.ccp().dki();
        jh k;
        jh r;
        jh s;
        jh tag = MessageToInteger(p, message);
        k = null;
        s = null;
        // Draws fresh r until r compares below p and both r and k pass dlp() != 0, and restarts the whole draw while s
        // fails it.
        do {
            r = null;
            for (;;) {
                r = new jh(p.bur(), random);
                if (r.dlp() != 0 && r.dlc(p) < 0 && (k = keyParams.ccp().bis().__ndab5d400fb1736e4c893cf31(r).dhb()
                                           .__n9c77613e0f1c1e89a71cac37().bux(p)).dlp() != 0) {
                    break;
                }
            }

            jh e = ((KeyExchangeParams)keyParams).Key();
            s = r.buy(p).buz(tag.buq(e.buz(k))).bux(p);
        } while (s.dlp() == 0);

        return new jh[] { k, s };
    }

    public void Initialize(bool initiator, t theirKey) {
        if (initiator) {
            // A ck wrapper supplies both the random source, through dgx(), and the inner key,
            // through agc(). Any other key gets a new kc as its random source.
            if (theirKey is ck) {
                ck cryptoKeyParameter = (ck)theirKey;
                random = cryptoKeyParameter.dgx();
                theirKey = cryptoKeyParameter.agc();
            } else {
                random = new kc();
            }

            if (!(theirKey is KeyExchangeParams)) {
                throw new dd(StringDecryptor.aca(-671032775));
            }

            keyParams = (KeyExchangeParams)theirKey;
        } else {
            if (!(theirKey is y)) {
                throw new dd(StringDecryptor.aca(-671032809));
            }

            keyParams = (y)theirKey;
        }
    }

    public bool Verify(byte[] message, jh r, jh s) {
        jh p = keyParams.ccp().dki();
        // Before any arithmetic, this rejects an r or s whose dlp() is below 1 or that does not
        // compare below p.
        if (r.dlp() < 1 || s.dlp() < 1 || r.dlc(p) >= 0 || s.dlc(p) >= 0) {
            return false;
        }

        jh tag = MessageToInteger(p, message);
        jh w = s.buy(p);
        jh u1 = tag.buz(w).bux(p);
        jh t = r.buz(w).bux(p);
        ct A = keyParams.ccp().bis();
        ct B = ((y)keyParams).tl();
        jh v = PointMultiplier.Combine(A, u1, B, t).dhb().__n9c77613e0f1c1e89a71cac37().bux(p);
        return v.Equals(r);
    }
}
