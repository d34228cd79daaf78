using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	// A player with the gameplay tutorial done opens the saved level: store, Play, mission intro.
	static string Enter(int level = 1, int missionCounter = 0, Action save = null)
	{
		TestGame.StartPlayed(() => { PreferenceManager.setLevelNumber(level); PreferenceManager.MissionTypeCounter = missionCounter; if (save != null) save(); });
		return TestGame.Run("wait 1", "tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "tap Store OnBack", "wait 4", "show");
	}

	static List<EnemyScript> Alive()
	{
		return Engine.AllObjects.Where(g => g.activeInHierarchy && g.tag == Constants.T_ENEMY).Select(g => g.GetComponent<EnemyScript>()).Where(e => e.health > 0).ToList();
	}

	static float Signed(float angle) { return angle > 180 ? angle - 360 : angle; }

	// Drags the touchpad so that the crosshair comes onto the point, as a player does.
	static void Aim(Vector3 at)
	{
		var look = TestGame.Find<MouseLook>().transform;
		var d = at - look.position;
		float h = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg - Signed(look.localEulerAngles.y);
		float v = Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg + Signed(look.localEulerAngles.x);
		TestGame.Run(FormattableString.Invariant($"touch Touchpad {h} {v}"), "wait 0.04");
	}

	// Holds fire on the nearest living unit for the given time, closing new-unit popups; step sees each 0.1 s.
	static string Hunt(float seconds, Action step = null)
	{
		var log = TestGame.Run("tap PlayerCamera onDown");
		for (float t = 0; t < seconds && Time.timeScale > 0 || GameObject.Find("newUnitDialogue") != null; t += 0.1f)
		{
			if (GameObject.Find("newUnitDialogue") != null) log += TestGame.Run("show", "tap newUnitDialogue onYes", "wait 1.6");
			var look = TestGame.Find<MouseLook>().transform.position;
			var target = Alive().OrderBy(e => Vector3.Distance(e.transform.position, look)).FirstOrDefault();
			if (target != null) Aim(target.transform.position);
			log += TestGame.Run("wait 0.06");
			if (step != null) step();
		}
		return log + TestGame.Run("tap PlayerCamera onUp");
	}

	[Fact]
	public void RoundStartsAtTheFirstSectionAndWaitsForTheMissionIntro()
	{
		TestGame.StartPlayed();
		var shown = TestGame.Run("wait 1", "tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "show");
		var level = TestGame.Find<LevelSwitchHandler>();
		Assert.True(Vector3.Distance(level.levelStartingPositions[0].position, TestGame.Find<PlayerScript>().transform.position) < 0.01f);
		Assert.True(GameObject.Find("Store") != null, shown);
		float energy = PreferenceManager.getEnergy();
		shown = TestGame.Run("tap Store OnBack", "wait 4", "show");
		Assert.Null(GameObject.Find("Store"));
		Assert.True(PreferenceManager.getEnergy() < energy);
		Assert.Contains("totalEnemies: 8", shown);
		Assert.True(level.levelSpawnManagers[0].gameObject.activeSelf);
		TestGame.Run("wait 10");
		Assert.Empty(Alive());
		TestGame.Run("tap TotalUnitsDialogue onYes", "wait 3.2");
		Assert.Single(Alive());
		Assert.Equal(1, Time.timeScale);
	}
}
