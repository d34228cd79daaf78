using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene table: for each scene the game loads, the objects its scripts find by name or tag and
/// reference, with the game's scripts on them. Art and sound are blank placeholders; Fill gives
/// every reference the table leaves null a placeholder of its own.
/// </summary>
public static class Scenes
{
	public const string First = "Splash";
	const string Gameplay = Constants.SceneName.Gameplay;

	// Array sizes the code indexes and what the placeholders need: "Class.field" -> size, how many
	// start active, components. Without an entry an array is empty and a GameObject starts inactive.
	static readonly Dictionary<string, object[]> spec = new Dictionary<string, object[]>
	{
		{ "LevelSelection.levels", new object[] { 15, 15, typeof(BoxCollider), typeof(tk2dSprite) } },
		{ "StoreScript.GunButtons", new object[] { 11, 3, typeof(tk2dSprite) } },
		{ "StoreScript.PowerButtons", new object[] { 6, 3, typeof(tk2dSprite) } },
		{ "StoreScript.ArmorButtons", new object[] { 9, 3, typeof(tk2dSprite) } },
		{ "StoreScript.Locks", new object[] { 11 } }, { "StoreScript.Selected", new object[] { 11 } },
		{ "StoreScript.viewPanelGuns", new object[] { 11 } }, { "StoreScript.viewPanelPowers", new object[] { 6 } },
		{ "StoreScript.viewPanelArmor", new object[] { 9 } }, { "StoreScript.ArmorLocks", new object[] { 9 } },
		{ "StoreScript.ArmorSelected", new object[] { 9 } },
		{ "OneTimeScript.Guns", new object[] { 3 } },
		{ "MainMenu.SigIn_Btn", new object[] { 1, 1 } },
		{ "SwitchScreenScript.infoText", new object[] { 1 } },
		{ "MouseLook.gunLeftSound", new object[] { 11 } }, { "MouseLook.gunRightSound", new object[] { 11 } },
		{ "AnimateTweenUsingPositionArray.positionTarget", new object[] { 2 } },
		{ "FireEffectParticleScript.effects", new object[] { 1 } },
		{ "BarricadeScript.pieces", new object[] { 5, 5, typeof(Rigidbody) } },
		{ "LevelSwitchHandler.Barricade", new object[] { 4 } },
		{ "HealthScript.renderObject", new object[] { 1, 1, typeof(MeshRenderer) } },
		{ "StoreTutorial.g1", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "StoreTutorial.btnUpdate", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "StoreTutorial.next", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "StoreTutorial.power_airstrike", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "TutorialScript.btnAirstrike", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "TutorialScript.btnInVul", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "TutorialScript.btnMines", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "TutorialScript.btnLaser", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "TutorialScript.btnHealthUp", new object[] { 1, 1, typeof(BoxCollider) } },
		{ "TutorialScript.courchBtn", new object[] { 1, 1, typeof(BoxCollider) } },
	};
	// References that a scene leaves null on purpose: the scripts test them to tell the scenes apart.
	static readonly HashSet<string> keepNull = new HashSet<string>();
	static List<MonoBehaviour> built;
	static readonly Queue<MonoBehaviour> work = new Queue<MonoBehaviour>();

	public static void Register()
	{
		Engine.SceneLoader = Load;
	}

	static void Load(string name)
	{
		switch (name)
		{
			case First: Splash(); break;
			case "Menus": Menus(); break;
			case "LoadingScene": Loading(); break;
			case Gameplay: EnemyShooter(); break;
			default: Debug.LogError("No scene named " + name); break;
		}
	}

	// The first scene: GameState loads "Menus" 0.1 s after it wakes; Ad starts the ad session once;
	// the Upsight manager, which AdManager finds by its tag, keeps itself across loads;
	// EnvironmentLoader, which Methods.LoadScene reaches, is kept across loads like GameState and
	// FuelPushServiceHandler (Ad is not).
	// The energy kept across scenes (read once from the saved time, refilled by the frames) sits
	// on GameState's kept object.
	public static void Splash()
	{
		Add<GameState>("GameState", null, true, typeof(EnergyHandler));
		Add<FuelPushServiceHandler>("FuelPushServiceHandler", null).tag = "FuelServiceManager";
		Add<Ad>("Ad", null);
		Add<UpsightAdmanager>("UpsightAdmanager", null).tag = "UpsightManager";
		Add<EnvironmentLoader>("EnvironmentLoader", null);
		Fill();
	}

	public static void Menus()
	{
		var menu = Add<MainMenu>("MainMenu", null);
		menu.tag = Constants.T_MENU;
		// The bottom bar starts out of sight (its position 1); MainMenu.Start slides it in to position 0.
		menu.BootomBar = Add<AnimateTweenUsingPositionArray>("BottomBar", menu.transform);
		menu.BootomBar.positionTarget = new[] { Vector3.zero, new Vector3(0, -2, 0) };
		menu.BootomBar.transform.localPosition = menu.BootomBar.positionTarget[1];
		var topBar = Screens(null, false);
		menu.StorePrefab = topBar.Store;
		menu.levelMap = topBar.LevelSelect;
		menu.uiCamera = topBar.UICamera;
		topBar.MainMenu = menu.gameObject;
		Fill("LevelSelection.levelCompletefail", "TopBarScript.levelComplete");
	}

	public static void Loading()
	{
		Add<SwitchScreenScript>("Loading", null);
		Fill();
	}

	// The gameplay scene. The screens sit far below the level so that no ray or trigger of the level
	// reaches their colliders.
	public static void EnemyShooter()
	{
		var ui = Obj("UI", null, true).transform;
		ui.position = new Vector3(0, -1000, 0);
		var topBar = Screens(ui, true);
		var hud = Hud(ui);
		Result(ui, topBar);
		Player(ui, hud);
		Sections(hud.TutorialPanel.GetComponent<TutorialScript>());
		Prefabs();
		Fill("StoreScript.menuScript", "TopBarScript.MainMenu");
	}

	// The HUD camera with the HUD items (hidden until the guns are in), its dialogs and the timer.
	static HudScript Hud(Transform ui)
	{
		var hud = Add<HudScript>("Hud", ui, true, typeof(Camera), typeof(tk2dCamera));
		hud.tag = Constants.T_HUD;
		hud.hudCamera = hud.GetComponent<tk2dCamera>();
		var items = Obj("hudItems", hud.transform, false).transform;
		hud.hudItems = items.gameObject;
		// Bob values (scene data; speed within the script's Range 1..4).
		hud.bobScript = Add<BobbingScript>("bobScript", hud.transform);
		hud.bobScript.speed = 1;
		hud.bobScript.height = 0.1f;
		Under(items, hud, "txtCash", "txtCoin", "txtLvl", "airstrikeCount", "medKitCount", "HealthBar", "PowerBar", "countPanel", "timePanel", "pAbPanel");
		Under(hud.countPanel.transform, hud, "txtEnemyCount");
		Under(hud.pAbPanel.transform, hud, "pAb_unitsToKill", "pAb_escapeCount");
		Under(hud.timePanel.transform, Add<GameTimer>("GameTimer", hud.transform), "txtTime");
		var tutorial = Add<TutorialScript>("TutorialPanel", hud.transform, false);
		tutorial.btnFire = Obj("FireButton", items, true, typeof(BoxCollider), typeof(tk2dSprite));
		Under(items, tutorial, "btnAirstrike", "btnInVul", "btnMines", "btnLaser", "btnHealthUp", "courchBtn");
		hud.TutorialPanel = tutorial.gameObject;
		hud.newUnitDialogue = Add<NewUnitsScript>("newUnitDialogue", hud.transform, false).gameObject;
		var units = Add<TotalUnitsScript>("TotalUnitsDialogue", hud.transform, false);
		Under(units.transform, units, "NUnitMode", "TimeMode");
		Under(units.NUnitMode.transform, units, "totalEnemies");
		Under(units.TimeMode.transform, units, "totalTime");
		return hud;
	}

	// The level complete/fail screen, which leads on to the level map of this scene.
	static void Result(Transform ui, TopBarScript topBar)
	{
		var result = Add<LevelCompleteFailScript>("LevelCompleteFail", ui, false);
		result.LevelMap = topBar.LevelSelect;
		result.levelUpScreen = Add<LevelUpScript>("levelUpScreen", result.transform, false, typeof(AnimateTweenUsingPositionArray)).gameObject;
		Under(result.levelUpScreen.transform, result, "txtLevelCount");
		Add<RateUsScript>("rateUs", result.transform, false);
		topBar.LevelSelect.GetComponent<LevelSelection>().levelCompletefail = topBar.levelComplete = result.gameObject;
	}

	// The player with the camera that aims (MouseLook), its guns and mine points, and the powers.
	static void Player(Transform ui, HudScript hud)
	{
		var player = Add<PlayerScript>("Player", null, true, typeof(NavMeshAgent));
		player.tag = Constants.T_PLAYER;
		player.HUDItems = hud.hudItems;
		player.TotalUnitsDialogue = hud.transform.Find("TotalUnitsDialogue").gameObject;
		var look = Add<MouseLook>("PlayerCamera", player.transform, true, typeof(Camera));
		look.tag = "MainCamera";
		look._cam = look.GetComponent<Camera>();
		look.Player = player.gameObject;
		look.FireButton = hud.TutorialPanel.GetComponent<TutorialScript>().btnFire.GetComponent<tk2dSprite>();
		// The first section's aim limits (LevelSwitchHandler sets them only when a later section is entered).
		look.minimumX = -60;
		look.maximumX = 50;
		player.guns = look.GunParent = Obj("guns", look.transform, true);
		// The shield rests scaled to nothing: enableShield grows it to 1, disableShield shrinks it to 0.
		player.shield = Obj("shield", player.transform, true);
		player.shield.transform.localScale = Vector3.zero;
		var mines = Add<PowerMineScript>("Mines", player.transform);
		mines.minePoints = Points("minePoints", mines.transform, -1, 10, -3, 0, 3);
		Add<tk2dFadingScript>("FadeOverlay", ui);
		var strike = Add<AirStrikeScript>("AirStrike", null);
		strike.player = player.gameObject;
		strike.jet = Obj("jet", strike.transform, false);
		strike.jet.transform.position = new Vector3(0, 30, -100);
		Add<PowerLaserMissile>("LaserMissile", null);
		Add<PoolHandler>("PoolHandler", null);
	}

	// The level's four sections, each with a start position, a spawn manager and a barrel.
	static void Sections(TutorialScript tutorial)
	{
		var level = Add<LevelSwitchHandler>("LevelSwitchHandler", null);
		level.levelStartingPositions = new Transform[4];
		level.levelSpawnManagers = new EnemySpawnManager[4];
		level.Barrels = new BarrelScript[4];
		for (int i = 0; i < 4; i++)
		{
			var at = new Vector3(60 * i, 0, 0);
			level.levelStartingPositions[i] = Obj("StartPosition" + i, null, false).transform;
			level.levelStartingPositions[i].position = at + new Vector3(0, 1.5f, 0);
			level.levelSpawnManagers[i] = Spawner(i, at);
			level.Barrels[i] = Barrel(at + new Vector3(6, 1.5f, 15));
		}
		tutorial.spawnManager = level.levelSpawnManagers[0];
	}

	// What the menu scene and the gameplay scene both hold: top bar, store, level map, currency
	// panel and one-time offer. In gameplay they start hidden until the game opens them.
	static TopBarScript Screens(Transform ui, bool gameplay)
	{
		var topBar = Add<TopBarScript>("TopBar", ui, !gameplay, typeof(AnimateTweenUsingPositionArray));
		Under(topBar.transform, topBar, "txtCashCount", "txtGemCount", "txtLevelCount");
		topBar.txtCashCount.text = topBar.txtGemCount.text = "0";
		topBar.UICamera = Obj("UICamera", ui, true);
		var store = Add<StoreScript>("Store", ui, false);
		store.tag = Constants.T_STORE;
		store.tutorial = Add<StoreTutorial>("StoreTutorial", store.transform, false).gameObject;
		store.oneTimeDialog = Add<OneTimeScript>("OneTimeOffer", ui, false).gameObject;
		topBar.Store = store.gameObject;
		topBar.LevelSelect = Add<LevelSelection>("LevelSelect", ui, false).gameObject;
		topBar.CashCoinsPanel = Add<InAppScreenHandler>("CashCoinsPanel", ui, false).gameObject;
		return topBar;
	}

	// One of the level's four sections: its spawn manager (hidden until the player reaches it) with
	// the spawn points ahead of the section's start position.
	static EnemySpawnManager Spawner(int i, Vector3 at)
	{
		var m = Add<EnemySpawnManager>("SpawnManager" + i, null, false);
		m.tag = Constants.T_SPAWNMANAGER;
		m.transform.position = at;
		m.SpawnPointParent = Points("SpawnPoints", m.transform, 1.5f, 40, -10, 0, 10)[0].parent.gameObject;
		m.TankSpawnPointParent = Points("TankSpawnPoints", m.transform, 1.5f, 50, -15, 15)[0].parent.gameObject;
		m.CopterSpawnPointParent = Points("CopterSpawnPoints", m.transform, 55, 60, 0)[0].parent.gameObject;
		m.PlaneSpawnPointParent = Points("PlaneSpawnPoints", m.transform, 30, 150, 0)[0].parent.gameObject;
		m.tutorialPoints = Points("TutorialPoints", m.transform, 1.5f, 30, -12, -6, 0, 6, 12);
		return m;
	}

	static BarrelScript Barrel(Vector3 at)
	{
		var barrel = Add<BarrelScript>("Barrel", null, true, typeof(BoxCollider), typeof(MeshRenderer), typeof(AudioSource));
		barrel.tag = Constants.T_BARREL;
		barrel.transform.position = at;
		barrel.particles = Obj("particles", barrel.transform, true, typeof(BoxCollider), typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		Trigger(barrel.particles.gameObject);
		return barrel;
	}

	// What the pools copy. A prefab is an inactive object: its copies wake when spawned.
	static void Prefabs()
	{
		Enemy<EnemySoldierScript>("Soldier", true);
		Enemy<EnemyCommandoScript>("Commando", true);
		Enemy<EnemyMGJeepScript>("MGJeep", true);
		Enemy<EnemyRocketJeepScript>("RocketJeep", true);
		Enemy<EnemyTankScript>("Tank", true);
		Enemy<EnemyBossScript>("BossTank", true);
		Enemy<EnemyCopterScript>("Copter", false).isCopter = true;
		Enemy<EnemyPlaneScript>("Plane", false).isPlane = true;
		var rocket = Add<EnemyRocketScript>("Rocket", null, false, typeof(AudioSource));
		rocket.tag = "Rocket";
		Add<FireEffectParticleScript>("FireEffect", null, false);
		var bullet = Add<Bullet>("Bullet", null, false, typeof(SphereCollider));
		bullet.GetComponent<SphereCollider>().isTrigger = true;
		bullet.explosionPrefab = Add<Explosion>("Explosion", null, false);
		var bomb = Add<AirStrikeBomb>("AirStrikeBomb", null, false, typeof(MeshRenderer), typeof(AudioSource));
		bomb.particles = Obj(Constants.N_A_EXPLOSION, bomb.transform, true, typeof(SphereCollider), typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		Trigger(bomb.particles.gameObject);
		var missile = Add<LaserMissile>("LaserMissile", null, false, typeof(AudioSource));
		missile.collider = Obj(Constants.L_M_EXPLOSION, missile.transform, true, typeof(BoxCollider)).GetComponent<BoxCollider>();
		// The blast reaches the 2 units from its target at which LaserMissile explodes.
		missile.collider.size = new Vector3(4, 4, 4);
		Trigger(missile.collider.gameObject);
		Trigger(Add<MineItemScript>(Constants.N_MINE, null, false, typeof(BoxCollider)).gameObject);
		// Flight and fire values of the prefabs (scene data the code does not hold).
		rocket.movementSpeed = missile.movementSpeed = 20;
		rocket.rotationSpeed = missile.rotationSpeed = 5;
		rocket.blastTime = missile.blastTime = 1;
		bullet.explosionPrefab.duration = 0.5f;
		bullet.explosionPrefab.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	}

	// An enemy: its collider, a child collider named "Head", a Rigidbody (so that a ray hitting
	// either reports the enemy), its health bar, and a NavMeshAgent for those that walk or drive.
	static T Enemy<T>(string name, bool walks) where T : EnemyScript
	{
		var e = Add<T>(name, null, false, typeof(BoxCollider), typeof(Rigidbody), typeof(HealthScript));
		e.tag = Constants.T_ENEMY;
		e.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		e.healthScript = e.GetComponent<HealthScript>();
		if (walks) e.gameObject.AddComponent<NavMeshAgent>();
		e.Head = Obj("Head", e.transform, true, typeof(BoxCollider));
		e.Head.transform.localPosition = new Vector3(0, 1.25f, 0);
		e.Head.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		// Move and fire values (scene data the code does not hold).
		e.fireRate = e.startDelay = 1;
		// Long enough for the longest death (a copter falls for 3 s) and for setkillShot's 1.2 s wait.
		e.recycleDelay = 3;
		e.fireDamage = 2;
		e.moveSpeed = e.rotationSpeed = 5;
		e.movementSpeed = 20;
		e.planeFireDistance = 40;
		e.planeReturnDistance = 120;
		e.planeLookBackTime = 2;
		return e;
	}

	static void Trigger(GameObject go)
	{
		var c = go.GetComponent<Collider>();
		c.isTrigger = true;
		c.enabled = false;
	}

	// Children p1..pN of a new object, at (x, y, z) for each x; returns their transforms.
	static Transform[] Points(string name, Transform parent, float y, float z, params float[] xs)
	{
		var group = Obj(name, parent, true).transform;
		return xs.Select((x, i) =>
		{
			var p = Obj("p" + (i + 1), group, true).transform;
			p.localPosition = new Vector3(x, y, z);
			return p;
		}).ToArray();
	}

	static GameObject Obj(string name, Transform parent, bool active, params Type[] components)
	{
		var go = new GameObject(name);
		if (!active) go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		foreach (var t in components)
		{
			var c = go.AddComponent(t);
			// Nothing in the game lets a body fall; BarricadePiece turns this off when it throws one.
			if (c is Rigidbody) ((Rigidbody)c).isKinematic = true;
		}
		return go;
	}

	static T Add<T>(string name, Transform parent, bool active = true, params Type[] components) where T : Component
	{
		return Obj(name, parent, active, components.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
	}

	// Gives the named fields of owner their placeholders under parent rather than under owner.
	static void Under(Transform parent, MonoBehaviour owner, params string[] fields)
	{
		foreach (var name in fields)
		{
			var f = owner.GetType().GetField(name);
			f.SetValue(owner, Make(f.FieldType, name, parent, owner.GetType().Name + "." + name, 0));
		}
	}

	// The reflection pass: every serialized reference of a game script that is still null gets the
	// scene's one instance of that game script, or else a new placeholder child.
	static void Fill(params string[] leaveNull)
	{
		keepNull.Clear();
		keepNull.UnionWith(leaveNull);
		built = Engine.AllObjects.SelectMany(Scripts).ToList();
		foreach (var m in built) work.Enqueue(m);
		while (work.Count > 0)
		{
			var m = work.Dequeue();
			for (var t = m.GetType(); t.Assembly == typeof(GameState).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						Fill(m, f, t.Name + "." + f.Name);
		}
	}

	static void Fill(MonoBehaviour m, FieldInfo f, string key)
	{
		if (keepNull.Contains(key)) return;
		var value = f.GetValue(m);
		var type = f.FieldType;
		if (type.IsArray)
		{
			var array = (Array)value;
			if (array == null) f.SetValue(m, array = Array.CreateInstance(type.GetElementType(), Spec(key, 0)));
			if (typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
				for (int i = 0; i < array.Length; i++)
					if ((UnityEngine.Object)array.GetValue(i) == null)
						array.SetValue(Make(type.GetElementType(), f.Name + i, m.transform, key, i), i);
		}
		else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && (UnityEngine.Object)value == null)
		{
			var found = built.Where(type.IsInstanceOfType).ToList();
			f.SetValue(m, found.Count == 1 ? found[0] : Make(type, f.Name, m.transform, key, 0));
		}
	}

	// A placeholder for a field: a GameObject (inactive unless the spec says), a Transform, or a
	// component on a new active child.
	static UnityEngine.Object Make(Type type, string name, Transform parent, string key, int index)
	{
		var components = spec.TryGetValue(key, out var s) ? s.OfType<Type>().ToList() : new List<Type>();
		bool component = typeof(Component).IsAssignableFrom(type) && type != typeof(Transform);
		if (component) components.Add(type.IsAbstract ? type.Assembly.GetTypes().First(t => type.IsAssignableFrom(t) && !t.IsAbstract) : type);
		var go = Obj(name, parent, component || type == typeof(Transform) || index < Spec(key, 1), components.ToArray());
		foreach (var c in Scripts(go)) work.Enqueue(c);
		if (type == typeof(GameObject)) return go;
		return go.GetComponent(type);
	}

	static readonly Type[] gameScripts = typeof(GameState).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).ToArray();

	// The game's scripts on an object.
	static IEnumerable<MonoBehaviour> Scripts(GameObject go)
	{
		return gameScripts.Select(t => go.GetComponent(t) as MonoBehaviour).Where(c => c != null).Distinct();
	}

	static int Spec(string key, int i)
	{
		return spec.TryGetValue(key, out var s) && s.Length > i && s[i] is int ? (int)s[i] : 0;
	}
}
