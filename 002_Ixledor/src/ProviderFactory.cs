/*
 * Each CreateProvider call builds a new pd from the result of the stored ct's
 * __nd7dc9c3537e32632816f2548().
 */
using System.Security.Cryptography.X509Certificates;

internal sealed class ProviderFactory : ho {
    private readonly ct privateKey;

    public ProviderFactory(ct privateKey) {
        this.privateKey = privateKey;
    }

    public override ox CreateProvider() {
        return new pd(privateKey.__nd7dc9c3537e32632816f2548());
    }
}
