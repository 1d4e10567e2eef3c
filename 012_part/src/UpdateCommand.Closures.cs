using ServiceComms = Ixledor.ServiceComms.IxledorNOWServiceClient;

// The bodies of UpdateCommand's closures, which the decompiled file lost.
internal sealed partial class UpdateCommand
{
	private sealed partial class ServiceFilterCache
	{
		/// <summary>Keeps the adapters that have an id.</summary>
		public bool HasGuid(ServiceComms.InterfaceData iface)
		{
			return iface != null && !string.IsNullOrEmpty(iface.Guid);
		}

		/// <summary>The adapter's id, the GUID that the settings name it by.</summary>
		public string GetGuid(ServiceComms.InterfaceData iface)
		{
			return iface.Guid;
		}
	}

	private sealed partial class ClientHolder
	{
		public ServiceComms.SharingStatus GetStatus()
		{
			return Client.GetStatus();
		}
	}
}
