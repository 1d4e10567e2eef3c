using Ixledor.ServiceComms.IxledorNOWServiceClient;

// The bodies of ServiceHelpers' closures, which the decompiled file lost.
static partial class ServiceHelpers
{
    private sealed partial class Holder
    {
        /// <summary>Parses a gaming-mode value: one of the mode words, in its stored spelling, or null.</summary>
        public string ParseGamingMode(string a)
        {
            return MatchIgnoreCase(a, new string[] { StringTable.yv(2140611434), StringTable.yv(2140611358), StringTable.yv(2140611331), StringTable.yv(2140611381), StringTable.yv(2140611391) });
        }
    }

    private sealed partial class PredicateState
    {
        /// <summary>
        /// Ends the wait after a start: when sharing runs, or when the service stopped again after
        /// it was seen busy (the last result then says why).
        /// </summary>
        public bool IsStartDone(SharingStatus status, int attempt)
        {
            if (status == SharingStatus.SHARING)
            {
                return true;
            }
            if (status != SharingStatus.STOPPED)
            {
                Flag = true;
                return false;
            }
            return Flag;
        }
    }
}
