/*
 * Sells coin and cash packs through Google billing. The static constructor attaches the success
 * and failure handlers before any member of the class is first used. Each Purchase_ method picks a
 * product id by index, and showCustomInApp starts that purchase. A success is matched against both
 * id arrays and credited to the saved balance. The product is then consumed and CashPurchased is
 * raised with the amount.
 */
using System;
using UnityEngine;
using Prime31;

/// <summary>
/// In-app packs of coins and cash, bought through Google billing. A bought pack is consumed at
/// once so it can be bought again; its amount is added to the saved balance and CashPurchased
/// reports it. A failed or cancelled purchase raises InAppCanceled.
/// </summary>
public class InAppHandler
{
	/// <summary>
	/// Raised for coin packs too, with the coin amount.
	/// </summary>
	public static event Action<int> CashPurchased;
	public static event Action<bool> AdStatusRecieved;
	public static event Action InAppCanceled;

	// Quantity and product id arrays share indices.
	public static readonly int[] CoinsQuantityArray = { 15, 30, 75, 175, 300, 700 };
	public static readonly string[] CoinsInAppIDArray = { "coins_pack_15", "coins_pack_30", "coins_pack_75", "coins_pack_175", "coins_pack_300", "coins_pack_700" };
	public static readonly int[] CashQuantityArray = { 21000, 45000, 120000, 250000, 550000, 850000 };
	public static readonly string[] CashInAppIDArray = { "cash_pack_21000", "cash_pack_45000", "cash_pack_120000", "cash_pack_250000", "cash_pack_550000", "cash_pack_850000" };

	static InAppHandler()
	{
		// Subscribes once per program run, since a static constructor runs only once.
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
	}

	public static void showCustomInApp(string productId)
	{
		Debug.Log("Purchasing " + productId);
		GoogleIAB.purchaseProduct(productId);
	}

	/// <summary>
	/// The coin methods count from 0 and the cash methods from 1: Purchase_Cash1 uses index 0,
	/// "cash_pack_21000".
	/// </summary>
	public static void Purchase_Coin0() { showCustomInApp(CoinsInAppIDArray[0]); }
	public static void Purchase_Coins1() { showCustomInApp(CoinsInAppIDArray[1]); }
	public static void Purchase_Coins2() { showCustomInApp(CoinsInAppIDArray[2]); }
	public static void Purchase_Coins3() { showCustomInApp(CoinsInAppIDArray[3]); }
	public static void Purchase_Coins4() { showCustomInApp(CoinsInAppIDArray[4]); }
	public static void Purchase_Coins5() { showCustomInApp(CoinsInAppIDArray[5]); }
	public static void Purchase_Cash1() { showCustomInApp(CashInAppIDArray[0]); }
	public static void Purchase_Cash2() { showCustomInApp(CashInAppIDArray[1]); }
	public static void Purchase_Cash3() { showCustomInApp(CashInAppIDArray[2]); }
	public static void Purchase_Cash4() { showCustomInApp(CashInAppIDArray[3]); }
	public static void Purchase_Cash5() { showCustomInApp(CashInAppIDArray[4]); }
	public static void Purchase_Cash6() { showCustomInApp(CashInAppIDArray[5]); }

	private static void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		// IndexOf returns -1 when absent. "cash_pack_120000" gives coinPack -1 and cashPack 2, so
		// 120000 cash is credited.
		int coinPack = Array.IndexOf(CoinsInAppIDArray, purchase.productId);
		int cashPack = Array.IndexOf(CashInAppIDArray, purchase.productId);
		int quantity;
		if (coinPack >= 0)
		{
			quantity = CoinsQuantityArray[coinPack];
			PreferenceManager.incrementPlayerCoins(quantity);
		}
		else if (cashPack >= 0)
		{
			quantity = CashQuantityArray[cashPack];
			PreferenceManager.incrementPlayerCash(quantity);
		}
		else
		{
			Debug.Log("Unknown product " + purchase.productId);
			// An unknown id is neither credited nor consumed, and no event is raised.
			return;
		}
		// Consuming only after the balance is credited lets the same pack be bought again.
		GoogleIAB.consumeProduct(purchase.productId);
		// With no subscribers the event is null and is skipped.
		if (CashPurchased != null)
			CashPurchased(quantity);
	}

	private static void OnPurchaseFailed(string error, int response)
	{
		Debug.Log("Purchase failed: " + error + " (" + response + ")");
		// Raised for every failure, whatever the response code.
		if (InAppCanceled != null)
			InAppCanceled();
	}
}
