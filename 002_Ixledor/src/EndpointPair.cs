/*
 * Holds a private and a public cc value; the constructor rejects a private one whose aep() is true
 * or a public one whose aep() is false, and First and Second return them.
 */
using System;

internal sealed class EndpointPair {
    private readonly cc publicKey;
    private readonly cc privateKey;

    public EndpointPair(cc privateKey, cc publicKey) {
        if (privateKey.aep()) {
            throw new ArgumentException(StringDecryptor.aca(-671031422), StringDecryptor.aca(-671031314));
        }

        if (!publicKey.aep()) {
            throw new ArgumentException(StringDecryptor.aca(-671031333), StringDecryptor.aca(-671031354));
        }

        this.privateKey = privateKey;
        this.publicKey = publicKey;
    }

    public cc Second() {
        return publicKey;
    }

    public cc First() {
        return privateKey;
    }
}
