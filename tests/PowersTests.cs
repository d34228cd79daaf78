using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The HUD's power buttons and crouch behind the barricade, pressed in a round of level 1.
public class PowersTests
{
	static HudScript hud;
	static PlayerScript player;

	// From the menu into a round: level 1, store closed, mission dialog dismissed, enemies coming.
	static void Round(Action save = null)
	{
		TestGame.Round(save);
		TestGame.Run("tap TotalUnitsDialogue onYes", "wait 2");
		hud = TestGame.Find<HudScript>();
		player = TestGame.Find<PlayerScript>();
	}

	// The power the HUD spends on its buttons (kept in no text on screen).
	static float Power()
	{
		return (float)typeof(HudScript).GetField("currentPower", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hud);
	}

	static float Armor() { return hud.PowerBar.transform.localScale.x; }
	static float Health() { return hud.HealthBar.transform.localScale.x; }

	// Plays on until the condition holds (at most the given seconds).
	static void Until(Func<bool> done, float seconds = 30)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) TestGame.Run("wait 0.1");
		Assert.True(done());
	}

	static GameObject[] Live<T>() where T : Component
	{
		return Engine.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<T>() != null).ToArray();
	}

	[Fact]
	public void AirStrikeDropsBombsThatHitEnemiesInReach()
	{
		// Levels 1 and 2 won and continued: the strike is in the third section (x = 120), where no
		// frame of the jet's flight ends within 0.2 of the player's z.
		Round(() => PreferenceManager.IsEnemey1 = true);
		for (int level = 1; level < 3; level++)
		{
			ResultTests.PlayToResult(100);
			TestGame.Run("wait 1", "tap LevelCompleteFail OnNext", "wait 3.5", "tap LevelSelect onLevelButton", "wait 1", "tap Store OnBack", "wait 4", "tap TotalUnitsDialogue onYes", "wait 2");
		}
		Assert.Equal(120, player.transform.position.x, 1);
		var strike = TestGame.Find<AirStrikeScript>();
		Assert.Contains("airstrikeCount: 0", TestGame.Run("tap Hud OnAirStrikePressed", "show"));
		Assert.Equal(0, PreferenceManager.GetAirstrikeCount());
		Assert.Equal(67, Power());
		Assert.True(strike.jet.activeSelf);
		Until(() => Live<AirStrikeBomb>().Length == 10, 3);
		// An enemy stands where the first bomb will land.
		var bomb = Live<AirStrikeBomb>()[0].transform;
		var enemy = GameObject.FindGameObjectWithTag("enemy").GetComponent<EnemyScript>();
		float before = enemy.health;
		Until(() => bomb.position.y < player.transform.position.y + 2, 3);
		enemy.transform.position = new Vector3(bomb.position.x, enemy.transform.position.y, bomb.position.z);
		Until(() => Live<AirStrikeBomb>().All(b => !b.GetComponent<Renderer>().enabled), 2);
		// A blast meets the enemy on a frame after it goes off.
		TestGame.Run("wait 0.1");
		foreach (var b in Live<AirStrikeBomb>())
		{
			Assert.InRange(b.transform.position.y, player.transform.position.y - 1.5f, player.transform.position.y + 0.5f);
			Assert.True(b.GetComponent<AirStrikeBomb>().particles.collider.enabled);
		}
		Assert.Equal(30 + 5, Constants.AIRSTRIKE_DAMAGE);
		float taken = before - enemy.health;
		Assert.True(taken > 0 && taken % 35 < 0.01f, "took " + taken);
		// The jet flies off; with no air strike left the button does nothing.
		TestGame.Run("wait 5");
		Assert.False(strike.jet.activeSelf);
		Assert.Contains("airstrikeCount: 0", TestGame.Run("tap Hud OnAirStrikePressed", "wait 1", "show"));
		Assert.False(strike.jet.activeSelf);
		Assert.Equal(67, Power());
	}

	[Fact]
	public void AirStrikeBombsGoOffOnASlowPhonesLongFrames()
	{
		Round();
		TestGame.Run("tap Hud OnAirStrikePressed");
		// Frames of 1/15 s: a bomb falls 2 units in each, more than the 1 unit about the player's height.
		for (int f = 0; f < 150 && Live<AirStrikeBomb>().Length == 0; f++) Engine.Step(1f / 15);
		Assert.Equal(10, Live<AirStrikeBomb>().Length);
		for (int f = 0; f < 75; f++) Engine.Step(1f / 15);
		Assert.Empty(Live<AirStrikeBomb>());
	}

	[Fact]
	public void LaserMissileHomesOnAnEnemyAndBlastsIt()
	{
		TestGame.StartPlayed();
		TestGame.Run("wait 1", "tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "tap Store startLevelCode", "wait 3");
		hud = TestGame.Find<HudScript>();
		// No enemy on the field yet: nothing is fired.
		TestGame.Run("tap Hud OnLaserMissilePressed");
		Assert.Empty(Live<LaserMissile>());
		Assert.Equal(100, Power());
		TestGame.Run("tap TotalUnitsDialogue onYes", "wait 2");
		Assert.Contains("txtEnemyCount: 8", TestGame.Run("tap Hud OnLaserMissilePressed", "show"));
		Assert.Equal(67, Power());
		Assert.Equal(100 + 5, Constants.LASER_DAMAGE);
		var missile = Live<LaserMissile>().Single().GetComponent<LaserMissile>();
		Assert.Equal("P_Explosion", missile.collider.name);
		Until(() => missile.collider.enabled, 10);
		var hit = GameObject.FindGameObjectsWithTag("enemy").OrderBy(e => Vector3.Distance(e.transform.position, missile.transform.position)).First();
		Assert.True(Vector3.Distance(hit.transform.position, missile.transform.position) <= 2.5f);
		TestGame.Run("wait 0.1");
		Assert.Equal(50.4f - 105, hit.GetComponent<EnemyScript>().health, 2);
		Assert.Contains("txtEnemyCount: 7", TestGame.Run("wait 1.5", "show"));
		Assert.Empty(Live<LaserMissile>());
	}

	[Fact]
	public void MinesHitTheEnemyThatWalksOnThemAndAreClearedOnReset()
	{
		Round();
		TestGame.Run("tap Hud OnMinesPressed");
		Assert.Equal(67, Power());
		var mines = Live<MineItemScript>().Select(g => g.GetComponent<MineItemScript>()).ToArray();
		Assert.Equal(3, mines.Length);
		Assert.All(mines, m => { Assert.Equal("Mine", m.name); Assert.Equal(12, m.Damage); });
		// Enemies walk in over the mines' line; the first one that steps on a mine takes its damage.
		Until(() => FindEnemies().Any(e => e.health < 50), 30);
		Assert.Equal(50.4f - 12, FindEnemies().Min(e => e.health), 2);
		TestGame.Run("wait 1.1");
		Assert.Equal(2, Live<MineItemScript>().Length);
		TestGame.Run("tap Hud OnMinesPressed");
		Assert.Equal(5, Live<MineItemScript>().Length);
		Assert.Equal(34, Power());
		TestGame.Run("tap Hud resetPowers", "wait 0.1");
		Assert.Empty(Live<MineItemScript>());
	}

	static EnemyScript[] FindEnemies()
	{
		return GameObject.FindGameObjectsWithTag("enemy").Select(g => g.GetComponent<EnemyScript>()).ToArray();
	}

	[Fact]
	public void MinesCostTheirOwnPower()
	{
		// From cash booster level 13 the mines cost 99: after them no shield can be paid for.
		Round(() => PlayerPrefs.SetInt("CashBoosterLevel", 13));
		TestGame.Run("tap Hud OnMinesPressed", "tap Hud OnInvulPressed", "wait 2.1");
		Assert.Equal(3, Live<MineItemScript>().Length);
		Assert.Equal(1, Power());
		Assert.Equal(Vector3.zero, player.shield.transform.localScale);
		TestGame.Run("tap Hud OnMinesPressed");
		Assert.Equal(3, Live<MineItemScript>().Length);
		// The laser missile costs what the mines do.
		TestGame.Run("tap Hud OnPowerUpBtnPressed", "tap Hud OnLaserMissilePressed");
		Assert.Single(Live<LaserMissile>());
		Assert.Equal(1, Power());
	}

	[Fact]
	public void ShieldKeepsEnemyFireOffForXpBoosterLevelPlusOneSeconds()
	{
		Round(() => PlayerPrefs.SetInt("XpBoosterLevel", 3));
		Assert.Equal(Vector3.zero, player.shield.transform.localScale);
		Until(() => Armor() < 1);
		TestGame.Run("tap Hud OnInvulPressed", "tap Hud OnInvulPressed");
		Assert.Equal(67, Power());
		float armor = Armor(), health = Health();
		TestGame.Run("wait 3.9");
		Assert.Equal(Vector3.one, player.shield.transform.localScale);
		Assert.Equal(armor, Armor());
		Assert.Equal(health, Health());
		TestGame.Run("wait 2.5");
		Assert.Equal(Vector3.zero, player.shield.transform.localScale);
		Assert.True(Armor() + Health() < armor + health);
	}

	[Fact]
	public void MedKitRestoresHealthOnlyWhenHurt()
	{
		Round(() => PreferenceManager.SetMedKitsCount(1));
		Assert.Contains("medKitCount: 1", TestGame.Run("tap Hud OnHealthBtnPressed", "show"));
		Until(() => Health() < 0.95f);
		Assert.Contains("medKitCount: 0", TestGame.Run("tap Hud OnHealthBtnPressed", "show"));
		Assert.Equal(1, Health());
		Assert.Equal(100, player.getHealth());
		Assert.Equal(0, PreferenceManager.GetMedKitCount());
	}

	[Fact]
	public void PowerRefillCostsOneCoinAndOnlyWhenPowerIsDown()
	{
		Round();
		Assert.Contains("txtCoin: 7", TestGame.Run("tap Hud OnPowerUpBtnPressed", "show"));
		TestGame.Run("tap Hud OnMinesPressed");
		Assert.Equal(67, Power());
		Assert.Contains("txtCoin: 6", TestGame.Run("tap Hud OnPowerUpBtnPressed", "show"));
		Assert.Equal(100, Power());
		Assert.Equal(6, PreferenceManager.getPlayerCoins());
	}

	[Fact]
	public void CrouchingPutsTheBarricadeInFrontUntilThePlayerStands()
	{
		Round();
		var pieces = player.Barricade.pieces;
		TestGame.Run("tap Hud onCrouch", "wait 0.6");
		Assert.Equal(0.5f, player.transform.localPosition.y, 2);
		// The barricade takes the hits and throws its first piece at 70 % left.
		Until(() => !pieces[0].gameObject.activeSelf);
		Assert.True(pieces.Skip(2).All(p => p.gameObject.activeSelf && !p.Animating));
		Assert.Equal(1, Armor());
		Assert.Equal(1, Health());
		TestGame.Run("tap Hud onCrouch", "wait 0.6");
		Assert.Equal(1.5f, player.transform.localPosition.y, 2);
		Until(() => Armor() < 1, 3);
		Assert.True(pieces.Skip(2).All(p => p.gameObject.activeSelf && !p.Animating));
	}
}
