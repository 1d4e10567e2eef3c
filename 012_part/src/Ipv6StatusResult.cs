/// <summary>The IPv6 routing status: whether routing and stealth mode are on, and the bridge's status text.</summary>
internal sealed class Ipv6StatusResult
{
	public bool routed;
	public bool stealth;
	public string bridgeStatus;

	public static object Create(bool routed, bool stealth, string bridgeStatus)
	{
		return new Ipv6StatusResult { routed = routed, stealth = stealth, bridgeStatus = bridgeStatus };
	}
}
