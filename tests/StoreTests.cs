using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Prime31;
using UnityEngine;
using Xunit;

public class StoreTests
{
	const string OpenStore = "tap MainMenu OnStoreButtonPressed";

	// A player past the gameplay tutorial (and, unless told, the store tutorial), in the main menu.
	// The harness cannot rerun static constructors (.NET runs each once) and leaves the game's static
	// events, so handlers of earlier tests are dropped here and InAppHandler's billing ones hung again.
	static StoreScript Menu(Action save = null, bool storeTutorialShown = true)
	{
		TestGame.StartPlayed(() => { if (storeTutorialShown) PreferenceManager.setStoreTutorialShowin(); if (save != null) save(); });
		const BindingFlags all = BindingFlags.Static | BindingFlags.NonPublic;
		RuntimeHelpers.RunClassConstructor(typeof(InAppHandler).TypeHandle);
		foreach (var t in new[] { typeof(InAppHandler), typeof(StoreScript), typeof(GoogleIABManager) })
			foreach (var f in t.GetFields(all))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		foreach (var e in new[] { "purchaseSucceededEvent", "purchaseFailedEvent" })
		{
			var ev = typeof(GoogleIABManager).GetEvent(e);
			ev.AddEventHandler(null, Delegate.CreateDelegate(ev.EventHandlerType, typeof(InAppHandler).GetMethod(e == "purchaseFailedEvent" ? "OnPurchaseFailed" : "OnPurchaseSucceeded", all)));
		}
		TestGame.Run("wait 0.5");
		return TestGame.Find<TopBarScript>().Store.GetComponent<StoreScript>();
	}

	static GameObject Go(object owner, string field)
	{
		var v = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
		return v is Component ? ((Component)v).gameObject : (GameObject)v;
	}

	static string Text(string shown, string name)
	{
		foreach (var line in shown.Split('\n'))
			if (line.StartsWith(name + ": ")) return line.Substring(name.Length + 2).TrimEnd();
		return null;
	}

	[Fact]
	public void StoreTutorialLeadsThroughGunUpgradeAndAirStrikeOnce()
	{
		Menu(storeTutorialShown: false);
		TestGame.Run(OpenStore, "wait 0.6");
		var tut = TestGame.Find<StoreTutorial>();
		Assert.True(tut.welcomeDialog.activeSelf);
		TestGame.Run("tap StoreTutorial OnWelcomeContinuePressed", "tap StoreTutorial OnUpgradeGuNContinuePressed", "tap Store OnGun1");
		Assert.True(tut.gun1UpgradeArrow.activeSelf);
		TestGame.Run("tap Store OnUpdate");
		Assert.True(tut.powerUpgradePanel.activeSelf);
		TestGame.Run("tap Store OnUpdate"); // a second tap upgrades no more
		Assert.Equal(0, PreferenceManager.getPlayerCash());
		Assert.Equal(71, PreferenceManager.getAirGunRate1());
		TestGame.Run("tap StoreTutorial onPowerUpgradeContinuePressed", "tap Store OnNext", "tap Store OnNext");
		Assert.True(tut.selectPowerArrow.activeSelf);
		Assert.False(PreferenceManager.getStoreTutorialShown());
		TestGame.Run("tap Store OnAirStrike", "tap Store OnUpdate");
		Assert.True(tut.tutorialCompletePanel.activeSelf);
		Assert.Equal(0, PreferenceManager.getPlayerCoins());
		Assert.Equal(2, PreferenceManager.GetAirstrikeCount());
		Assert.True(PreferenceManager.getStoreTutorialShown());
		TestGame.Run("tap StoreTutorial onCompleteContinue");
		Assert.False(tut.bg.activeSelf);
		TestGame.Restart();
		TestGame.Run("wait 0.5", OpenStore, "wait 0.6");
		Assert.True(TestGame.Find<StoreScript>().gameObject.activeSelf);
		Assert.False(TestGame.Find<StoreScript>().tutorial.activeSelf);
	}

	[Fact]
	public void BrowseShowsPricesValuesPanelsAndWindows()
	{
		var store = Menu(() => PreferenceManager.setSelectedArmor(3));
		var s = TestGame.Run(OpenStore, "wait 0.6", "show");
		Assert.Equal(Constants.ArmorScrollPosition[2], store.armorScrollArea.ScrollY);
		Assert.Equal(new[] { "Pitsol", "70", "71", "100" }, new[] { Text(s, "txtTitle"), Text(s, "Current"), Text(s, "Next"), Text(s, "txtPrice") });
		s = TestGame.Run("tap Store OnGun11", "show");
		Assert.Equal(new[] { "Buy to Use", "-", "1250" }, new[] { Text(s, "txtItemDetail"), Text(s, "Current"), Text(s, "txtPrice") });
		Assert.True(store.btnBuy.activeSelf);
		Assert.Equal(1, PreferenceManager.getSelectedGun()); // a locked gun is not equipped
		s = TestGame.Run("tap Store OnArmor2", "show");
		Assert.Equal(new[] { "Buy to Use", null, "70" }, new[] { Text(s, "txtItemDetail"), Text(s, "Current"), Text(s, "txtPrice") });
		string[] specials = { "OnHealth", "OnMedKit", "OnAirStrike", "OnXpBooster", "OnCashBooster", "OnAttackBooster" };
		string[][] shown = { new[] { "100", "110", "50" }, new[] { "0", null, "5" }, new[] { "1", null, "7" }, new[] { "1", "2", "3" }, new[] { "1", "2", "4" }, new[] { "1", "2", "3" } };
		for (int i = 0; i < specials.Length; i++)
		{
			s = TestGame.Run("tap Store " + specials[i], "show");
			Assert.Equal(shown[i], new[] { Text(s, "Current"), Text(s, "Next"), Text(s, "txtPrice") });
		}
		Assert.False(store.btnLeft.activeSelf && store.GunButtons[3].activeSelf);
		TestGame.Run("tap Store OnGunsRight");
		Assert.True(!store.GunButtons[0].activeSelf && store.GunButtons[3].activeSelf && store.btnLeft.activeSelf);
		TestGame.Run("tap Store OnGunsLeft");
		Assert.True(store.GunButtons[0].activeSelf && !store.GunButtons[3].activeSelf && !store.btnLeft.activeSelf);
		TestGame.Run("tap Store OnNextPressed");
		Assert.True(store.armorSection.activeSelf && !store.gunSection.activeSelf);
		TestGame.Run("tap Store OnNextPressed");
		Assert.True(store.specialSection.activeSelf && store.BtnPlay1.activeSelf);
		// From the menu the third Next leaves the store for the level map; Previous takes a step back.
		TestGame.Run("tap Store OnNext", "tap Store OnNext", "tap Store OnPrevious", "tap Store OnNext");
		Assert.True(store.gameObject.activeSelf);
		TestGame.Run("tap Store OnNext");
		Assert.False(store.gameObject.activeSelf);
		Assert.True(TestGame.Find<LevelSelection>().gameObject.activeSelf);
	}

	[Fact]
	public void BuyingGunAndArmorWithCoinsUnlocksSelectsAndSurvivesRestart()
	{
		var store = Menu(() => PlayerPrefs.SetInt("PlayerCoins", 200));
		TestGame.Run(OpenStore, "wait 0.6", "tap Store OnGun2", "tap Store OnBuy", "tap Store OnArmor2", "tap Store OnBuy");
		Assert.Equal(200 - 80 - 70, PreferenceManager.getPlayerCoins());
		Assert.False(store.Locks[1].activeSelf || store.ArmorLocks[1].activeSelf);
		Assert.True(store.Selected[1].activeSelf && store.ArmorSelected[1].activeSelf);
		TestGame.Restart();
		var s = TestGame.Run("wait 0.5", OpenStore, "wait 1.2", "show");
		store = TestGame.Find<StoreScript>();
		Assert.Equal(2, PreferenceManager.getSelectedGun());
		Assert.Equal(2, PreferenceManager.getSelectedArmor());
		Assert.False(store.Locks[1].activeSelf);
		Assert.True(store.Locks[2].activeSelf);
		Assert.Equal("50", Text(s, "txtGemCount"));
		Assert.Equal(new[] { "Assault Rfile", "Upgrade Gun!", "120" }, new[] { Text(s, "txtTitle"), Text(s, "txtItemDetail"), Text(s, "Current") });
	}

	[Fact]
	public void UpgradesChargeTheirCurrencyAndShowNewValues()
	{
		Menu(() => { PlayerPrefs.SetInt("PlayerCash", 1000); PlayerPrefs.SetInt("PlayerCoins", 100); });
		var s = TestGame.Run(OpenStore, "wait 0.6", "tap Store OnGun1", "tap Store OnUpdate", "show");
		Assert.Equal(new[] { "71", "72", "200" }, new[] { Text(s, "Current"), Text(s, "Next"), Text(s, "txtPrice") });
		s = TestGame.Run("tap Store OnHealth", "tap Store OnUpdate", "show");
		Assert.Equal(new[] { "110", "120", "100" }, new[] { Text(s, "Current"), Text(s, "Next"), Text(s, "txtPrice") });
		foreach (var special in new[] { "OnAirStrike", "OnMedKit", "OnXpBooster", "OnCashBooster", "OnAttackBooster" })
			TestGame.Run("tap Store " + special, "tap Store OnUpdate");
		s = TestGame.Run("wait 1.1", "show");
		Assert.Equal(1000 - 100 - 50, PreferenceManager.getPlayerCash());
		Assert.Equal(100 - 7 - 5 - 3 - 4 - 3, PreferenceManager.getPlayerCoins());
		Assert.Equal(new[] { "850", "78" }, new[] { Text(s, "txtCashCount"), Text(s, "txtGemCount") });
		Assert.Equal(new[] { 2, 1, 2, 2, 3 }, new[] { PreferenceManager.GetAirstrikeCount(), PreferenceManager.GetMedKitCount(),
			PreferenceManager.getXpBoosterLevel(), PreferenceManager.getCashBoosterLevel(), PreferenceManager.getAttackBoosterLevel() });
		Assert.Equal(new[] { "3", "5", "7" }, new[] { Text(s, "Current"), Text(s, "Next"), Text(s, "txtPrice") });
	}

	[Theory]
	[InlineData("OnArmor2", "OnBuy", "coins_pack_75", false)] // 20 coins, 70 asked: 20+30 is not more than 70
	[InlineData("OnHealth", "OnUpdate", "cash_pack_21000", true)]
	public void NotEnoughMoneyOffersThePackAndReopensThePanelUnpaid(string item, string action, string pack, bool cash)
	{
		Menu(() => { PlayerPrefs.SetInt("PlayerCoins", 20); PlayerPrefs.SetInt("PlayerCash", 0); });
		var log = TestGame.Run(OpenStore, "wait 0.6", "tap Store " + item, "tap Store " + action, "wait 0.1");
		Assert.Contains("purchaseProduct " + pack, log);
		var panel = TestGame.Find<InAppScreenHandler>();
		Assert.True(panel.gameObject.activeSelf);
		Assert.True(panel.cashPacks.activeSelf == cash && panel.coinPacks.activeSelf != cash);
		Assert.Equal(new[] { 20, 0 }, new[] { PreferenceManager.getPlayerCoins(), PreferenceManager.getPlayerCash() });
		// Only a paid purchase credits the pack, and the top bar counts up to it.
		var paid = (Action<GooglePurchase>)typeof(GoogleIABManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		paid(new GooglePurchase { productId = pack });
		var s = TestGame.Run("wait 1.1", "show");
		Assert.Equal(cash ? "21000" : "95", Text(s, cash ? "txtCashCount" : "txtGemCount"));
	}

	[Fact]
	public void TopBarShowsSavedValuesAndPackPanelBackReturns()
	{
		Menu(() => { PlayerPrefs.SetInt("PlayerCash", 1234); PlayerPrefs.SetInt("PlayerCoins", 56); PlayerPrefs.SetInt("PlayerXP", 500);
			PlayerPrefs.SetInt("XpLevel", 2); PreferenceManager.setEnergy(50); });
		var top = TestGame.Find<TopBarScript>();
		var s = TestGame.Run("wait 1.1", "show");
		Assert.Equal(new[] { "1234", "56", "3" }, new[] { Text(s, "txtCashCount"), Text(s, "txtGemCount"), Text(s, "txtLevelCount") });
		Assert.Equal(0.2f, top.xpBar.transform.localScale.x, 3); // (500 - 400) / (900 - 400)
		Assert.Equal(0.5f, top.energyBar.transform.localScale.x, 2);
		TestGame.Run(OpenStore, "wait 0.6", "tap TopBar OnBuyCoinsCashClicked", "tap TopBar OnBuyCashClicked");
		Assert.True(top.CashCoinsPanel.activeSelf && top.inAppScreen.cashPacks.activeSelf);
		TestGame.Run("tap TopBar OnBackClicked");
		Assert.False(top.CashCoinsPanel.activeSelf);
		Assert.True(top.Store.activeSelf && top.btnBack.activeSelf);
		Assert.Equal(Constants.Android_Scene.STORE, Constants.Current_Scene);
		TestGame.Run("tap TopBar OnBackClicked", "tap TopBar OnBuyCoinClicked");
		Assert.True(top.CashCoinsPanel.activeSelf && top.inAppScreen.coinPacks.activeSelf);
		TestGame.Run("tap TopBar OnBackClicked");
		Assert.True(top.MainMenu.activeSelf && !top.CashCoinsPanel.activeSelf && !top.btnBack.activeSelf);
		Assert.Equal(Constants.Android_Scene.MENU, Constants.Current_Scene);
	}

	[Fact]
	public void RoundTakesTenEnergyThatRefillsWithTimeAway()
	{
		// 600 s away adds 20; the round's store Play takes 10.
		Menu(() => { PreferenceManager.setEnergy(50); PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-600).ToBinary().ToString()); });
		Assert.Equal(0.70f, EnergyHandler.Instance.getEnergyInPercent(), 2);
		TestGame.Run("wait 3");
		Assert.True(EnergyHandler.Instance.getEnergyInPercent() > 0.7009f); // a second adds 1/30
		TestGame.Run("tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "tap Store OnBack", "wait 1");
		Assert.Equal(Constants.Android_Scene.GAMEPLAY, Constants.Current_Scene);
		Assert.Equal(60f, PreferenceManager.getEnergy(), 0);
		TestGame.Restart();
		TestGame.Run("wait 0.5");
		Assert.Equal(0.60f, EnergyHandler.Instance.getEnergyInPercent(), 2);
	}

	[Fact]
	public void LowEnergyWarnsAndItsYesRefillsForTenCoins()
	{
		Menu(() => { PreferenceManager.setEnergy(5); PlayerPrefs.SetInt("PlayerCoins", 12); });
		TestGame.Run("tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "tap Store OnBack", "wait 1");
		var store = TestGame.Find<StoreScript>();
		Assert.True(store.EnergyWarningDialog.activeSelf && store.gameObject.activeSelf);
		TestGame.Run("tap Store EnergyWarningDialogYesButtonCallback");
		Assert.Equal(new[] { 2f, 100f }, new[] { (float)PreferenceManager.getPlayerCoins(), PreferenceManager.getEnergy() });
		TestGame.Run("tap Store OnBack", "wait 1");
		Assert.False(store.gameObject.activeSelf);
		Assert.Equal(Constants.Android_Scene.GAMEPLAY, Constants.Current_Scene);
	}

	[Fact]
	public void OneTimeOfferOnLevelThreeSellsGunThreeAtAQuarter()
	{
		var store = Menu(() => { PreferenceManager.setLevelNumber(3); PlayerPrefs.SetInt("PlayerCoins", 40); });
		var s = TestGame.Run(OpenStore, "wait 1.5", "show");
		var offer = store.oneTimeDialog.GetComponent<OneTimeScript>();
		Assert.True(offer.gameObject.activeSelf);
		Assert.Equal(new[] { "120", "30" }, new[] { Text(s, "txtOriginalPrice"), Text(s, "txtDiscountedPrice") });
		TestGame.Run("tap OneTimeOffer OnBuy");
		Assert.Equal(10, PreferenceManager.getPlayerCoins());
		Assert.True(PreferenceManager.getIsGunUnLocked(3) && Go(offer, "boughtDialog").activeSelf && !store.Locks[2].activeSelf);
		Assert.Equal(3, PreferenceManager.getSelectedGun());
		TestGame.Run("tap OneTimeOffer OnContinue");
		Assert.False(offer.gameObject.activeSelf);
	}

	[Fact]
	public void OneTimeOfferClosesAfterAskingAndIsNotOfferedAgain()
	{
		var offer = Menu(() => PreferenceManager.setLevelNumber(3)).oneTimeDialog.GetComponent<OneTimeScript>();
		var log = TestGame.Run(OpenStore, "wait 1.5", "tap OneTimeOffer OnBuy", "wait 0.1");
		Assert.Contains("purchaseProduct coins_pack_30", log);
		Assert.True(Go(offer, "CoinBuyPanel").activeSelf);
		TestGame.Run("tap OneTimeOffer OnClose", "tap OneTimeOffer OnClose");
		Assert.True(Go(offer, "warningDialog").activeSelf && !Go(offer, "CoinBuyPanel").activeSelf);
		TestGame.Run("tap OneTimeOffer OnCloseYes", "tap OneTimeOffer OnClose", "tap OneTimeOffer OnCloseNo");
		Assert.False(offer.gameObject.activeSelf);
		Assert.Equal(Constants.Android_Scene.STORE, Constants.Current_Scene);
		Assert.False(PreferenceManager.getIsGunUnLocked(3));
		TestGame.Restart();
		TestGame.Run("wait 0.5", OpenStore, "wait 1.5");
		Assert.False(TestGame.Find<StoreScript>().oneTimeDialog.activeSelf);
	}
}
