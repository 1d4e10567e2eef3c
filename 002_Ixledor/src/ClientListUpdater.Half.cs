using System.Collections.Generic;
using Ixledor.Library.Threading;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>The members of ClientListUpdater that its other file calls.</summary>
internal sealed partial class ClientListUpdater
{
    /// <summary>Each client's box, by MAC address.</summary>
    private readonly Dictionary<string, ClientStatusBox> SuperTooltipBackup = new Dictionary<string, ClientStatusBox>();

    /// <summary>A known client's box follows its state and usage; a new client gets a box.</summary>
    private void ServiceEventUpdateClientsList(IxledorNOWClientData[] clients)
    {
        using (new SmartLock("ClientListUpdater", IxledorCloudClientSyncRoot, 5000))
        {
            foreach (IxledorNOWClientData client in clients ?? new IxledorNOWClientData[0])
            {
                if (SuperTooltipBackup.ContainsKey(client.MacString))
                {
                    LMUpdateUserState(client);
                    LMUpdateUserUsage(client);
                }
                else
                {
                    LMRefreshUser(client);
                }
            }
        }
    }
}
