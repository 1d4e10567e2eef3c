// Stand-in for the product's NAT driver library (a device): its NAT state. No traffic passes
// through this stand-in, so it never nats and holds no sockets to break.
namespace Ixledor.NAT
{
	public static partial class NatControl
	{
		public static bool IsNatting()
		{
			return false;
		}

		public static bool IsModeBridged()
		{
			return false;
		}

		public static void BreakSocketsOnGuid(string guid)
		{
		}
	}
}
