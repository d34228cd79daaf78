using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Result screens and pause: level complete and failed, level up, rate us, next level, retry, pause.
public class ResultTests
{
	// From the main menu into level 1's waves, with the store's Play and the mission intro's onYes.
	static void Round(Action save = null)
	{
		TestGame.Round(save);
		TestGame.Run("tap TotalUnitsDialogue onYes");
	}

	static GameObject Obj(string name)
	{
		return Engine.AllObjects.First(g => g.name == name);
	}

	static LevelCompleteFailScript Result { get { return Obj("LevelCompleteFail").GetComponent<LevelCompleteFailScript>(); } }

	// Plays until the result screen opens (at most 120 s): the first `kills` units that come are
	// hit hard enough to die (what a gun hit does), the others are left to fire at the player.
	internal static void PlayToResult(int kills)
	{
		for (int t = 0; t < 600 && !Obj("LevelCompleteFail").activeSelf; t++)
		{
			TestGame.Run("wait 0.2");
			foreach (var e in GameObject.FindGameObjectsWithTag("enemy").Select(g => g.GetComponent<EnemyScript>()))
				if (kills > 0 && e.health > 0) { e.setDamage(100000); kills--; }
		}
		Assert.True(Obj("LevelCompleteFail").activeSelf);
	}

	[Fact]
	public void LevelCompleteShowsKillsRewardsAndLevelUp()
	{
		Round(() => PreferenceManager.updatePlayerXP(50));
		PlayToResult(100);
		Assert.Equal("8/8", Result.EnemyScoreText.text);
		Assert.Equal("0/0", Result.TankScoreText.text);
		Assert.Equal("0/0", Result.BossSocreText.text);
		Assert.True(Result.winMedal.activeSelf);
		Assert.False(Result.btnRetry.activeSelf);
		// Kill bonus 8 x 5..6 plus stage cash 0.5..0.7 x 80; coins from health, plus 1 for the level up.
		int cash = int.Parse(Result.CashText.text), coins = int.Parse(Result.CoinsText.text);
		Assert.InRange(cash, 80, 104);
		Assert.InRange(coins, 1, 2);
		Assert.Equal(100 + cash, PreferenceManager.getPlayerCash());
		Assert.Equal(7 + coins + 1, PreferenceManager.getPlayerCoins());
		Assert.Equal(2, PreferenceManager.getLevelNumber());
		Assert.Equal(130, PreferenceManager.getPlayerXP());
		Assert.Equal(1, PreferenceManager.getXpLevel());
		Assert.True(Result.levelUpScreen.activeSelf);
		Assert.Equal("1", Result.txtLevelCount.text);
		Assert.False(Result.rateUs.gameObject.activeSelf);
		TestGame.Run("tap levelUpScreen OnYes", "wait 1.5");
		Assert.False(Result.levelUpScreen.activeSelf);
	}

	[Fact]
	public void NextContinuesToTheNextSectionWithTheNextLevel()
	{
		Round();
		PlayToResult(100);
		TestGame.Run("wait 1", "tap LevelCompleteFail OnNext", "wait 3.5");
		Assert.False(Obj("LevelCompleteFail").activeSelf);
		Assert.True(Result.LevelMap.activeSelf);
		TestGame.Run("tap LevelSelect onLevelButton", "wait 1");
		Assert.False(Result.LevelMap.activeSelf);
		Assert.True(Result.hud.store.gameObject.activeSelf);
		Assert.Equal(60, TestGame.Find<PlayerScript>().transform.position.x, 1);
		Assert.False(Obj("SpawnManager0").activeSelf);
		// The timed level's intro shows its time alone, not the kill count of the level before.
		var intro = TestGame.Run("tap Store OnBack", "wait 4", "show");
		Assert.Contains("totalTime: ", intro);
		Assert.DoesNotContain("totalEnemies: ", intro);
		var output = TestGame.Run("tap TotalUnitsDialogue onYes", "wait 8", "show");
		Assert.Contains("txtLvl: 2", output);
		Assert.Contains("TotalEnemiesinLevel6", output);
		Assert.Contains(GameObject.FindGameObjectsWithTag("enemy"), e => e.transform.position.x > 40);
		Assert.Equal(Constants.MissionType.Timed, Constants.currentMissionType);
	}

	// Health 2 and armour 5: the second unit's shots end the round.
	[Fact]
	public void FailedRoundRetriesWithEnergyAndPaysOnlyItsOwnKills()
	{
		Round(() => { PreferenceManager.UpdatePlayerHealth(-98); PreferenceManager.upgradeXpBoosterLevel(1); });
		PlayToResult(1);
		Assert.Equal("LEVEL FAILED", Result.Title.text);
		// XP for the one kill, not for the units spawned: 10, and a fifth more at XP booster level 2.
		Assert.Equal(12, PreferenceManager.getPlayerXP());
		Assert.True(Result.btnRetry.activeSelf);
		Assert.False(Result.btnContinue.activeSelf);
		Assert.Equal("0", Result.CoinsText.text);
		int cash = int.Parse(Result.CashText.text);
		Assert.InRange(cash, 5, 6);
		Assert.Equal("1/8", Result.EnemyScoreText.text);
		TestGame.Run("wait 4");
		Assert.Equal(0, Time.timeScale);
		float energy = EnergyHandler.Instance.getEnergyInPercent() * 100;
		TestGame.Run("tap LevelCompleteFail OnRetry", "wait 0.1");
		Assert.Equal(energy - 10, PreferenceManager.getEnergy(), 3);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		TestGame.Run("wait 5", "tap Store OnBack", "wait 4", "tap TotalUnitsDialogue onYes");
		Assert.Equal("enemy shooter", Application.loadedLevelName);
		PlayToResult(0);
		Assert.Equal("0", Result.CashText.text);
		Assert.Equal(100 + cash, PreferenceManager.getPlayerCash());
	}

	[Fact]
	public void RetryWithoutEnergyGoesToMenus()
	{
		Round(() => PreferenceManager.setEnergy(15));
		PlayToResult(0);
		float energy = PreferenceManager.getEnergy();
		TestGame.Run("tap LevelCompleteFail OnRetry", "wait 0.1");
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.Equal(energy, PreferenceManager.getEnergy(), 2);
	}

	[Fact]
	public void RateUsOpensOnEveryThirdResultUnlessRated()
	{
		foreach (bool rated in new[] { false, true })
		{
			Round(() => { PreferenceManager.UpdatePlayerHealth(-98); PreferenceManager.incrementXpLevel(); PreferenceManager.HasRatedUs = rated; });
			for (int i = 1; i <= 3; i++)
			{
				PlayToResult(0);
				Assert.Equal(i == 3 && !rated, Result.rateUs.gameObject.activeSelf);
				if (i < 3) TestGame.Run("tap LevelCompleteFail OnRetry", "wait 5", "tap Store OnBack", "wait 4", "tap TotalUnitsDialogue onYes");
			}
			TestGame.Run("tap rateUs OnYes");
			Assert.False(Result.rateUs.gameObject.activeSelf);
			Assert.True(PreferenceManager.HasRatedUs);
		}
	}

	[Fact]
	public void EscapePausesAndPauseButtonsResumeOrQuit()
	{
		Round();
		var hud = TestGame.Find<HudScript>();
		TestGame.Run("wait 2", "key Escape", "wait 0.1");
		float at = Time.time;
		TestGame.Run("wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(at, Time.time);
		Assert.True(hud.pausePanel.activeSelf);
		Assert.False(hud.hudItems.activeSelf);
		TestGame.Run("tap Hud onPauseNo", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.False(hud.pausePanel.activeSelf);
		Assert.True(hud.hudItems.activeSelf);
		Assert.Equal("enemy shooter", Application.loadedLevelName);
		TestGame.Run("key Escape", "wait 0.1", "tap Hud onPauseYes", "wait 0.5");
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EscapeOnTheResultScreenGoesToMenusWithTimeRunning()
	{
		Round(() => PreferenceManager.UpdatePlayerHealth(-98));
		PlayToResult(0);
		TestGame.Run("wait 4");
		Assert.Equal(0, Time.timeScale);
		TestGame.Run("key Escape", "wait 0.5");
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}
}
