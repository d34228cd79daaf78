/*
 * Static balance tables and formulas for guns, armour, powers, kill bonuses and XP. The arrays are
 * indexed by gun or armour level. The methods turn kills into XP, compute level thresholds and
 * apply booster multipliers read from PreferenceManager.
 */
using GameAnalyticsSDK;
using P31RestKit.MiniJSON;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class STATCONSTANTS
{
    /// <summary>
    /// Eleven entries, one per gun, matching TOTAL_GUNS; the first gun costs nothing.
    /// </summary>
    public static readonly int[] gunCoinPrice = new int[] { 0, 80, 120, 200, 300, 450, 600, 800, 900, 1050, 1250 };
    /// <summary>
    /// Written as percentages over 100, giving 1.0, 1.75, 2.5 and 3.25.
    /// </summary>
    public static readonly float[] GunRateUpgrade = new float[] { 100f / 100, 175f / 100, 250f / 100, 325f / 100 };
    public static readonly float[] GunRateBasePrice = new float[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 980, 1050 };
    public static readonly float[] GunRatePriceStep = new float[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 980, 1050 };
    public static readonly float[] GunBaseRate = new float[] { 70, 120, 200, 300, 330, 360, 390, 420, 450, 480, 500 };
    public static readonly int[] GunLevelStep = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
    public static readonly int[] baseGunRate = new int[] { 20, 35, 45, 55 };

    public const int POWER_REFILL_PRICE = 1;
    public const int HEALTH_REFILL_PRICE = 1;
    public const float MAX_POWER = 100;
    public const float MAX_HEALTH = 100;

    public const int PRIMARY_POWER = 33;
    public const int INTERMEDIATE_POWER = 66;
    public const int ADVANCED_POWER = 99;

    public const int LV_POWER_PRIMARY = 1;
    public const int LV_POWER_INTERMEDIATE = 6;
    public const int LV_POWER_ADVANCED = 12;

    public const int MINES_LV1_DAMAGE = 12;
    public const int MINES_LV2_DAMAGE = 18;
    public const int MINES_LV3_DAMAGE = 24;

	/// <summary>
	/// Each BONUS pair gives the minimum and maximum kill reward; the commando and copter scripts
	/// draw from the COMANDER and COPTER pairs.
	/// </summary>
	public const int BONUS_SOLDIER_MIN = 5;
	public const int BONUS_SOLDIER_MAX = 7;

	public const int BONUS_COMANDER_MIN = 8;
	public const int BONUS_COMANDER_MAX = 12;
    
    public const int BONUS_MGJEEP_MIN = 13;
	public const int BONUS_MGJEEP_MAX = 16;
    
	public const int BONUS_ROCKETJEEP_MIN = 17;
	public const int BONUS_ROCKETJEEP_MAX = 20;
    
    public const int BONUS_COPTER_MIN = 21;
	public const int BONUS_COPTER_MAX = 24;

	public const int BONUS_TANK_MIN = 25;
	public const int BONUS_TANK_MAX = 28;

	public const int BONUS_PLANE_MIN = 26;
	public const int BONUS_PLANE_MAX = 29;

	public const int BONUS_LEVEL_COMPLETION = 1;
	public const int BONUS_GOOD_HEALTH = 1;
	public const int BONUS_BOSS_LEVEL = 2;

	public const int MIN_LIMIT = 500;
	public const int MAX_LIMIT = 700;
	public const float DIVIDER = 1000;
    public const int TOTAL_GUNS = 11;
    public const int TOTAL_ARMOR = 9;
    public const int BASE_GRENADE_GUN_RATE = 10;

    public static  readonly int[] gunAttack = {6,9,12,14,16,18,20,22,24,26,28};     
	public static readonly int XP_PER_SIMPLEKILL = 10;
	public static readonly int XP_PER_HEADSHOT = 20;
    private static readonly int XP_MULTIPLIER = 100;
    		
	/// <summary>
	/// Nine entries each, matching TOTAL_ARMOR; armorValue rises by 5 per level.
	/// </summary>
	public static readonly int[] armorCoinPrice = new int[] { 0, 70, 120, 200, 300, 450, 600, 800, 1000 };
	public static readonly int[] armorValue = new int[] { 5, 10, 15, 20, 25, 30, 35, 40, 45 };


    public const float ATTACK_BOOSTER_OFFSET = 0.2f;
    public const float XP_BOOSTER_OFFSET = 0.2f;
    public const float CASH_BOOSTER_OFFSET = 0.2f;

    /// <summary>
    /// Simple kills earn 10 XP and headshots 20, and the sum is scaled by the XP booster and
    /// rounded up. At booster level 1, 3 kills and 2 headshots give 70 XP.
    /// </summary>
    public static void calculateAndSaveXp(int simpleKills, int headshots) {
        int xpAmount = (simpleKills * XP_PER_SIMPLEKILL) + (headshots * XP_PER_HEADSHOT);

        xpAmount = Mathf.CeilToInt(xpAmount * XpBoosterMultiplier());

        PreferenceManager.updatePlayerXP(xpAmount);
    }

    /// <summary>
    /// The threshold for the current level is (level + 1)² × 100, so level 0 needs 100 XP and level
    /// 2 needs 900.
    /// </summary>
    public static int getCurrentMaxXp() {
        int currentLvl = PreferenceManager.getXpLevel();
        int currentLvlMaxXp = (currentLvl + 1) * (currentLvl + 1) * XP_MULTIPLIER;

        return currentLvlMaxXp;
    }
    /// <summary>
    /// The same formula with level − 1; at level 2 it gives 400.
    /// </summary>
    public static  int getPrevMaxXp()
    {
        int currentLvl = PreferenceManager.getXpLevel() - 1;
        int currentLvlMaxXp = (currentLvl + 1 ) * (currentLvl + 1) * XP_MULTIPLIER;

        return currentLvlMaxXp;
    }

    /// <summary>
    /// Calls incrementXpLevel at most once per call, even if XP passes several thresholds. Each
    /// level-up also grants 1 coin and submits the XP total as a score. Returns whether a level was
    /// gained.
    /// </summary>
    public static bool updateXpLevel() {
        int currentXp = PreferenceManager.getPlayerXP();
        int requiredXp = getCurrentMaxXp();
        if (currentXp >= requiredXp) {
            PreferenceManager.incrementXpLevel();
            PreferenceManager.incrementPlayerCoins(1);
            PlayServicesManager.SubmitScore(PreferenceManager.getPlayerXP(), string.Empty);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Level 1 means no boost. Each level above it adds 0.2, so level 2 gives 1.2 and level 3
    /// gives 1.4.
    /// </summary>
    public static float attackBoosterMultiplier() {
        int level = PreferenceManager.getAttackBoosterLevel();
        if (level == 1)
            return 1.0f;
        return 1 + ((level - 1) * ATTACK_BOOSTER_OFFSET);
    }

    /// <summary>
    /// Same rule as attackBoosterMultiplier with XP_BOOSTER_OFFSET; level 4 gives 1.6.
    /// </summary>
    public static float XpBoosterMultiplier() { 
        int level = PreferenceManager.getXpBoosterLevel();
        if (level == 1)
            return 1.0f;
        return 1 + ((level - 1) * XP_BOOSTER_OFFSET);
    }

    /// <summary>
    /// Same linear rule with CASH_BOOSTER_OFFSET.
    /// </summary>
    public static float cashBoosterMultiplier() {
        int level = PreferenceManager.getCashBoosterLevel();
        if (level == 1)
            return 1.0f;
        return 1 + ((level - 1) * CASH_BOOSTER_OFFSET);
    }
}
