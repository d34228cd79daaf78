/*
 * Plays rounds of the game through TestGame's scripted taps, touches and waits. It checks combat,
 * waves, timing and results by reading game objects, preferences and static counters. Enter puts a
 * player into a round at a chosen level and mission counter, and Alive lists living units. Aim
 * turns the view with a touchpad drag worked out from the look transform's angles. Hunt holds fire
 * and aims again at the nearest unit in roughly 0.1 s steps. Most tests call Enter, tap
 * TotalUnitsDialogue onYes before any unit appears, and then Aim or Hunt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	// A player with the gameplay tutorial done opens the saved level: store, Play, mission intro.
	static string Enter(int level = 1, int missionCounter = 0, Action save = null)
	{
		// The setup action sets the level number, the mission counter and any extra saved values
		// for the round. The show dump is appended, so callers can check the intro's text, as the
		// timed-level test does with totalTime.
		return TestGame.Round(() => { PreferenceManager.setLevelNumber(level); PreferenceManager.MissionTypeCounter = missionCounter; if (save != null) save(); })
			+ TestGame.Run("show");
	}

	static List<EnemyScript> Alive()
	{
		// Keeps only active enemy-tagged objects whose EnemyScript health is above zero, so killed
		// units still active and inactive ones are left out. Every enemy-tagged object must carry
		// an EnemyScript, or e.health throws. The list is built up front, so callers may kill
		// units while looping over it.
		return Engine.AllObjects.Where(g => g.activeInHierarchy && g.tag == Constants.T_ENEMY).Select(g => g.GetComponent<EnemyScript>()).Where(e => e.health > 0).ToList();
	}

	/// <summary>
	/// Maps a 0–360 Euler angle to −180–180: 350 becomes −10, while 180 stays 180.
	/// </summary>
	static float Signed(float angle) { return angle > 180 ? angle - 360 : angle; }

	// Drags the touchpad so that the crosshair comes onto the point, as a player does.
	static void Aim(Vector3 at)
	{
		var look = TestGame.Find<MouseLook>().transform;
		var d = at - look.position;
		// Yaw still needed: the angle of d around the y axis (atan2 of x over z, so +z is 0° and
		// +x is 90°) minus the current local yaw. For example, d = (1, 0, 1) with yaw 350 gives 45
		// − (−10) = 55.
		float h = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg - Signed(look.localEulerAngles.y);
		// Pitch still needed: the elevation of d above the horizontal plus the current local x
		// angle, since a positive x rotation tilts the view down. Looking 10° down (x = 10) at a
		// target at eye level gives 0 + 10 = 10, a drag upward.
		float v = Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg + Signed(look.localEulerAngles.x);
		// The invariant culture keeps a decimal point in the numbers. This 0.04 s wait plus Hunt's
		// 0.06 s makes one 0.1 s step.
		TestGame.Run(FormattableString.Invariant($"touch Touchpad {h} {v}"), "wait 0.04");
	}

	// Holds fire on the nearest living unit for the given time, closing new-unit popups; step sees each 0.1 s.
	static void Hunt(float seconds, Action step = null)
	{
		TestGame.Run("tap PlayerCamera onDown");
		var result = TestGame.Find<HudScript>().levelFailComplete.gameObject;
		// && binds tighter than ||, so the loop runs while time is left and no result is shown. It
		// also runs at any time while a newUnitDialogue is open, so no popup is left open at the
		// end. t counts steps, not game time: a popup adds 1.6 s, and a step with no target waits
		// only 0.06 s.
		for (float t = 0; t < seconds && !result.activeSelf || GameObject.Find("newUnitDialogue") != null; t += 0.1f)
		{
			if (GameObject.Find("newUnitDialogue") != null) TestGame.Run("tap newUnitDialogue onYes", "wait 1.6");
			var look = TestGame.Find<MouseLook>().transform.position;
			// Picks the unit nearest to the look transform's position, not the one nearest the
			// crosshair's direction. When no unit is alive, the step only waits.
			var target = Alive().OrderBy(e => Vector3.Distance(e.transform.position, look)).FirstOrDefault();
			if (target != null) Aim(target.transform.position);
			TestGame.Run("wait 0.06");
			if (step != null) step();
		}
		TestGame.Run("tap PlayerCamera onUp");
	}

	[Fact]
	public void RoundStartsAtTheFirstSectionAndWaitsForTheMissionIntro()
	{
		TestGame.StartPlayed();
		var shown = TestGame.Run("wait 1", "tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "show");
		var level = TestGame.Find<LevelSwitchHandler>();
		// The player stands at the first section's starting position, within 0.01.
		Assert.True(Vector3.Distance(level.levelStartingPositions[0].position, TestGame.Find<PlayerScript>().transform.position) < 0.01f);
		Assert.True(GameObject.Find("Store") != null, shown);
		float energy = PreferenceManager.getEnergy();
		shown = TestGame.Run("tap Store OnBack", "wait 4", "show");
		Assert.Null(GameObject.Find("Store"));
		Assert.True(PreferenceManager.getEnergy() < energy);
		// Leaving the store costs energy, and the show dump then reports eight enemies for the
		// round.
		Assert.Contains("totalEnemies: 8", shown);
		Assert.True(level.levelSpawnManagers[0].gameObject.activeSelf);
		TestGame.Run("wait 10");
		// Ten seconds with the intro still open bring no unit. Once the intro is accepted, 3.2 s
		// bring exactly one, with time at normal speed.
		Assert.Empty(Alive());
		TestGame.Run("tap TotalUnitsDialogue onYes", "wait 3.2");
		Assert.Single(Alive());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AimedShotsTakeTheGunsDamageAtItsRateAndHeadshotsMore()
	{
		Enter();
		TestGame.Run("tap TotalUnitsDialogue onYes", "wait 3.2");
		var soldier = Alive().Single();
		// Health of the first level-1 soldier, compared to three decimal places.
		Assert.Equal(50.4f, soldier.health, 3);
		Aim(soldier.transform.position);
		Assert.Contains("crosshair: Soldier(Clone)", TestGame.Run("show"));
		TestGame.Run("tap PlayerCamera onDown", "wait 0.1");
		Assert.Equal(50.4f - 6, soldier.health, 3);
		TestGame.Run("wait 0.3");
		// The extra 0.3 s brings exactly one more 6-point shot, 12 in all, so the gun fires once,
		// not several times, in that span.
		Assert.Equal(50.4f - 12, soldier.health, 3);
		TestGame.Run("tap PlayerCamera onUp", "wait 12");
		Aim(soldier.transform.position + new Vector3(0, 1.25f, 0));
		Assert.Contains("crosshair: Head of Soldier(Clone)", TestGame.Run("show"));
		TestGame.Run("tap PlayerCamera onDown", "wait 0.1");
		// Aimed 1.25 above the body's position, the crosshair names the head. The first 0.1 s then
		// takes 22, a body shot's 6 plus 16, leaving 50.4 − 12 − 22 = 16.4.
		Assert.Equal(50.4f - 12 - 16 - 6, soldier.health, 3);
		TestGame.Run("wait 0.3");
		Assert.Equal(1, PreferenceManager.getHeadShots());
		Assert.True(TestGame.Find<HudScript>().headShot.activeSelf);
		Assert.False(soldier.gameObject.activeSelf && soldier.health > 0);
		// The view turns only within the section's limits.
		TestGame.Run("tap PlayerCamera onUp", "touch Touchpad -200 100", "wait 0.1");
		// Touch deltas past the limits clamp: −200 across and 100 up stop at yaw −60 and pitch
		// −60, where a negative x looks up.
		Assert.Equal(new Vector3(-60, -60, 0), Signed3(TestGame.Find<MouseLook>().transform.localEulerAngles));
		TestGame.Run("touch Touchpad 400 -200", "wait 0.1");
		// From there, 400 across and −200 stop at yaw 50 and pitch 60, so here yaw runs −60…50 and
		// pitch −60…60.
		Assert.Equal(new Vector3(60, 50, 0), Signed3(TestGame.Find<MouseLook>().transform.localEulerAngles));
	}

	[Fact]
	public void TheAttackBoosterAddsAFifthOfAShotForEachLevelAboveTheFirst()
	{
		Enter(save: () => PreferenceManager.upgradeAttackBoosterLevel(2));
		TestGame.Run("tap TotalUnitsDialogue onYes", "wait 3.2");
		var soldier = Alive().Single();
		Aim(soldier.transform.position);
		TestGame.Run("tap PlayerCamera onDown", "wait 0.1");
		// With the booster upgraded in setup, the first shot takes 6 × 1.4 = 8.4 instead of 6.
		Assert.Equal(50.4f - 6 * 1.4f, soldier.health, 3);
	}

	// A commando killed just after a shot stays in its death pose, and a plane killed in flight
	// stops flying on (level 13, where planes come).
	[Fact]
	public void KilledUnitsStopTheirShotAndTheirFlight()
	{
		Enter(13, 0, () => { PreferenceManager.IsEnemey1 = true; PreferenceManager.IsEnemey6 = true; PlayerPrefs.SetInt("PlayerHealth", 5000); });
		TestGame.Run("tap TotalUnitsDialogue onYes");
		bool commando = false, plane = false;
		// Allows up to 6000 steps of 0.0333 s, about 200 s of play, plus 1.6 s for each popup
		// closed.
		for (int n = 0; n < 6000 && !(commando && plane); n++)
		{
			if (GameObject.Find("newUnitDialogue") != null) TestGame.Run("tap newUnitDialogue onYes", "wait 1.6");
			TestGame.Run("wait 0.0333");
			// Every unit is shot down as it comes, so that the waves go on; the first commando only
			// with its gun still squashed from a shot, whose animation it has still to play.
			foreach (var e in Alive())
			{
				var c = e as EnemyCommandoScript;
				// A skipped commando stays alive and is checked again at the next step. Other
				// units, and any commando once one has been tested, are killed at once.
				if (c != null && !commando && c.gunObject.transform.localScale.x > 0.99f) continue;
				e.setDamage(100000);
				if (c != null && !commando)
				{
					commando = true;
					TestGame.Run("wait 1");
					Assert.Equal((int)SoldierAnimScript.SoldierStates.DIE, c.anim.animator.GetInteger("State"));
				}
				else if (e.isPlane && !plane)
				{
					plane = true;
					var flying = e.transform.position;
					TestGame.Run("wait 1");
					// Only x and z are checked, so the plane may still drop after the kill, but
					// its horizontal position must hold to three decimals.
					Assert.Equal(flying.x, e.transform.position.x, 3);
					Assert.Equal(flying.z, e.transform.position.z, 3);
				}
			}
		}
		Assert.True(commando && plane);
	}

	/// <summary>
	/// Rounds each signed angle to a whole degree, because Assert.Equal compares Vector3 through
	/// Equals, which is exact, unlike Vector3's == with its 1e-5 tolerance.
	/// </summary>
	static Vector3 Signed3(Vector3 e) { return new Vector3((float)Math.Round(Signed(e.x)), (float)Math.Round(Signed(e.y)), (float)Math.Round(Signed(e.z))); }

	[Fact]
	public void KillingAKillNLevelsUnitsPaysBonusesPlaysTheKillShotAndCompletesIt()
	{
		Enter();
		TestGame.Run("tap TotalUnitsDialogue onYes");
		float slowest = 1;
		var dead = new HashSet<EnemyScript>();
		bool pooledAgain = false;
		Hunt(70, () =>
		{
			// Tracks the lowest Time.timeScale seen at any step; the kill shot must have brought
			// it down to 0.01.
			slowest = Math.Min(slowest, Time.timeScale);
			// dead holds only units seen dead at earlier steps, because it is updated after this
			// check. Any of them now inactive while no result is shown sets pooledAgain.
			foreach (var e in dead) pooledAgain |= !e.gameObject.activeSelf && !TestGame.Find<HudScript>().levelFailComplete.gameObject.activeSelf;
			dead.UnionWith(Engine.AllObjects.Where(g => g.activeInHierarchy && g.tag == Constants.T_ENEMY).Select(g => g.GetComponent<EnemyScript>()).Where(e => e.health <= 0));
		});
		TestGame.Run("wait 2");
		Assert.Equal(0.01f, slowest, 3);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(8, Constants.kill_count_soldier);
		// The bonus must be 5 to 6 per soldier: 40 to 48 for eight.
		Assert.InRange(Constants.killBonus, 8 * 5, 8 * 6);
		Assert.True(pooledAgain);
		// Eight soldiers were killed but only six Soldier(Clone) objects exist, so at least two
		// objects served more than once.
		Assert.Equal(6, Engine.AllObjects.Count(g => g.name == "Soldier(Clone)"));
		var result = TestGame.Run("show");
		Assert.True(TestGame.Find<HudScript>().levelFailComplete.gameObject.activeSelf);
		Assert.Contains("EnemyScoreText: 8/8", result);
		Assert.Equal(2, PreferenceManager.getLevelNumber());
	}

	[Fact]
	public void WavesOfTheLevelsUnitsWearArmourThenHealthDownToGameOver()
	{
		Enter(3);
		TestGame.Run("tap TotalUnitsDialogue onYes");
		var hud = TestGame.Find<HudScript>();
		var player = TestGame.Find<PlayerScript>();
		var seen = new Dictionary<EnemyScript, float>();
		// lastSpawn starts at −10, so the first unit's gap is at least 10 and cannot lower
		// shortestGap.
		float lastSpawn = -10, shortestGap = 10;
		int most = 0;
		bool healthBeforeArmour = false;
		string popups = "";
		bool late = false;
		for (int n = 0; n < 2000 && !hud.levelFailComplete.gameObject.activeSelf; n++)
		{
			if (GameObject.Find("newUnitDialogue") != null) { popups += TestGame.Run("show", "tap newUnitDialogue onYes", "wait 1.6"); late = true; }
			TestGame.Run("wait 0.1");
			foreach (var e in Alive().Where(e => !seen.ContainsKey(e)))
			{
				seen[e] = e.health;
				// Two units first seen in the same step give the second a gap of 0, so the range
				// check below also requires units to appear in separate 0.1 s steps.
				shortestGap = Math.Min(shortestGap, Time.time - lastSpawn);
				// A unit first seen after the popup's long wait came at an unknown time.
				lastSpawn = late ? -10 : Time.time;
			}
			// late covers only the step right after a popup. A unit seen then sets lastSpawn to
			// −10, so the next unit's gap is at least 10 and never counts.
			late = false;
			most = Math.Max(most, Alive().Count);
			// Set if the health bar ever drops below full while the power bar still shows some.
			// The test requires it never happens, so the power bar empties first.
			healthBeforeArmour |= hud.HealthBar.transform.localScale.x < 1 && hud.PowerBar.transform.localScale.x > 0;
			// While the player lives, the health bar's x scale is health/100: 75 health gives
			// 0.75.
			if (player.getHealth() > 0) Assert.Equal(player.getHealth() / 100, hud.HealthBar.transform.localScale.x, 3);
		}
		// Counts units alive at once, sampled after each step; the peak must be five.
		Assert.Equal(5, most);
		Assert.InRange(shortestGap, 2.99f, 5.5f); // 3 s, less the float error of Time.time
		// Health when first seen on level 3: commandos 2 × 35.3 = 70.6, soldiers 2 × (25 + 0.08 +
		// 0.2) = 50.56.
		Assert.All(seen, u => Assert.Equal(u.Key is EnemyCommandoScript ? 2 * (35 + 0.3f) : 2 * (25 + 2 / 25f + 0.2f), u.Value, 3));
		Assert.All(seen.Keys, u => Assert.True(u is EnemySoldierScript || u is EnemyCommandoScript));
		Assert.False(healthBeforeArmour);
		// Commandos appear exactly when the Rocket Enemy popup was shown, and IsEnemey1 ends set
		// exactly then.
		Assert.Equal(seen.Keys.Any(u => u is EnemyCommandoScript), popups.Contains("newUnitName: Rocket Enemy"));
		Assert.Equal(popups.Contains("Rocket Enemy"), PreferenceManager.IsEnemey1);
		Assert.Contains("Title: LEVEL FAILED", TestGame.Run("show"));
		Assert.Equal(3, PreferenceManager.getLevelNumber());
	}

	[Fact]
	public void ATimedLevelCountsDownItsLevelTimeAndCompletesAtZero()
	{
		// With mission counter 1, the intro states 33 seconds and the HUD clock reads 00:33 two
		// seconds after it is accepted.
		Assert.Contains("totalTime: 33 Seconds", Enter(1, 1));
		Assert.Contains("txtTime: 00:33", TestGame.Run("tap TotalUnitsDialogue onYes", "wait 2", "show"));
		Hunt(10);
		// After ten Hunt seconds the clock has dropped into the twenties, hence the 00:2 prefix.
		// Thirty are not enough to finish, and forty complete the level.
		Assert.Contains("txtTime: 00:2", TestGame.Run("show"));
		Hunt(20);
		Assert.False(TestGame.Find<HudScript>().levelFailComplete.gameObject.activeSelf);
		Hunt(10);
		Assert.True(TestGame.Find<HudScript>().levelFailComplete.gameObject.activeSelf);
		Assert.Equal(2, PreferenceManager.getLevelNumber());
		// Completing also moves the mission counter from 1 to 2.
		Assert.Equal(2, PreferenceManager.MissionTypeCounter);
	}

	[Fact]
	public void OnLevelTenTheBossComesAfterTheWaveAndItsDeathCompletesTheLevel()
	{
		Enter(10, 1, () => { PreferenceManager.setIsGunUnLocked(11, true); PreferenceManager.setSelectedGun(11); PlayerPrefs.SetInt("PlayerHealth", 5000); });
		TestGame.Run("tap TotalUnitsDialogue onYes");
		EnemyBossScript boss = null;
		float bossHealth = 0;
		int left = -1;
		// At the first step the boss exists, records its private MAX_HEALTH through reflection and
		// the value of LMC.g_enemyUnitsRemaining. Hunt(400) still ends as soon as the result
		// shows.
		Hunt(400, () => { if (boss == null && (boss = TestGame.Find<EnemyBossScript>()) != null) { bossHealth = (float)typeof(EnemyScript).GetField("MAX_HEALTH", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss); left = LMC.g_enemyUnitsRemaining; } });
		// Only the boss was left when it appeared, and its maximum health is 300.
		Assert.Equal(1, left);
		Assert.Equal(300, bossHealth);
		Assert.True(TestGame.Find<HudScript>().levelFailComplete.gameObject.activeSelf);
		Assert.Contains("BossSocreText: 1/1", TestGame.Run("show"));
		Assert.Equal(11, PreferenceManager.getLevelNumber());
	}

	[Fact]
	public void ZoomBarrelAndReload()
	{
		Enter();
		var look = TestGame.Find<MouseLook>();
		TestGame.Run("tap TotalUnitsDialogue onYes", "wait 1.6", "tap PlayerCamera ZoomAim", "wait 0.5");
		// ZoomAim toggles: the field of view is 33 after the first tap and 60 after the second,
		// each checked 0.5 s later.
		Assert.Equal(33, look._cam.fieldOfView);
		TestGame.Run("tap PlayerCamera ZoomAim", "wait 0.5");
		Assert.Equal(60, look._cam.fieldOfView);
		var barrel = TestGame.Find<LevelSwitchHandler>().Barrels[0];
		Aim(barrel.transform.position);
		TestGame.Run("tap PlayerCamera onDown", "wait 0.1", "tap PlayerCamera onUp");
		// A hit hides the barrel's renderer at once, and the object goes inactive within 1.5 s.
		Assert.False(barrel.renderer.enabled);
		TestGame.Run("wait 1.5");
		Assert.False(barrel.gameObject.activeSelf);
		// A clip's shots, then no shot for the 2 s reload, then shots again.
		TestGame.Run("touch Touchpad 0 60", "tap PlayerCamera onDown");
		int most = 0;
		float reload = 0, longest = 0;
		// Once the reload is over, no late reload puts the barrel back to rest while it fires.
		bool restingWhileFiring = false;
		for (int n = 0; n < 120; n++)
		{
			TestGame.Run("wait 0.1");
			most = Math.Max(most, Constants.totalFires);
			// Length of the current run of steps with no shot counted, in 0.1 s units. Any step
			// with totalFires above 0 resets it; 20 empty steps in a row give 2.0.
			longest = Math.Max(longest, reload = Constants.totalFires == 0 ? reload + 0.1f : 0);
			restingWhileFiring |= Constants.totalFires > 0 && look.Gun1Left.GetInteger("State") <= 0;
		}
		// The peak is sampled every 0.1 s over 12 s; one shot over CLIP_SIZE is tolerated.
		Assert.InRange(most, Constants.CLIP_SIZE, Constants.CLIP_SIZE + 1);
		// The longest run without shots, 1.9 to 2.5 s, is the 2 s reload measured at 0.1 s
		// resolution.
		Assert.InRange(longest, 1.9f, 2.5f);
		Assert.True(Constants.totalFires > 0);
		Assert.False(restingWhileFiring);
	}

	[Fact]
	public void TheKillBonusOfARoundIsNotPaidAgainInTheNext()
	{
		Enter();
		TestGame.Run("tap TotalUnitsDialogue onYes");
		Hunt(14);
		Assert.True(Constants.killBonus > 0);
		// Waits in 1 s steps, for up to 100 s, until the result screen object exists.
		for (int n = 0; n < 100 && GameObject.Find("LevelCompleteFail") == null; n++) TestGame.Run("wait 1");
		// The retry plays the same round again without Hunt, so nothing is killed in it.
		TestGame.Run("tap LevelCompleteFail OnRetry", "wait 8", "tap Store OnBack", "wait 4", "tap TotalUnitsDialogue onYes");
		for (int n = 0; n < 100 && GameObject.Find("LevelCompleteFail") == null; n++) TestGame.Run("wait 1");
		var shown = TestGame.Run("show");
		// With no kills, the second result shows cash 0, so the first round's killBonus was not
		// paid again.
		Assert.True(shown.Contains("CashText: 0"), shown);
	}
}
