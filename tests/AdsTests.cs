/*
 * Drives the game through TestGame scripts and checks the lines it prints to the console for ad,
 * analytics and push calls. Count matches whole log lines. Log captures output of code run outside
 * TestGame.Run. Raise fires an SDK class's private static event, so the game's handlers run as if
 * the SDK had called back. The ad test runs three rounds in order, and each round's assertions
 * rest on state the round before left, such as MoPub's loaded interstitial.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Apprentice.AppFireworks;
using UnityEngine;
using Xunit;

// Ads, analytics and the push service as the game's own code reaches them.
public class AdsTests
{
	/// <summary>
	/// Steps from a fresh start into a round: one second of menu, Play, the level button, then
	/// three seconds of waiting. The first test reuses it without its opening wait.
	/// </summary>
	static readonly string[] ToRound = { "wait 1", "tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 3" };
	/// <summary>
	/// Closes the store, waits, accepts the TotalUnitsDialogue and then lets 45 s pass with no
	/// input. By then the first test expects the round to have ended as LEVEL FAILED.
	/// </summary>
	static readonly string[] PlayUntilFailed = { "tap Store OnBack", "wait 3", "tap TotalUnitsDialogue onYes", "wait 45" };

	static void Played()
	{
		TestGame.StartPlayed(() => PreferenceManager.setStoreTutorialShowin());
	}

	/// <summary>
	/// Counts lines equal to the whole text, with a trailing carriage return allowed. Multiline
	/// makes ^ and $ match at line breaks, and Escape keeps brackets such as [MoPub] literal. So
	/// "[Tapdaq] LoadCP 1" does not match a line "[Tapdaq] LoadCP 12".
	/// </summary>
	static int Count(string log, string line)
	{
		return Regex.Matches(log, "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;
	}

	// What the game logs while a stand-in's event is raised (as the SDK would) or the app quits.
	static string Log(Action a)
	{
		var w = new StringWriter();
		var console = Console.Out;
		Console.SetOut(w);
		// The console is put back in finally, so an action that throws does not leave later output
		// going into this writer.
		try { a(); } finally { Console.SetOut(console); }
		return w.ToString();
	}

	static void Raise(Type sdk, string name, params object[] args)
	{
		// Reads the SDK class's non-public static delegate field by name. A null value means no
		// handler is subscribed and nothing runs. A wrong name makes GetField return null, and the
		// call then throws.
		var handlers = (Delegate)sdk.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		if (handlers != null) handlers.DynamicInvoke(args);
	}

	[Fact]
	public void RoundRequestsOneInterstitialAndTheResultScreenShowsIt()
	{
		// Log captures what starting the game prints, so the counts below cover launch as well as
		// the first round.
		var round1 = Log(Played) + TestGame.Run(ToRound);
		foreach (var placement in new[] { AdManager.PH_GAMELAUNCH, AdManager.PH_MAINMENU, AdManager.PH_STOREOPEN })
			Assert.Equal(1, Count(round1, "[Upsight] content " + placement));
		Assert.Equal(1, Count(round1, "[Tapdaq] HideMainmenuCP"));
		Assert.Equal(1, Count(round1, "[Tapdaq] LoadCP 1"));
		Assert.Equal(1, Count(round1, "[MoPub] requestInterstitialAd " + AdManager.MP_AllInterstitial));
		// The interstitial requested in round one has loaded by the end of that round; the next
		// two rounds rely on this.
		Assert.Equal(MoPubManager.INTERSTITIAL_STATES.Loaded, MoPubManager.INTERSTITIAL_AD_STATE);

		// Leaving the round unshown keeps the loaded ad: the next round asks for none.
		var round2 = TestGame.Run(new[] { "tap Hud onPauseYes", "wait 1" }.Concat(ToRound.Skip(1)).Concat(PlayUntilFailed).ToArray());
		// The second round leaves the first through the pause menu, plays again without the
		// opening wait and idles until it fails. It asks for no new interstitial while one is
		// loaded, and shows Tapdaq's and Upsight's content but not MoPub's.
		Assert.Equal("LEVEL FAILED", TestGame.Find<LevelCompleteFailScript>().Title.text);
		Assert.Equal(0, Count(round2, "[MoPub] requestInterstitialAd " + AdManager.MP_AllInterstitial));
		Assert.Equal(1, Count(round2, "[Tapdaq] ShowCP"));
		Assert.Equal(1, Count(round2, "[Upsight] content " + AdManager.PH_LEVELCOMPLETE));
		Assert.Equal(0, Count(round2, "[MoPub] showInterstitialAd " + AdManager.MP_AllInterstitial));

		// Retry shows the loaded ad once; the next round then requests a new one.
		var round3 = TestGame.Run("tap LevelCompleteFail OnRetry", "wait 5");
		// Within five seconds of the retry, the loaded ad is shown and a replacement is requested,
		// and the game is back in the Gameplay scene.
		Assert.Equal(1, Count(round3, "[MoPub] showInterstitialAd " + AdManager.MP_AllInterstitial));
		Assert.Equal(1, Count(round3, "[MoPub] requestInterstitialAd " + AdManager.MP_AllInterstitial));
		Assert.Equal(Constants.SceneName.Gameplay, Application.loadedLevelName);
	}

	[Fact]
	public void DesignEventsCarryThePathOnceEachThroughOneKeptManager()
	{
		var log = Log(() => TestGame.Start()) + TestGame.Run(ToRound);
		// Keeps the text after the 23-character prefix "[GameAnalytics] design ": 15 characters
		// for the bracketed tag, 6 for the word design and 2 spaces.
		var events = log.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("[GameAnalytics] design ")).Select(l => l.Substring(23)).ToArray();
		const string path = "SplashStart:PlayButton:LevelScreen:Level1:LoadingStart";
		// The first nine design events must come in exactly this order. The path grows by one step
		// per screen and is then repeated with :LoadingEnd appended. A duplicated event would
		// shift the sequence and fail the match.
		Assert.Equal(new[] { "SplashStart", "Play", "SplashStart:PlayButton", "SplashStart:PlayButton:LevelScreen",
			"SplashStart:PlayButton:LevelScreen:Level1", "Level1", path, path + ":LoadingEnd", "Level1:Start" }, events.Take(9));
		// Only one GAManager may exist after the scene changes.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GAManager)));
	}

	[Fact]
	public void OneTimeOfferShortOfCoinsOffersTheFirstPackThatCovers()
	{
		// The offer price is 30 coins (120 at 75% off); with none the need is 30: the 30 pack.
		TestGame.StartPlayed(() => { PreferenceManager.setStoreTutorialShowin(); PreferenceManager.setLevelNumber(3); PreferenceManager.decrementPlayerCoins(PreferenceManager.getPlayerCoins()); });
		// The setup zeroes the coins by subtracting the current balance. OnBuy on the offer must
		// then log a purchase of the 30 pack and one Promo:BuyCoins30 design event.
		var log = TestGame.Run("wait 1", "tap MainMenu OnStoreButtonPressed", "wait 2", "tap OneTimeOffer OnBuy", "wait 1");
		Assert.Equal(1, Count(log, "Purchasing coins_pack_30"));
		Assert.Equal(1, Count(log, "[GameAnalytics] design Promo:BuyCoins30"));
		Assert.Equal(0, PreferenceManager.getPlayerCoins());
		Assert.False(PreferenceManager.getIsGunUnLocked(3));
	}

	[Fact]
	public void FailedAppTrackerModuleFallsBackToAnAppFireworksAdWhoseFlagFollowsIt()
	{
		// The session's module fails to load, uncached: one fallback ad, which fails to load too.
		TestGame.Start();
		var log = TestGame.Run("wait 2");
		// Within two seconds of a plain start, the session starts once and the module failure is
		// logged once, with False as its last value. The fallback ad is then created and loaded
		// once each, and LEADBOLT:ADDCLOSE appears once.
		Assert.Equal(1, Count(log, "[AppTracker] startSession YOUR_APPTRACKER_API_KEY"));
		Assert.Equal(1, Count(log, "ModuleFailed - going to load Appfireworks:default,no fill,False"));
		Assert.Equal(1, Count(log, "[AppFireworks] createAdWithSectionId YOUR_SECTION_ID " + AdControllerAndroid.TYPE_DISPLAY));
		Assert.Equal(1, Count(log, "[AppFireworks] loadAd"));
		Assert.Equal(1, Count(log, "LEADBOLT:ADDCLOSE"));
		Assert.False(Constants.isShowingLeadbolt);
		// A module that failed while caching gets no fallback.
		Assert.DoesNotContain("[AppFireworks]", Log(() => Raise(typeof(AppTrackerAndroid), "onModuleFailedEvent", "menu", "no fill", true)));
		// Each closing event is tried after a fresh onAdLoadedEvent. Loading sets
		// Constants.isShowingLeadbolt, and closing, clicking and failing must each clear it again.
		foreach (var end in new[] { "onAdClosedEvent", "onAdClickedEvent", "onAdFailedEvent" })
		{
			Raise(typeof(AdControllerAndroid), "onAdLoadedEvent");
			Assert.True(Constants.isShowingLeadbolt);
			Raise(typeof(AdControllerAndroid), end);
			Assert.False(Constants.isShowingLeadbolt);
		}
	}

	[Fact]
	public void PushServiceIsToldTheEnergyRefillTimeOnPauseAndQuit()
	{
		const string api = "AndroidJavaClass: com.velmevo.fuelPushManager.MainActivity.";
		TestGame.Start(() => PreferenceManager.setEnergy(50));
		// With energy set to 50 before the start, the first second already sends appExit once,
		// with -5000 as its first argument. The second argument is 86400 in every call checked
		// here.
		Assert.Equal(1, Count(TestGame.Run("wait 1"), api + "appExit(-5000, 86400)"));
		var push = TestGame.Find<FuelPushServiceHandler>();

		// A second copy (the first scene built again) destroys itself; the kept one stays.
		UnityEngine.Object.Instantiate(push.gameObject);
		TestGame.Run("wait 0.1");
		// After 0.1 s only one FuelPushServiceHandler remains, and push still compares unequal to
		// null, so the copy is the one that went.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(FuelPushServiceHandler)));
		Assert.True(push != null);

		// The remaining time in whole milliseconds, truncated by the cast: 1450.25 s gives
		// 1450250. The range keeps it between 1400 and 1500 s, and both pause and quit must send
		// this exact value.
		int ms = (int)(EnergyHandler.REMAINING_TIME_IN_SECONDS * 1000);
		Assert.InRange(ms, 1400000, 1500000);
		Assert.Equal(1, Count(TestGame.Run("pause"), api + "appExit(" + ms + ", 86400)"));
		// Resuming stops the service instead of sending a time.
		Assert.Equal(1, Count(TestGame.Run("resume"), api + "StopService()"));
		Assert.Equal(1, Count(Log(() => Engine.Quit()), api + "appExit(" + ms + ", 86400)"));

		// Full energy: pausing asks for no reminder time, quitting sends 0.
		TestGame.Start();
		TestGame.Run("wait 1");
		// After a fresh start with untouched energy, pausing sends -2000 and quitting sends 0, in
		// place of the remaining time sent while energy was short.
		Assert.Equal(1, Count(TestGame.Run("pause"), api + "appExit(-2000, 86400)"));
		Assert.Equal(1, Count(Log(() => Engine.Quit()), api + "appExit(0, 86400)"));
	}
}
