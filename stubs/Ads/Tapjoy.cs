// Stand-in for the Tapjoy SDK: logs the connect request.
using UnityEngine;

public static class TapjoyPlugin
{
	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		Debug.Log("[Tapjoy] RequestTapjoyConnect " + appId);
	}
}
