// Stand-in for the MoPub ads SDK (MoPubAndroid, MoPubManager): logs what is asked; a requested interstitial answers "loaded" on the next frame.
using UnityEngine;

public static class MoPubAndroid
{
	public static void requestInterstitialAd(string adUnitId, string keywords)
	{
		Debug.Log("[MoPub] requestInterstitialAd " + adUnitId);
		MoPubManager.AnswerNextFrame();
	}

	public static void showInterstitialAd(string adUnitId)
	{
		Debug.Log("[MoPub] showInterstitialAd " + adUnitId);
	}
}

public class MoPubManager : MonoBehaviour
{
	public enum INTERSTITIAL_STATES { NotLoaded, Loading, Loaded, Shown }

	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE = INTERSTITIAL_STATES.NotLoaded;

	static MoPubManager instance;
	static bool answerPending;

	// The caller marks the state Loading after the request; the load answer comes on a later frame.
	internal static void AnswerNextFrame()
	{
		answerPending = true;
		if (instance == null) {
			GameObject go = new GameObject("MoPubManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<MoPubManager>();
		}
	}

	void Update()
	{
		if (!answerPending) return;
		answerPending = false;
		if (INTERSTITIAL_AD_STATE != INTERSTITIAL_STATES.Loading) return;
		INTERSTITIAL_AD_STATE = INTERSTITIAL_STATES.Loaded;
		Debug.Log("[MoPub] interstitial loaded");
	}
}
