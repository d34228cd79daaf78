/*
 * Holds shared game state and tuning as statics: tags, scene names, upgrade thresholds, level and
 * mission counters, in-game currency, store layout tables and small helpers. Mutable statics are
 * written by other classes, such as AirStrikeScript writing AIRSTRIKE_DAMAGE, and keep their
 * values across scene loads. reset clears the per-level counters between games. getStore, getMenu
 * and getHud search the scene by tag. getLevelTime and getMissionType derive per-level values from
 * the level number and mission counter in PreferenceManager.
 */
using System;
using UnityEngine;

public class Constants {

    public const string PACKAGE_NAME = "com.example.army.commander3d";

    // Tags
    public const string T_PLAYER        = "Player";
    /// <summary>
    /// Tag strings must match tags defined in the Unity tag manager; FindGameObjectWithTag throws
    /// for an undefined tag.
    /// </summary>
    public const string T_ENEMY         = "enemy";
    public const string T_BARREL        = "Barrel";

    public const string N_A_EXPLOSION    = "A_Explosion";
    public const string L_M_EXPLOSION    = "P_Explosion";

    /// <summary>
    /// Used as tags for scene lookups; getStore, getMenu and getHud search by the last three.
    /// </summary>
    public const string T_SPAWNMANAGER  = "SpawnManager";
    public const string T_STORE         = "Store";
    public const string T_MENU          = "Menu";
    public const string T_HUD           = "Hud";

    public const string ID_TOUCHPAD     = "Touchpad";
    /// <summary>
    /// These equal Unity's default input axis names.
    /// </summary>
    public const string M_H             = "Horizontal";
    public const string M_V             = "Vertical";
   

    // Setting Constants
    public const int AIR_STRIKE_BASE_DAMAGE     = 30;
    /// <summary>
    /// AirStrikeScript compares the stored level with &gt;= against these, so level 6 reaches tier
    /// 2 and level 12 reaches tier 3. The values match SC.P_LEVEL_1 to P_LEVEL_3.
    /// </summary>
    public static int LV_AIRSTRIKE_1            = 1;
    public static int LV_AIRSTRIKE_2            = 6;
    public static int LV_AIRSTRIKE_3            = 12;
    public static int BASE_HEADSHOT_DAMAGE      = 10;

    public static string N_EXITTRIGGER  = "PAB_Exit";

    public const int LASER_ATTACK_BASE_DAMAGE   = 100;
    /// <summary>
    /// Added once per airstrike level in AirStrikeScript.setPowerDetails.
    /// </summary>
    public const int SPECIAL_POWER_DAMAGE_UPGRADE = 5;
    /// <summary>
    /// Also used in getMissionType as the level interval that forces a KillNUnits mission.
    /// </summary>
    public const int REFILL_COST_GEM            = 10;

    public const string N_MINE          = "Mine";

    /// <summary>
    /// Stays 0 until AirStrikeScript.setPowerDetails runs.
    /// </summary>
    public static float AIRSTRIKE_DAMAGE        = 0;
    public static float MINE_DAMAGE             = 0;
    public static float LASER_DAMAGE            = 0;

    public static int CLIP_SIZE                 = 25;


    // Guns
    public const int GUN_ID             = 3;
    public const int TOTAL_GUNS         = 8;
    public static int totalFires        = 0;

    public static int CurrentGun        = 3;

    public static string GunAttack1     = "AirGunAttack1";
    public static string GunAttack2     = "AirGunAttack2";
    public static string GunAttack3     = "AirGunAttack3";
    public static string GunAttack4     = "AirGunAttack4";
    /// <summary>
    /// Canon passes this key to PreferenceManager.getAirGunAttack to read player bullet damage.
    /// </summary>
    public static string currentSelectedGunAttack = GunAttack1;


    public static string GunRate1       = "AirGunRate1";
    public static string GunRate2       = "AirGunRate2";
    public static string GunRate3       = "AirGunRate3";
    public static string GunRate4       = "AirGunRate4";
    public static string currentSelectedGunRate = GunRate1;


    public static String storeTutorialString    = String.Empty;
    public static String eventRegistrationString = String.Empty;

    public static String promoString             = String.Empty; 

    public static int totalSpawn        = 0;
    public static bool isFromCashBought = false;

    /// <summary>
    /// Scene-navigation state shared across scene loads; these fields all start at SPLASH.
    /// </summary>
    public static Android_Scene prevScene = Android_Scene.SPLASH;
	public static bool IsFirstTime      = true;

    public static Android_Scene beforePlusScene = Android_Scene.SPLASH;

    public static Android_Scene Current_Scene = Android_Scene.SPLASH;

    public static bool IsStoreFirstTime   = true;

    public static bool StoreFromMenu    = false;

    public static bool CashSelected     = false; //Clicking on Cash/Coin or GasBomb check

    public static bool isoneTimeOffer   = false;

	public static bool fromLevelComplete = false;

	public static bool isGotHit			= false;

	public static bool isShowingLeadbolt = false;

    public static bool isAmazonBuild    = false;

    public static bool hasGameplayStopped = false;

	public static bool isEnergyBarTweening = false;

    public static bool isLevelUp        = false;

    public static bool isMoveLeft       = false;
    public static bool isMoveRight      = false;

//  Enemy Constants
    public const int MAX_SPAWNABLE      = 5;
	public static int totalEnemies 		= 0;
    public static int UNITS_IN_SCENE    = 0;
    /// <summary>
    /// Aliases of the LMC unit ids, so TROOPER_1 through PLANE equal 0 through 6.
    /// </summary>
    public const int TROOPER_1 = LMC.SOLDIER, TROOPER_2 = LMC.ROCKET, JEEPER_1 = LMC.MG_JEEP, JEEPER_2 = LMC.ROCKET_JEEP, COPTER = LMC.COPTER, TANK = LMC.TANK, PLANE = LMC.PLANE;

	public static bool LevelSwitchFromMenu = true;

    public static bool isKillShot       = false;

    public static int total_kill = 0;
    public static int kill_count_soldier = 0;
    public static int kill_count_rocket = 0;
    public static int kill_count_mgJeep = 0;
    public static int kill_count_rocketjeep = 0;
    public static int kill_count_tank = 0;
    public static int kill_count_copter = 0;
    public static int kill_count_plane = 0;

    public static int total_count_soldier = 0;
    public static int total_count_Jeep = 0;
    public static int total_count_tank = 0;
    public static int total_count_copter = 0;
    public static int total_count_plane = 0;

    public static string NEW_UNIT_NAME = string.Empty;

    // Mission Variable
    public static int RATEUS_COUNTER = 0;
    public static int SHOW_RATEUS_VALUE = 3;

    /// <summary>
    /// Divisor in getMissionType, so only the first two MissionType values (KillNUnits and Timed)
    /// come from the counter.
    /// </summary>
    public const int TOTAL_MISSION_TYPES        = 2;

    public static MissionType currentMissionType = Constants.MissionType.KillNUnits;
    public static int UnitToKill_Id             = 0;
    public static int Total_UnitToKill          = 5;
    public static int UnitToKill_Count          = 0;

    // PAB => Protect And Battle Mission Variable
    public static int PAB_UnitToKill            = 5;
    public static int PAB_UnitToEscape          = 15;
    public static int PAB_CurrentEscapeCount    = 0;
    public static int PAB_CurrentKillCount      = 0;
    public static int PAB_CurrentEnemyPresent   = 0;
    public static int PAB_MaxEnemyPresent       = 15;

    /// <summary>
    /// getMissionType casts an int to this enum, so reordering members changes which mission each
    /// counter value picks.
    /// </summary>
    public enum MissionType {
        KillNUnits,
        Timed,
        KillTUnit,
        PointAtoB, Survival
    }

    //In Game
    public static int currentCash = 0;
    public static int currentCoin = 0;
    public static int stageBonus = 0;
    //end level 
    public static int killBonus =  0;
    public static bool isGameOver = false;

    // Scroll Constants
    public static readonly float[] GunScrollPosition = 
    {
        0f, 0f, 0f, 232f, 336f, 445f, 562f, 660f, 767f, 860f, 860f
    };

    public static readonly float[] ArmorScrollPosition = 
    {
        0f, 0f, 138f, 238f, 338f, 438f, 538f, 645f, 645f
    };

    public static int TC = 0;

    /// <summary>
    /// Not readonly, so both the array reference and its elements can be replaced.
    /// </summary>
    public static Vector3[] GunZoomPositions = 
    {
        new Vector3(-0.08f, -0.34f, -0.12f),
        new Vector3(-0.09107706f, -0.3845684f, 0.5199608f),
        new Vector3(-0.058f, -0.36f, 0.074f),
        new Vector3(-0.4f, -0.33f, -0.35f),
        new Vector3(-0.51f, -0.36f, 0.067f),
        new Vector3(0.06f, -0.36f, 0.067f),
        new Vector3(0.06f, 0.08f, 0.067f),
        new Vector3(0.06f, -0.36f, 0.067f),
        new Vector3(0.06f, -0.29f, 0.067f),
        new Vector3(-0.3f, -0.56f, -0.56f),
        new Vector3(-0.28f, -0.35f, 0.05f)
    };

    public static float PLAYER_ROT_Y = 0;

    /// <summary>
    /// These strings must match scene names in the build settings for loading by name to work.
    /// </summary>
    public static class SceneName 
	{
		public const string Menu            = "Menus";
		public const string Loading         = "LoadingScene";
		public const string Gameplay        = "enemy shooter";
	}

    public enum Android_Scene
    {
        SPLASH,
        MENU, 
        LOADING, 
        STORE, 
        LEVELSELECT, 
        GAMEPLAY,
        LEVELFAILCOMPLETE,
        ONETIMEOFFER,
        CASHCOINPANEL
    }

    public enum Bullet_Pattern {
        STRAIGHT,
        FOLLOW
    }

    public static bool isOneTimeShowing = false;

    public static class WeaponDamage
    {
        public const float DEFAULT = 5f;
    }


    // Constants for sound
    public static bool soundBool = false;

    public static string INAPP_CURRENCY = "USD";
    public static string EventStringStore = string.Empty;
    public static string EventStringIAPStore = string.Empty;


    /// <summary>
    /// Returns radians in the range -π to π, measured from start to dest. For example, dest (1,1)
    /// and start (0,0) give Atan2(1,1) ≈ 0.785.
    /// </summary>
    public static float getAngle(Vector2 destVect, Vector2 startVect)
    {
        float dx = destVect.x - startVect.x;
        float dy = destVect.y - startVect.y;
        float theta = Mathf.Atan2(dy, dx);
        return theta;
    }

    /// <summary>
    /// Clears kill and total counters, cash, coins, stage and kill bonus. It leaves the PAB
    /// counters and totalEnemies unchanged.
    /// </summary>
    public static void reset() {

		// Clears the gameplay flags along with the counters, so a new level begins neither stopped
		// nor over.
		hasGameplayStopped		= false;
		isGameOver				= false;
		int countReset			= 0;

        kill_count_plane 		= countReset;
        kill_count_rocketjeep  	= countReset;
        kill_count_mgJeep       = countReset;
        kill_count_copter   	= countReset;
        kill_count_rocket  		= countReset;
        kill_count_soldier  	= countReset;
        kill_count_tank  		= countReset;



        total_count_plane 		= countReset;
        total_count_Jeep		= countReset;
        total_count_copter		= countReset;
        total_count_soldier		= countReset;
        total_count_tank		= countReset;



        currentCash = currentCoin = 0;
		stageBonus = 0;
		killBonus = 0;

		UnitToKill_Count		= countReset;
		
		// Also clears LMC's global kill counter, which lives in another class.
		LMC.g_enemiesKilled		= countReset;
		
		Constants.UNITS_IN_SCENE	= 0;
		
		Constants.total_kill    =   0;
	}

  

    /// <summary>
    /// Searches the scene by tag whenever store is null. Nothing in this class assigns store, so
    /// every call searches. With no tagged object, the GetComponent call throws a
    /// NullReferenceException.
    /// </summary>
    public static StoreScript getStore() {
        if(store == null) {
            return GameObject.FindGameObjectWithTag(T_STORE).GetComponent<StoreScript>();
        }
        return store;
    }

    public static MainMenu getMenu() {
        if (menu == null)
        {
            return GameObject.FindGameObjectWithTag(T_MENU).GetComponent<MainMenu>();
        }
        return menu;
    }

    public static HudScript getHud() {
        if (hud == null)
        {
            return GameObject.FindGameObjectWithTag(T_HUD).GetComponent<HudScript>();
        }
        return hud;
    }

    /// <summary>
    /// Adds TIME_STEP per level to BASE_TIME, so level 5 gives 30 + 3 × 5 = 45.
    /// </summary>
    public static float getLevelTime()
    {
        return BASE_TIME + TIME_STEP * PreferenceManager.getLevelNumber();
    }


    public static MissionType getMissionType()
    {
        // Uses the counter modulo 2: a counter of 7 gives 1, which is Timed, and 8 gives
        // KillNUnits.
        MissionType missionType     = (MissionType)(PreferenceManager.MissionTypeCounter % TOTAL_MISSION_TYPES);

        // Every tenth level (10, 20, …) is forced to KillNUnits, whatever the counter says.
        if (PreferenceManager.getLevelNumber() % REFILL_COST_GEM == 0)
        {
            missionType = MissionType.KillNUnits;
        }


        Debug.Log("##################### Mission Type : " + missionType);

        return missionType;
    }

    public static void RecycleAllUnits()
    {

        // FindGameObjectsWithTag returns only active objects, so units that are already inactive
        // are not touched.
        GameObject[] units      = GameObject.FindGameObjectsWithTag(Constants.T_ENEMY);

        for (int i = 0; i < units.Length; ++i)
        {

            units[i].GetComponent<EnemyScript>().Recycle();
        }
    }

    /// <summary>
    /// Base and per-level step, in seconds, used by getLevelTime.
    /// </summary>
    protected const float BASE_TIME                         = 30.0f;
    protected const float TIME_STEP                         = 3.0f;
    

    private static StoreScript store;
    private static MainMenu menu;
    private static HudScript hud;

}
