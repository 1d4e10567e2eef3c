/// <summary>
/// Sampler built from bytes and the suite role's bit length, keeping the owning CipherSuite.
/// </summary>
internal sealed class OwnedCursor : Sampler {
    private readonly CipherSuite owner;

    public OwnedCursor(CipherSuite suite, ByteSet bytes) : base(bytes, suite.GetRole().BitLength()) {
        owner = suite;
    }

    public CipherSuite Owner() {
        return owner;
    }
}
