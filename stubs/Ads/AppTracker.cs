// Stand-in for the AppTracker and AppFireworks ads SDKs (AppTrackerAndroid, Apprentice.AppFireworks.AdControllerAndroid): log what is asked; there is no ad, so a started session answers on the next frame as a module that failed to load and was not cached, and a display ad load answers failed.
using System;
using UnityEngine;

public static class AppTrackerAndroid
{
	public static event Action<string> onModuleClosedEvent;
	public static event Action<string, string, bool> onModuleFailedEvent;
	public static event Action<string> onModuleLoadedEvent;
	public static event Action<string> onModuleCachedEvent;

	public static void startSession(string apiKey)
	{
		Debug.Log("[AppTracker] startSession " + apiKey);
		GameObject go = new GameObject("AppTrackerSession");
		UnityEngine.Object.DontDestroyOnLoad(go);
		go.AddComponent<Session>();
	}

	// The caller listens to the events after startSession, so the answer comes on a later frame.
	class Session : MonoBehaviour
	{
		void Update()
		{
			if (onModuleFailedEvent != null) onModuleFailedEvent("default", "no fill", false);
			Destroy(gameObject);
		}
	}
}

namespace Apprentice.AppFireworks
{
	public static class AdControllerAndroid
	{
		public const int TYPE_DISPLAY = 0;

		public static event Action onAdLoadedEvent;
		public static event Action onAdClosedEvent;
		public static event Action onAdClickedEvent;
		public static event Action onAdFailedEvent;

		public static void createAdWithSectionId(string sectionId, int adType)
		{
			Debug.Log("[AppFireworks] createAdWithSectionId " + sectionId + " " + adType);
		}

		public static void loadAd()
		{
			Debug.Log("[AppFireworks] loadAd");
			if (onAdFailedEvent != null) onAdFailedEvent();
		}
	}
}
