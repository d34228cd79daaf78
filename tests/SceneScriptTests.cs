using System.Linq;
using UnityEngine;
using Xunit;

// The small scene scripts: the gun bob, enemy rockets, the pooled bullets of a Canon with their
// explosions, the scenery kept across loads, and the effect scripts that no scene holds.
public class SceneScriptTests
{
	// A played player who has seen every enemy type, from the main menu into level 1, past the
	// store and the mission panel.
	static string Round(System.Action save = null)
	{
		return TestGame.Round(() =>
		{
			PreferenceManager.setStoreTutorialShowin();
			PreferenceManager.IsEnemey1 = PreferenceManager.IsEnemey2 = PreferenceManager.IsEnemey3 = PreferenceManager.IsEnemey4 = true;
			PreferenceManager.IsEnemey5 = PreferenceManager.IsEnemey6 = PreferenceManager.IsEnemey7 = true;
			if (save != null) save();
		}) + TestGame.Run("tap TotalUnitsDialogue onYes", "wait 1");
	}

	static void NoErrors(string log)
	{
		Assert.DoesNotContain("Exception", log);
	}

	// The joystick held left for this many frames (the host's touch lasts one frame).
	static string HoldLeft(int frames)
	{
		return TestGame.Run(Enumerable.Repeat(new[] { "touch Joystick -1 0", "wait 0.0333" }, frames).SelectMany(c => c).ToArray());
	}

	[Fact]
	public void GunBobsWhileThePlayerMovesOnly()
	{
		NoErrors(Round());
		var bob = TestGame.Find<HudScript>().bobScript.transform;
		var player = GameObject.FindGameObjectWithTag(Constants.T_PLAYER).transform;
		float y0 = bob.position.y, x0 = player.position.x;
		NoErrors(HoldLeft(15));
		Assert.True(bob.position.y > y0 + 0.04f);
		Assert.True(player.position.x < x0 - 1);
		NoErrors(HoldLeft(30));
		Assert.True(bob.position.y < y0 + 0.07f); // up for a second, then down again
		NoErrors(TestGame.Run("wait 0.0333"));
		float y1 = bob.position.y;
		NoErrors(TestGame.Run("wait 1"));
		Assert.Equal(y1, bob.position.y);
	}

	// What a commando or rocket jeep does on each shot: a pooled rocket that homes on the player,
	// blows up near it and goes back to the pool, and comes out again thrusting.
	[Fact]
	public void EnemyRocketHomesExplodesAndIsReused()
	{
		NoErrors(Round());
		var player = GameObject.FindGameObjectWithTag(Constants.T_PLAYER).transform;
		var rocket = PoolHandler.Instance.getEnemyRocket(player.position + new Vector3(0, 0, 30));
		rocket.followFire(7);
		NoErrors(TestGame.Run("wait 1"));
		Assert.True(Vector3.Distance(rocket.transform.position, player.position) < 20);
		Assert.True(rocket.meshRenderer.enabled && rocket.thrust.isPlaying && !rocket.blast.gameObject.activeSelf);
		NoErrors(TestGame.Run("wait 1"));
		Assert.True(Vector3.Distance(rocket.transform.position, player.position) <= 2.5f);
		Assert.True(!rocket.meshRenderer.enabled && rocket.blast.isPlaying && !rocket.thrust.isPlaying);
		NoErrors(TestGame.Run("wait 1.2"));
		Assert.False(rocket.gameObject.activeSelf);
		var again = PoolHandler.Instance.getEnemyRocket(player.position + new Vector3(0, 0, 30));
		Assert.Same(rocket, again);
		again.followFire(7);
		Assert.True(again.meshRenderer.enabled && again.thrust.isPlaying && !again.blast.gameObject.activeSelf);
	}

	// The player's Canon (MouseLook.Gun) with the saved gun damage, each shot after its start
	// delay: a homing shot at the first enemy and a straight shot at an enemy's body each hit once
	// and leave a shrinking explosion, bullet and explosion going back to their pools; a straight
	// shot that meets nothing comes back after 3 s. Every shot reuses the one pooled bullet.
	[Fact]
	public void CanonBulletsFlyExplodeAndReturnToThePool()
	{
		NoErrors(Round(() => PreferenceManager.upgradeAirGunAttack(Constants.GunAttack1, 7)));
		for (int i = 0; i < 20 && GameObject.FindGameObjectWithTag(Constants.T_ENEMY) == null; i++) NoErrors(TestGame.Run("wait 0.5"));
		var canon = TestGame.Find<MouseLook>().Gun;
		canon.bulletSpeed = 30;
		Bullet bullet = null;
		// Fires one shot aimed at a point; returns the health it took from the enemies there now.
		float Shoot(Constants.Bullet_Pattern pattern, Vector3 at)
		{
			var enemies = GameObject.FindGameObjectsWithTag(Constants.T_ENEMY).Select(g => g.GetComponent<EnemyScript>()).ToArray();
			float health = enemies.Sum(e => e.health);
			canon.mBulletPattern = pattern;
			canon.transform.LookAt(at);
			canon.setFire(canon.transform);
			// The shot leaves after the cannon's start delay.
			Assert.DoesNotContain(Engine.AllObjects, g => g.name == "Bullet(Clone)" && g.activeSelf);
			NoErrors(TestGame.Run("wait " + canon.startDelay.ToString(System.Globalization.CultureInfo.InvariantCulture)));
			var b = Assert.Single(Engine.AllObjects.Where(g => g.name == "Bullet(Clone)")).GetComponent<Bullet>();
			Assert.True(bullet == null || b == bullet);
			bullet = b;
			for (int i = 0; i < 120 && bullet.gameObject.activeSelf; i++) NoErrors(TestGame.Run("wait 0.0333"));
			return health - enemies.Sum(e => e.health);
		}
		var first = GameObject.FindGameObjectWithTag(Constants.T_ENEMY).transform;
		Assert.Equal(Constants.WeaponDamage.DEFAULT + 7, Shoot(Constants.Bullet_Pattern.FOLLOW, Vector3.up), 3);
		var blast = Engine.AllObjects.Single(g => g.name == "Explosion(Clone)");
		Assert.True(blast.activeSelf);
		NoErrors(TestGame.Run("wait 0.2"));
		Assert.InRange(blast.transform.localScale.x, 0.1f, 0.9f);
		NoErrors(TestGame.Run("wait 0.4"));
		Assert.False(blast.activeSelf);
		Assert.Equal(Constants.WeaponDamage.DEFAULT + 7, Shoot(Constants.Bullet_Pattern.STRAIGHT, first.position), 3);
		Assert.True(Assert.Single(Engine.AllObjects.Where(g => g.name == "Explosion(Clone)")).activeSelf);
		float t = Time.time;
		Assert.Equal(0, Shoot(Constants.Bullet_Pattern.STRAIGHT, canon.transform.position + Vector3.up));
		Assert.InRange(Time.time - t - canon.startDelay, 2.9f, 3.1f);
	}

	// The scenery loader of the first scene is kept across loads and hides the scenery when the
	// game goes back to "Menus".
	[Fact]
	public void EnvironmentIsKeptAndHiddenBeforeMenus()
	{
		TestGame.StartPlayed(() => PreferenceManager.setStoreTutorialShowin());
		var env = EnvironmentLoader.Instance;
		Assert.False(env.isEnvironmentVisible());
		NoErrors(TestGame.Run("wait 1", "tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5"));
		Assert.Equal(Constants.SceneName.Gameplay, Application.loadedLevelName);
		Assert.Same(env, Assert.Single(Object.FindObjectsOfType<EnvironmentLoader>()));
		env.setEnvironmentVisible(true);
		NoErrors(TestGame.Run("key Escape", "wait 1"));
		Assert.Equal(Constants.SceneName.Menu, Application.loadedLevelName);
		Assert.Same(env, EnvironmentLoader.Instance);
		Assert.False(env.isEnvironmentVisible());
		Assert.Equal(EnvironmentLoader.OFF_POSITION, env.environment.transform.localPosition.y);
	}

	// Scripts that no scene holds, run on an object of the menu: the sky tint follows the saved
	// spawn index, and the Bezier line runs from start through the middle's pull to end.
	[Fact]
	public void SkyTintAndBezierLine()
	{
		TestGame.Start(() => PlayerPrefs.SetInt("Spawn", 1));
		TestGame.Run("wait 1");
		var go = new GameObject("effects");
		var sky = go.AddComponent<DayNightCycle>();
		sky.colors = new[] { Color.red, Color.white, Color.black };
		var line = go.AddComponent<BezierScript>();
		line.start = new GameObject("a");
		line.middle = new GameObject("b");
		line.end = new GameObject("c");
		line.middle.transform.position = new Vector3(1, 2, 0);
		line.end.transform.position = new Vector3(2, 0, 0);
		line.numberOfPoints = 3;
		NoErrors(TestGame.Run("wait 0.1"));
		Assert.Equal(Color.white, RenderSettings.skybox.GetColor("_Tint"));
		var points = go.GetComponent<LineRenderer>().positions;
		Assert.Equal(new[] { Vector3.zero, new Vector3(1, 1, 0), new Vector3(2, 0, 0) }, points);
	}
}
