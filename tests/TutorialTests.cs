using System.Linq;
using UnityEngine;
using Xunit;

// The first level of a new player: the gameplay tutorial (TutorialScript), run with typed commands.
public class TutorialTests
{
	const string GaPath = "Play:Level1:DefendContinue:CrosshairContinue:FireContinue:FireEnemy1:FireEnemy2"
		+ ":ShootLeftContinue:AirStrike:Crouch:StandUp:FireEnemy:GreatJob";

	static string ToRound()
	{
		return TestGame.Run("wait 1", "tap MainMenu OnPlayButtonPressed", "wait 1", "tap LevelSelect onLevelButton", "wait 5");
	}

	static int Kills { get { return 8 - LMC.g_enemyUnitsRemaining; } }

	// Holds fire until the tutorial has counted this many kills (at most 20 s); returns the log.
	static string FireUntil(int kills)
	{
		var log = TestGame.Run("tap PlayerCamera onDown");
		for (int i = 0; i < 80 && Kills < kills; i++) log += TestGame.Run("wait 0.25");
		return log + TestGame.Run("tap PlayerCamera onUp");
	}

	// What the player sees of the tutorial: paused or running, the dialogs and arrows on screen,
	// the HUD buttons that take a touch.
	static string State(TutorialScript t)
	{
		var shown = new[] { t.bg, t.welcomeDialog, t.moveDialog, t.fireDialogue, t.moveLeftDialog, t.airstrikeDialog,
			t.crouchDialogue, t.crouchUpDialogue, t.tutorialCompleteDialog, t.FireArrow, t.airstrikeArrow, t.crouchArrow };
		var buttons = new[] { t.btnFire, t.btnAirstrike, t.courchBtn, t.btnInVul, t.btnMines, t.btnLaser, t.btnHealthUp };
		return (Methods.isPaused() ? "paused" : "run") + "|" + string.Join(" ", shown.Where(g => g.activeSelf).Select(g => g.name))
			+ "|" + string.Join(" ", buttons.Where(b => b.collider.enabled).Select(b => b.name));
	}

	[Fact]
	public void TutorialRunsStepByStepToLevelComplete()
	{
		TestGame.Start();
		var log = ToRound();
		var t = TestGame.Find<TutorialScript>();
		var player = TestGame.Find<PlayerScript>();
		Assert.Equal("run|welcomeDialog|", State(t));
		log += TestGame.Run("key Escape", "wait 0.1");
		Assert.False(TestGame.Find<HudScript>().pausePanel.activeSelf);
		log += TestGame.Run("tap TutorialPanel OnWelcomeContinuePressed", "wait 3.1");
		Assert.Equal("paused|bg moveDialog|", State(t));
		log += TestGame.Run("tap TutorialPanel OnTouchContinuePressed");
		Assert.Equal("run||", State(t));
		log += TestGame.Run("wait 2.6");
		Assert.Equal("paused|bg fireDialogue|", State(t));
		log += TestGame.Run("tap TutorialPanel OnFireContinuePressed");
		Assert.Equal("run|FireArrow|FireButton", State(t));
		// The HUD is up, without the round's opening dialog of a played level.
		Assert.True(player.HUDItems.activeSelf);
		Assert.False(player.TotalUnitsDialogue.activeSelf);
		log += FireUntil(1);
		Assert.Equal("run||FireButton", State(t));
		log += TestGame.Run("wait 1.1") + FireUntil(2) + TestGame.Run("wait 1.1");
		Assert.Equal("paused|bg moveLeftDialog|FireButton", State(t));
		// The third comes in to the left: the player turns to it.
		log += TestGame.Run("tap TutorialPanel moveLeftShootDialogContinue", "touch Touchpad -21.8 0", "wait 1.1");
		Assert.Equal("run||FireButton", State(t));
		log += FireUntil(3) + TestGame.Run("touch Touchpad 21.8 0", "wait 5.1");
		Assert.Equal("paused|bg airstrikeDialog|FireButton", State(t));
		log += TestGame.Run("tap TutorialPanel OnAirstrikeContinuePressed");
		Assert.Equal("paused|airstrikeArrow|FireButton btnAirstrike", State(t));
		log += TestGame.Run("tap Hud OnAirStrikePressed");
		Assert.Equal("run||FireButton", State(t));
		Assert.Equal(0, PreferenceManager.GetAirstrikeCount());
		for (int i = 0; i < 40 && Kills < 6; i++) log += TestGame.Run("wait 0.25");
		Assert.Equal(6, Kills);
		log += TestGame.Run("wait 6.1");
		Assert.Equal("paused|bg crouchDialogue|FireButton courchBtn", State(t));
		log += TestGame.Run("tap TutorialPanel OnCrouchContinuePressed");
		Assert.Equal("paused|crouchArrow|FireButton courchBtn", State(t));
		log += TestGame.Run("tap Hud onCrouch");
		Assert.Equal("run||FireButton", State(t));
		// The two last units cannot be hurt until the player stands up again.
		var aimed = TestGame.Run("tap PlayerCamera onDown", "wait 2", "show", "wait 2", "tap PlayerCamera onUp", "wait 1.1");
		Assert.Contains("crosshair: Soldier(Clone)", aimed);
		Assert.Equal(6, Kills);
		Assert.Equal("paused|bg crouchUpDialogue|FireButton courchBtn", State(t));
		log += TestGame.Run("tap TutorialPanel OnCrouchUpContinuePressed");
		Assert.Equal("paused|crouchArrow|FireButton courchBtn", State(t));
		log += TestGame.Run("tap Hud onCrouch");
		Assert.Equal("run||FireButton", State(t));
		log += FireUntil(7) + TestGame.Run("touch Touchpad 11.3 0") + FireUntil(8);
		Assert.False(PreferenceManager.getGameTutorialShowin());
		log += TestGame.Run("wait 3.1");
		Assert.Equal("paused|bg tutorialCompleteDialog|FireButton", State(t));
		Assert.True(PreferenceManager.getGameTutorialShowin());
		Assert.Equal(8, Constants.totalSpawn);
		// The units fired at the player all along, and did no harm.
		Assert.Equal(PreferenceManager.getPlayeHealth(), player.getHealth());
		log += TestGame.Run("tap TutorialPanel onTutorialContinuePressed");
		Assert.Equal("run||FireButton btnAirstrike courchBtn btnInVul btnMines btnLaser btnHealthUp", State(t));
		var result = TestGame.Find<HudScript>().levelFailComplete.gameObject;
		log += TestGame.Run("wait 1.9");
		Assert.False(result.activeSelf);
		log += TestGame.Run("wait 0.2", "show");
		Assert.True(result.activeSelf);
		Assert.Contains("EnemyScoreText: 8/8", log);
		Assert.Contains("[GameAnalytics] design " + GaPath + "\n", log.Replace("\r", ""));
		Assert.Equal(2, PreferenceManager.getLevelNumber());

		// The next start skips the tutorial: the store opens, then the level's own round.
		TestGame.Restart();
		ToRound();
		var hud = TestGame.Find<HudScript>();
		Assert.True(hud.store.gameObject.activeSelf);
		Assert.False(hud.TutorialPanel.activeSelf);
		TestGame.Run("tap Store startLevelCode", "wait 2.5");
		Assert.True(hud.player.TotalUnitsDialogue.activeSelf);
		TestGame.Run("tap TotalUnitsDialogue onYes", "wait 4");
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("enemy"));
		Assert.False(hud.TutorialPanel.activeSelf);
	}
}
