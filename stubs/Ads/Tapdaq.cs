// Stand-in for the Tapdaq ads manager: logs what is asked; no ads are shown.
using UnityEngine;

public static class TapdaqAdManagerU4
{
	public static void LoadCP(int level) { Debug.Log("[Tapdaq] LoadCP " + level); }
	public static void ShowCP() { Debug.Log("[Tapdaq] ShowCP"); }
	public static void HideMainmenuCP() { Debug.Log("[Tapdaq] HideMainmenuCP"); }
}
