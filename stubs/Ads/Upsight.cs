// Stand-in for the Upsight ads manager component: logs each content placement it is asked to show; no ads are shown. Kept across scene loads, as the manager is.
using UnityEngine;

public class UpsightAdmanager : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void ShowContent(string placement)
	{
		Debug.Log("[Upsight] content " + placement);
	}
}
