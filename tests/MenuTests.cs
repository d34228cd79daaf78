/*
 * Drives the game through TestGame commands (tap, key, wait, show) from the first scene into the
 * main menu and its level map, and checks the loaded scene, Constants.Current_Scene, active
 * objects and logs. ToMenu starts a game and captures whatever the start writes to the console. It
 * then adds the output of a short wait, so a caller can search one string for early log lines. The
 * tests share static state such as Constants flags, PreferenceManager values and Engine.Quitting,
 * so each test begins with Start, Fresh or ToMenu, and StartTests.cs turns off parallel runs for
 * the assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// Starts the game (what the first scene logs included) and waits for the main menu.
	static string ToMenu(Action save = null)
	{
		// Whatever Start writes to the console is caught here. The finally puts the previous
		// writer back even if Start throws, so later output still reaches the test host.
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try { TestGame.Start(save); }
		finally { Console.SetOut(console); }
		// The StringWriter turns into its text in this concatenation. The 0.3 s wait is what
		// FirstSceneLoadsMenus needs for Menus to load.
		return log + TestGame.Run("wait 0.3");
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so null means the object is inactive or absent.
	/// </summary>
	static GameObject Active(string name) { return GameObject.Find(name); }

	[Fact]
	public void StartLogsSplashLoadsMenusAndSlidesTheBottomBarIn()
	{
		string log = ToMenu();
		// Carriage returns are dropped so the match holds with either line ending.
		Assert.Contains("[GameAnalytics] design SplashStart\n", log.Replace("\r", ""));
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.Equal(Constants.Android_Scene.MENU, Constants.Current_Scene);
		var bar = TestGame.Find<MainMenu>().BootomBar;
		// Right after the menu opens, the bar is still away from its first target; two seconds
		// later it has arrived.
		Assert.NotEqual(bar.positionTarget[0], bar.transform.localPosition);
		TestGame.Run("wait 2");
		Assert.Equal(bar.positionTarget[0], bar.transform.localPosition);
	}

	// The top bar counts the player's level up from 0 over 0.2 s when the menu opens.
	[Fact]
	public void TopBarCountsTheLevelUpWhenTheMenuOpens()
	{
		// Saved level 9 must end up shown as 10, one above the stored value.
		TestGame.Start(() => PlayerPrefs.SetInt("XpLevel", 9));
		var shown = new System.Collections.Generic.List<string>();
		// Fifteen frames of about 1/30 s span 0.5 s, which is longer than the 0.2 s count-up. At
		// least four distinct texts prove the level counted up instead of jumping.
		for (int f = 0; f < 15; f++)
		{
			var m = Regex.Match(TestGame.Run("wait 0.0333", "show"), @"txtLevelCount: (\d+)");
			if (m.Success) shown.Add(m.Groups[1].Value);
		}
		Assert.True(shown.Distinct().Count() >= 4, string.Join(",", shown));
		Assert.Equal("10", shown.Last());
	}

	// Level 1: no earlier slot; 17 wraps onto slot 2; 30 wraps onto 0, which stands for slot 15.
	[Theory]
	[InlineData(1, 0)]
	[InlineData(17, 1)]
	[InlineData(30, 14)]
	public void LevelMapEnablesOnlyTheSavedLevelsSlot(int level, int slot)
	{
		ToMenu(() => PreferenceManager.setLevelNumber(level));
		TestGame.Run("tap MainMenu OnPlayButtonPressed", "wait 0.5");
		var map = TestGame.Find<LevelSelection>();
		Assert.True(map.gameObject.activeSelf);
		Assert.NotNull(Active("btnBack"));
		Assert.Equal(Constants.Android_Scene.LEVELSELECT, Constants.Current_Scene);
		for (int i = 0; i < 15; i++)
		{
			// Only the saved slot is clickable. It and the earlier slots get sprite 16, and later
			// ones get 14. For level 17 (slot 1), slots 0 and 1 show 16, and only slot 1 has its
			// collider on.
			Assert.Equal(i == slot, map.levels[i].GetComponent<Collider>().enabled);
			Assert.Equal(i <= slot ? 16 : 14, map.levels[i].GetComponent<tk2dSprite>().spriteId);
		}
		Assert.True(map.Dot.activeSelf);
		Assert.Same(map.levels[slot].transform, map.Dot.transform.parent);
	}

	// Escape goes through GameState, the top bar's back button through TopBarScript.
	[Theory]
	[InlineData("key Escape")]
	[InlineData("tap TopBar OnBackClicked")]
	public void BackOnTheLevelMapReturnsToTheMainMenu(string back)
	{
		ToMenu();
		TestGame.Run("tap MainMenu OnPlayButtonPressed", back, "wait 0.1");
		Assert.Null(Active("LevelSelect"));
		Assert.NotNull(Active("MainMenu"));
		Assert.Equal(Constants.Android_Scene.MENU, Constants.Current_Scene);
		// Back on the map must not quit, unlike back on the main menu.
		Assert.False(Engine.Quitting);
		// The map opens and closes again with the references GameState kept.
		TestGame.Run("tap MainMenu OnPlayButtonPressed", back, "wait 0.1");
		Assert.Null(Active("LevelSelect"));
		Assert.Equal(Constants.Android_Scene.MENU, Constants.Current_Scene);
	}

	[Fact]
	public void TopBarBackIsIgnoredOnTheMapWhenNotReachedFromTheMenu()
	{
		ToMenu();
		TestGame.Run("tap MainMenu OnPlayButtonPressed");
		// The flag is cleared after the map opens, so the top bar's back button finds a map that
		// was not reached from the menu.
		Constants.LevelSwitchFromMenu = false;
		TestGame.Run("tap TopBar OnBackClicked", "wait 0.1");
		Assert.NotNull(Active("LevelSelect"));
		Assert.Equal(Constants.Android_Scene.LEVELSELECT, Constants.Current_Scene);
	}

	[Fact]
	public void LevelButtonShowsLoadingProgressThenLoadsTheRound()
	{
		ToMenu();
		// Set beforehand so the level button can be seen resetting it to zero.
		Constants.kill_count_soldier = 5;
		string log = TestGame.Run("tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton");
		Assert.Equal(0, Constants.kill_count_soldier);
		var shown = new System.Collections.Generic.List<int>();
		// Stops once Gameplay is loaded, or after ten steps of about 0.034 s.
		for (int f = 0; f < 10 && Application.loadedLevelName != Constants.SceneName.Gameplay; f++)
		{
			// The back key is ignored while loading.
			string step = TestGame.Run("key Escape", "wait 0.034", "show");
			log += step;
			var m = Regex.Match(step, @"LOADING (\d+) %");
			if (m.Success) shown.Add(int.Parse(m.Groups[1].Value));
			// Whenever the show output names LoadingScene, the current scene must be LOADING at
			// that step.
			if (step.Contains("scene: LoadingScene")) Assert.Equal(Constants.Android_Scene.LOADING, Constants.Current_Scene);
		}
		Assert.False(Engine.Quitting);
		Assert.Equal(Constants.SceneName.Gameplay, Application.loadedLevelName);
		Assert.True(shown.Distinct().Count() >= 2, string.Join(",", shown));
		// The percentages never go down: the list equals itself sorted.
		Assert.Equal(shown.OrderBy(n => n), shown);
		Assert.Contains("design SplashStart:PlayButton:LevelScreen:Level1:LoadingStart", log);
	}

	[Fact]
	public void SignInSavesLoginLoadsAchievementsAndHidesTheButton()
	{
		ToMenu();
		Assert.NotNull(Active("SigIn_Btn"));
		string log = TestGame.Run("tap MainMenu OnLoginPressed", "tap MainMenu OnLeaderBoardPressed", "tap MainMenu OnAchievementsPressed");
		Assert.Contains("Social: load achievements", log);
		Assert.Null(Active("SigIn_Btn"));
		Assert.Contains("Social: show leaderboard", log);
		Assert.Contains("Social: show achievements", log);
		// HasLogIn is still true after Restart, so the login was stored and not just kept for this
		// run.
		TestGame.Restart();
		Assert.True(PreferenceManager.HasLogIn);
	}

	[Fact]
	public void BackOnTheMainMenuQuitsTheProgram()
	{
		TestGame.Fresh();
		var console = Console.Out;
		var input = Console.In;
		var output = new StringWriter();
		Console.SetOut(output);
		// Program.Main reads these commands from standard input, one per line. Escape on the main
		// menu must end the run with exit code 0 before any scene line is printed.
		Console.SetIn(new StringReader("wait 0.3\nkey Escape\nwait 0.1\nshow\n"));
		int code;
		try { code = Program.Main(); }
		finally { Console.SetOut(console); Console.SetIn(input); }
		Assert.Equal(0, code);
		Assert.True(Engine.Quitting);
		Assert.DoesNotContain("scene:", output.ToString());
	}
}
