/*
 * Pairs an inner IKeyHandler with a ContextInfo partner. Both must be non-null when constructed,
 * are fixed afterwards, and are handed back unchanged by the two getters.
 */
using System;

internal sealed class ChainedHandle : IKeyHandler {
    private readonly IKeyHandler inner;
    private readonly ContextInfo partner;

    public ChainedHandle(IKeyHandler inner, ContextInfo partner) {
        if(inner == null) {
            throw new ArgumentNullException("inner");
        }
        if(partner == null) {
            throw new ArgumentNullException("partner");
        }
        this.inner = inner;
        this.partner = partner;
    }

    public IKeyHandler GetInner() {
        return inner;
    }

    public ContextInfo GetPartner() {
        return partner;
    }
}
