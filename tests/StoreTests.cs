/*
 * Exercises the store, its tutorial, the top bar, energy and the one-time offer, starting from a
 * played save in the main menu. Menu seeds preferences through a callback passed to StartPlayed
 * and marks the store tutorial as seen unless told not to. It then waits for the menu and returns
 * the top bar's store. See runs '|'-joined commands followed by show and picks labelled text lines
 * out of the output, while Run's log is searched for purchase and failure messages. Reflection
 * reaches private fields to inspect offer dialogs and to fire the billing success event, and
 * Restart checks what a reload keeps.
 */
using System;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;
using static PreferenceManager;
using static TestGame;

public class StoreTests
{
	const string OpenStore = "tap MainMenu OnStoreButtonPressed";

	// A player past the gameplay tutorial (and, unless told, the store tutorial), in the main menu.
	static StoreScript Menu(Action save = null, bool storeTutorialShown = true)
	{
		// The tutorial flag is set before the caller's save runs, so a save can still change it.
		StartPlayed(() => { if (storeTutorialShown) setStoreTutorialShowin(); if (save != null) save(); });
		Run("wait 0.5");
		return Find<TopBarScript>().Store.GetComponent<StoreScript>();
	}

	static GameObject Go(OneTimeScript offer, string field)
	{
		// GetField returns null for an unknown name, so a renamed field fails here with a
		// NullReferenceException.
		return (GameObject)typeof(OneTimeScript).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(offer);
	}

	// Runs the commands, then shows the screen and returns the texts of the named objects.
	static string[] See(string commands, params string[] names)
	{
		// Commands are split on '|', so no command may contain it. Show comes last, so the texts
		// reflect the state after every command.
		var lines = Run((commands + "|show").Split('|')).Split('\n');
		// Each name takes the first line starting with its name and ': ', without that prefix and
		// without trailing whitespace such as a carriage return. A missing line gives null. For
		// example, 'Current: 70' yields '70'.
		return Array.ConvertAll(names, n => Array.Find(lines, l => l.StartsWith(n + ": "))?.Substring(n.Length + 2).TrimEnd());
	}

	[Fact]
	public void StoreTutorialLeadsThroughGunUpgradeAndAirStrikeOnce()
	{
		Menu(storeTutorialShown: false);
		Run(OpenStore, "wait 0.6");
		var tut = Find<StoreTutorial>();
		Assert.True(tut.welcomeDialog.activeSelf);
		Run("tap StoreTutorial OnWelcomeContinuePressed", "tap StoreTutorial OnUpgradeGuNContinuePressed", "tap Store OnGun1");
		Assert.True(tut.gun1UpgradeArrow.activeSelf);
		// The tutorial moves the player on by turning the next button's collider on and the last one's off.
		Assert.Equal(new[] { false, true }, new[] { tut.g1.collider.enabled, tut.btnUpdate.collider.enabled });
		Run("tap Store OnUpdate");
		Assert.True(tut.powerUpgradePanel.activeSelf);
		Assert.False(tut.btnUpdate.collider.enabled);
		Run("tap Store OnUpdate"); // a second tap upgrades no more
		// The single upgrade spent all the cash and raised gun 1's rate from 70 to 71, the Current
		// and Next values the browse test shows.
		Assert.Equal(new[] { 0, 71 }, new[] { getPlayerCash(), getAirGunRate1() });
		Run("tap StoreTutorial onPowerUpgradeContinuePressed", "tap Store OnNext", "tap Store OnNext");
		Assert.True(tut.selectPowerArrow.activeSelf);
		// The tutorial counts as shown only once the air strike is bought.
		Assert.False(getStoreTutorialShown());
		Run("tap Store OnAirStrike", "tap Store OnUpdate");
		Assert.True(tut.tutorialCompletePanel.activeSelf && getStoreTutorialShown());
		// Coins drop to 0 and air strikes go from 1 to 2, matching the count and the price of 7
		// listed for OnAirStrike in the browse test.
		Assert.Equal(new[] { 0, 2 }, new[] { getPlayerCoins(), GetAirstrikeCount() });
		Run("tap StoreTutorial onCompleteContinue");
		Assert.False(tut.bg.activeSelf);
		Restart();
		Run("wait 0.5", OpenStore, "wait 0.6");
		// After a restart the tutorial stays closed.
		Assert.False(Find<StoreScript>().tutorial.activeSelf);
	}

	[Fact]
	public void BrowseShowsPricesValuesPanelsAndWindows()
	{
		var store = Menu(() => setSelectedArmor(3));
		Assert.Equal(new[] { "Pitsol", "70", "71", "100" }, See(OpenStore + "|wait 0.6", "txtTitle", "Current", "Next", "txtPrice"));
		// Armor 3 maps to index 2 because the array is zero-based.
		Assert.Equal(Constants.ArmorScrollPosition[2], store.armorScrollArea.ScrollY);
		Assert.Equal(new[] { "Buy to Use", "-", "1250" }, See("tap Store OnGun11", "txtItemDetail", "Current", "txtPrice"));
		Assert.True(store.btnBuy.activeSelf);
		// Viewing a locked gun leaves gun 1 equipped.
		Assert.Equal(1, getSelectedGun()); // a locked gun is not equipped
		// Null means a locked armour shows no Current line at all, unlike the '-' shown for a
		// locked gun.
		Assert.Equal(new[] { "Buy to Use", null, "70" }, See("tap Store OnArmor2", "txtItemDetail", "Current", "txtPrice"));
		// Each entry is the tap target followed by the expected Current, Next and price. An empty
		// or missing field leaves two spaces, so 'OnMedKit 0  5' has no Next.
		var shown = new[] { "OnHealth 100 110 50", "OnMedKit 0  5", "OnAirStrike 1  7", "OnXpBooster 1 2 3", "OnCashBooster 1 2 4", "OnAttackBooster 1 3 3" };
		foreach (var item in shown)
			Assert.Equal(item, item.Split(' ')[0] + " " + string.Join(" ", See("tap Store " + item.Split(' ')[0], "Current", "Next", "txtPrice")));
		Run("tap Store OnGunsRight");
		// One step right hides the first gun button, shows the fourth and brings up the left
		// arrow; going left undoes all three.
		Assert.True(!store.GunButtons[0].activeSelf && store.GunButtons[3].activeSelf && store.btnLeft.activeSelf);
		Run("tap Store OnGunsLeft");
		Assert.True(store.GunButtons[0].activeSelf && !store.GunButtons[3].activeSelf && !store.btnLeft.activeSelf);
		Run("tap Store OnNextPressed");
		// Each OnNextPressed moves one section on: guns, then armour, then specials with the Play
		// button.
		Assert.True(store.armorSection.activeSelf && !store.gunSection.activeSelf);
		Run("tap Store OnNextPressed");
		Assert.True(store.specialSection.activeSelf && store.BtnPlay1.activeSelf);
		// From the menu the third Next leaves the store for the level map; Previous takes a step back.
		Run("tap Store OnNext", "tap Store OnNext", "tap Store OnPrevious", "tap Store OnNext");
		Assert.True(store.gameObject.activeSelf);
		Run("tap Store OnNext");
		Assert.True(!store.gameObject.activeSelf && Find<LevelSelection>() != null);
	}

	[Fact]
	public void BuyingGunAndArmorWithCoinsUnlocksSelectsAndSurvivesRestart()
	{
		var store = Menu(() => PlayerPrefs.SetInt("PlayerCoins", 200));
		Run(OpenStore, "wait 0.6", "tap Store OnGun2", "tap Store OnBuy", "tap Store OnArmor2", "tap Store OnBuy");
		// Gun 2 costs 80 coins and armour 2 costs 70: 200 - 80 - 70 = 50, the gem count shown
		// after the restart.
		Assert.Equal(200 - 80 - 70, getPlayerCoins());
		// Index 1 is the second item of each list.
		Assert.False(store.Locks[1].activeSelf || store.ArmorLocks[1].activeSelf);
		Assert.True(store.Selected[1].activeSelf && store.ArmorSelected[1].activeSelf);
		Restart();
		var s = See("wait 0.5|" + OpenStore + "|wait 1.2", "txtGemCount", "txtTitle", "txtItemDetail", "Current");
		store = Find<StoreScript>();
		Assert.Equal(new[] { 2, 2 }, new[] { getSelectedGun(), getSelectedArmor() });
		// Gun 2 stays unlocked while gun 3 is still locked.
		Assert.True(!store.Locks[1].activeSelf && store.Locks[2].activeSelf);
		// After the restart the store opens on the equipped gun 2, with its title text as saved.
		Assert.Equal(new[] { "50", "Assault Rfile", "Upgrade Gun!", "120" }, s);
	}

	[Fact]
	public void UpgradesChargeTheirCurrencyAndShowNewValues()
	{
		Menu(() => { PlayerPrefs.SetInt("PlayerCash", 1000); PlayerPrefs.SetInt("PlayerCoins", 100); });
		// Gun 1's upgrade costs the 100 cash shown before and moves Current from 70 to 71; the
		// next upgrade is priced 200.
		Assert.Equal(new[] { "71", "72", "200" }, See(OpenStore + "|wait 0.6|tap Store OnGun1|tap Store OnUpdate", "Current", "Next", "txtPrice"));
		// Health upgrades for the 50 cash listed in the browse test: 1000 - 100 - 50 = 850, the
		// cash checked below.
		Assert.Equal(new[] { "110", "120", "100" }, See("tap Store OnHealth|tap Store OnUpdate", "Current", "Next", "txtPrice"));
		foreach (var special in new[] { "OnAirStrike", "OnMedKit", "OnXpBooster", "OnCashBooster", "OnAttackBooster" })
			Run("tap Store " + special, "tap Store OnUpdate");
		// The panel still shows the attack booster, the last special upgraded; the wait lets the
		// top bar counters reach their values.
		var s = See("wait 1.1", "txtCashCount", "txtGemCount", "Current", "Next", "txtPrice");
		Assert.Equal(new[] { 850, 78, 2, 1, 2, 2, 3 }, new[] { getPlayerCash(), getPlayerCoins(), // 100 - 7 - 5 - 3 - 4 - 3
			GetAirstrikeCount(), GetMedKitCount(),
			getXpBoosterLevel(), getCashBoosterLevel(), getAttackBoosterLevel() });
		Assert.Equal(new[] { "850", "78", "3", "5", "7" }, s);
	}

	/// <summary>
	/// One case lacks coins for a coin item and the other lacks cash for a cash item; each must
	/// offer a pack of the missing currency.
	/// </summary>
	[Theory]
	[InlineData("OnArmor2", "OnBuy", "coins_pack_75", false)] // 20 coins, 70 asked: 20+30 is not more than 70
	[InlineData("OnHealth", "OnUpdate", "cash_pack_21000", true)]
	public void NotEnoughMoneyOffersThePackAndReopensThePanelUnpaid(string item, string action, string pack, bool cash)
	{
		Menu(() => { PlayerPrefs.SetInt("PlayerCoins", 20); PlayerPrefs.SetInt("PlayerCash", 0); });
		var log = Run(OpenStore, "wait 0.6", "tap Store " + item, "tap Store " + action, "wait 0.1");
		Assert.Contains("purchaseProduct " + pack, log);
		var panel = Find<InAppScreenHandler>();
		// The panel for the missing currency is open and the other one is closed.
		Assert.True(panel.cashPacks.activeSelf == cash && panel.coinPacks.activeSelf != cash);
		// Nothing is charged while the purchase has not completed.
		Assert.Equal(new[] { 20, 0 }, new[] { getPlayerCoins(), getPlayerCash() });
		// The next offer's cancel is answered once, not by every offer's handler.
		log = Run("tap Store " + item, "tap Store " + action, "wait 0.1");
		// Splitting on 'Fail' gives exactly two parts only when the word occurs once in the log.
		Assert.Equal(2, log.Split("Fail").Length);
		// Only a paid purchase credits the pack, and the top bar counts up to it.
		var paid = (Action<GooglePurchase>)typeof(GoogleIABManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		// The delegate is invoked as a successful purchase; if no handler were subscribed the
		// field would be null and this call would throw.
		paid(new GooglePurchase { productId = pack });
		// Coins: 20 + 75 = 95. Cash: 0 + 21000.
		Assert.Equal(cash ? "21000" : "95", See("wait 1.1", cash ? "txtCashCount" : "txtGemCount")[0]);
	}

	[Fact]
	public void TopBarShowsSavedValuesAndPackPanelBackReturns()
	{
		Menu(() => { PlayerPrefs.SetInt("PlayerCash", 1234); PlayerPrefs.SetInt("PlayerCoins", 56); PlayerPrefs.SetInt("PlayerXP", 500);
			PlayerPrefs.SetInt("XpLevel", 2); setEnergy(50); });
		var top = Find<TopBarScript>();
		// Saved XpLevel 2 is shown as 3.
		Assert.Equal(new[] { "1234", "56", "3" }, See("wait 1.1", "txtCashCount", "txtGemCount", "txtLevelCount"));
		Assert.Equal(0.2f, top.xpBar.transform.localScale.x, 3); // (500 - 400) / (900 - 400)
		// Energy 50 out of 100 fills half the bar.
		Assert.Equal(0.5f, top.energyBar.transform.localScale.x, 2);
		Run(OpenStore, "wait 0.6", "tap TopBar OnBuyCoinsCashClicked", "tap TopBar OnBuyCashClicked");
		Assert.True(top.CashCoinsPanel.activeSelf && top.inAppScreen.cashPacks.activeSelf);
		Run("tap TopBar OnBackClicked");
		// Back from the pack panel returns to the store it was opened over and keeps the back
		// button. The next back from the main menu's panel returns to the menu and hides the back
		// button.
		Assert.True(!top.CashCoinsPanel.activeSelf && top.Store.activeSelf && top.btnBack.activeSelf);
		Assert.Equal(Constants.Android_Scene.STORE, Constants.Current_Scene);
		Run("tap TopBar OnBackClicked", "tap TopBar OnBuyCoinClicked");
		Assert.True(top.CashCoinsPanel.activeSelf && top.inAppScreen.coinPacks.activeSelf);
		Run("tap TopBar OnBackClicked");
		Assert.True(top.MainMenu.activeSelf && !top.CashCoinsPanel.activeSelf && !top.btnBack.activeSelf);
		Assert.Equal(Constants.Android_Scene.MENU, Constants.Current_Scene);
	}

	[Fact]
	public void RoundTakesTenEnergyThatRefillsWithTimeAway()
	{
		// 600 s away adds 20; the round's store Play takes 10.
		Menu(() => { setEnergy(50); PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-600).ToBinary().ToString()); });
		Assert.Equal(0.70f, EnergyHandler.Instance.getEnergyInPercent(), 2);
		// The engine's own OnApplicationPause(false) after Awake adds no time away again.
		Run("resume");
		Assert.Equal(0.70f, EnergyHandler.Instance.getEnergyInPercent(), 2);
		Run("wait 3");
		Assert.True(EnergyHandler.Instance.getEnergyInPercent() > 0.7009f); // a second adds 1/30
		Run("tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "tap Store OnBack", "wait 1");
		Assert.Equal(Constants.Android_Scene.GAMEPLAY, Constants.Current_Scene);
		// About 70, plus a few seconds' gain, minus 10. Precision 0 rounds, so a value such as
		// 60.3 still passes.
		Assert.Equal(60f, getEnergy(), 0);
		Restart();
		Run("wait 0.5");
		// After the restart the spent energy stays spent.
		Assert.Equal(0.60f, EnergyHandler.Instance.getEnergyInPercent(), 2);
	}

	[Fact]
	public void LowEnergyWarnsAndItsYesRefillsForTenCoins()
	{
		// Energy 5 is below the 10 a round takes.
		Menu(() => { setEnergy(5); PlayerPrefs.SetInt("PlayerCoins", 12); });
		Run("tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "tap Store OnBack", "wait 1");
		var store = Find<StoreScript>();
		Assert.True(store.EnergyWarningDialog.activeSelf && store.gameObject.activeSelf);
		Run("tap Store EnergyWarningDialogYesButtonCallback");
		// The warning's Yes charges 10 coins (12 - 10 = 2) and fills energy to 100.
		Assert.Equal(new[] { 2f, 100f }, new[] { (float)getPlayerCoins(), getEnergy() });
		Run("tap Store OnBack", "wait 1");
		// Play now leaves the store for gameplay.
		Assert.True(!store.gameObject.activeSelf && Constants.Current_Scene == Constants.Android_Scene.GAMEPLAY);
	}

	[Fact]
	public void OneTimeOfferOnLevelThreeSellsGunThreeAtAQuarter()
	{
		var store = Menu(() => { setLevelNumber(3); PlayerPrefs.SetInt("PlayerCoins", 40); });
		// On level 3 the offer lists gun 3 at 120 and sells it for 30, a quarter of that.
		Assert.Equal(new[] { "120", "30" }, See(OpenStore + "|wait 1.5", "txtOriginalPrice", "txtDiscountedPrice"));
		var offer = store.oneTimeDialog.GetComponent<OneTimeScript>();
		Assert.True(offer.gameObject.activeSelf);
		Run("tap OneTimeOffer OnBuy");
		// 40 - 30 leaves 10 coins, and gun 3 is equipped at once.
		Assert.Equal(new[] { 10, 3 }, new[] { getPlayerCoins(), getSelectedGun() });
		// Locks[2] is gun 3's lock, since the list is zero-based.
		Assert.True(getIsGunUnLocked(3) && Go(offer, "boughtDialog").activeSelf && !store.Locks[2].activeSelf);
		Run("tap OneTimeOffer OnContinue");
		Assert.False(offer.gameObject.activeSelf);
	}

	[Fact]
	public void OneTimeOfferClosesAfterAskingAndIsNotOfferedAgain()
	{
		var offer = Menu(() => setLevelNumber(3)).oneTimeDialog.GetComponent<OneTimeScript>();
		var log = Run(OpenStore, "wait 1.5", "tap OneTimeOffer OnBuy", "wait 0.1");
		// With no coins seeded, Buy requests the coins_pack_30 product and shows the coin panel.
		Assert.Contains("purchaseProduct coins_pack_30", log);
		Assert.True(Go(offer, "CoinBuyPanel").activeSelf);
		Run("tap OneTimeOffer OnClose", "tap OneTimeOffer OnClose");
		// After two closes the coin panel is gone and the warning dialog asks instead.
		Assert.True(Go(offer, "warningDialog").activeSelf && !Go(offer, "CoinBuyPanel").activeSelf);
		Run("tap OneTimeOffer OnCloseYes", "tap OneTimeOffer OnClose", "tap OneTimeOffer OnCloseNo");
		// After Yes, another close and No, the offer is closed, the store stays the current screen
		// and gun 3 stays locked.
		Assert.False(offer.gameObject.activeSelf);
		Assert.Equal(Constants.Android_Scene.STORE, Constants.Current_Scene);
		Assert.False(getIsGunUnLocked(3));
		Restart();
		Run("wait 0.5", OpenStore, "wait 1.5");
		// Once closed, the offer is not shown again after a restart.
		Assert.False(Find<StoreScript>().oneTimeDialog.activeSelf);
	}
}
