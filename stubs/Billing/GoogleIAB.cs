// Stand-in for the Prime31 Google in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase): logs what is asked; every purchase ends unpaid (cancelled) on the next frame, as the store's answer comes after the request.
using System;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		static GoogleIABManager instance;
		static int pendingFailures;

		internal static void AnswerCancelledNextFrame()
		{
			pendingFailures++;
			if (instance == null) {
				GameObject go = new GameObject("GoogleIABManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GoogleIABManager>();
			}
		}

		void Update()
		{
			for (; pendingFailures > 0; pendingFailures--)
				// 1: the user cancelled.
				if (purchaseFailedEvent != null) purchaseFailedEvent("cancelled", 1);
		}
	}

	public static class GoogleIAB
	{
		public static void purchaseProduct(string sku)
		{
			Debug.Log("[GoogleIAB] purchaseProduct " + sku);
			GoogleIABManager.AnswerCancelledNextFrame();
		}

		public static void consumeProduct(string sku)
		{
			Debug.Log("[GoogleIAB] consumeProduct " + sku);
		}
	}
}
