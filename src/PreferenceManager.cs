/*
 * Reads and writes the saved game state as static calls on PlayerPrefs, with no instance or cached
 * copy, so each read goes to PlayerPrefs and a write is seen by the next read. Each value lives
 * under one string key, and its getter passes a default that stands for a new player's value when
 * that key was never written. Increments go through addInt with the same default, so the first
 * change on a fresh save builds on that default rather than on zero. Booleans go through getFlag
 * and setFlag, and the gun fire rates go through two private helpers keyed by gun id.
 */
using UnityEngine;

/// <summary>
/// Saved progress over PlayerPrefs. Flags are kept as 0/1 ints. Guns run 1..11 and armours 1..9;
/// gun 1 and armour 1 are owned from the start.
/// </summary>
public class PreferenceManager
{
	// A new player can pay for the store tutorial's two steps: the first gun-1 upgrade (100 cash)
	// and an airstrike (7 coins).
	private const int START_CASH = 100;
	private const int START_COINS = 7;
	// The gameplay tutorial's air strike step needs one in stock.
	private const int START_AIRSTRIKES = 1;

	/// <summary>
	/// Only a stored 1 reads as true; an unwritten key gives the default 0 and so reads as false,
	/// as does any other stored number.
	/// </summary>
	private static bool getFlag(string key) { return PlayerPrefs.GetInt(key, 0) == 1; }
	/// <summary>
	/// Writes true as 1 and false as 0, the form getFlag reads back.
	/// </summary>
	private static void setFlag(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
	/// <summary>
	/// Hands the default to PlayerPrefs, so a stored 0 is returned as 0 and is not replaced by def.
	/// </summary>
	private static int getInt(string key, int def) { return PlayerPrefs.GetInt(key, def); }
	/// <summary>
	/// Reads with the same default as the matching getter, so with no PlayerCash key
	/// incrementPlayerCash(50) stores 100 + 50 = 150; the sum is stored as given, so a decrement
	/// larger than the stored value leaves a negative number.
	/// </summary>
	private static void addInt(string key, int def, int amount) { PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, def) + amount); }

	/// <summary>
	/// Each of these flag properties reads and writes one key through getFlag and setFlag, so an
	/// unset key reads as false.
	/// </summary>
	public static bool AdsRemoved { get { return getFlag("AdsRemoved"); } set { setFlag("AdsRemoved", value); } }
	public static bool HasLogIn { get { return getFlag("HasLogIn"); } set { setFlag("HasLogIn", value); } }
	public static bool HasRatedUs { get { return getFlag("HasRatedUs"); } set { setFlag("HasRatedUs", value); } }
	/// <summary>
	/// The counter setters write the int directly; an unset counter reads as 0.
	/// </summary>
	public static int MissionTypeCounter { get { return getInt("MissionTypeCounter", 0); } set { PlayerPrefs.SetInt("MissionTypeCounter", value); } }
	public static int OTOCounter { get { return getInt("OTOCounter", 0); } set { PlayerPrefs.SetInt("OTOCounter", value); } }

	// Whether each enemy type has been met.
	public static bool IsEnemey1 { get { return getFlag("IsEnemy1"); } set { setFlag("IsEnemy1", value); } }
	/// <summary>
	/// The keys are IsEnemy1 to IsEnemy7, spelt differently from the property names, so code
	/// reading PlayerPrefs directly must use the key.
	/// </summary>
	public static bool IsEnemey2 { get { return getFlag("IsEnemy2"); } set { setFlag("IsEnemy2", value); } }
	public static bool IsEnemey3 { get { return getFlag("IsEnemy3"); } set { setFlag("IsEnemy3", value); } }
	public static bool IsEnemey4 { get { return getFlag("IsEnemy4"); } set { setFlag("IsEnemy4", value); } }
	public static bool IsEnemey5 { get { return getFlag("IsEnemy5"); } set { setFlag("IsEnemy5", value); } }
	public static bool IsEnemey6 { get { return getFlag("IsEnemy6"); } set { setFlag("IsEnemy6", value); } }
	public static bool IsEnemey7 { get { return getFlag("IsEnemy7"); } set { setFlag("IsEnemy7", value); } }

	// Level
	public static int getLevelNumber() { return getInt("LevelNumber", 1); }
	/// <summary>
	/// A save with no LevelNumber key starts at level 1.
	/// </summary>
	public static void setLevelNumber(int level) { PlayerPrefs.SetInt("LevelNumber", level); }

	// Currencies: coins (gems) and cash
	public static int getPlayerCoins() { return getInt("PlayerCoins", START_COINS); }
	/// <summary>
	/// Coins and cash use START_COINS and START_CASH both as the getter default and as the base of
	/// every change, so the two never disagree on a new save.
	/// </summary>
	public static int getPlayerCash() { return getInt("PlayerCash", START_CASH); }
	public static void incrementPlayerCoins(int amount) { addInt("PlayerCoins", START_COINS, amount); }
	public static void incrementPlayerCash(int amount) { addInt("PlayerCash", START_CASH, amount); }
	/// <summary>
	/// A decrement adds the negated amount, so on a new save decrementPlayerCoins(7) stores 7 - 7 =
	/// 0.
	/// </summary>
	public static void decrementPlayerCoins(int amount) { addInt("PlayerCoins", START_COINS, -amount); }
	public static void decrementPlayerCash(int amount) { addInt("PlayerCash", START_CASH, -amount); }

	// XP
	public static int getPlayerXP() { return getInt("PlayerXP", 0); }
	/// <summary>
	/// XP and XpLevel both start at 0, and incrementXpLevel raises the level by exactly one per
	/// call.
	/// </summary>
	public static void updatePlayerXP(int amount) { addInt("PlayerXP", 0, amount); }
	public static int getXpLevel() { return getInt("XpLevel", 0); }
	public static void incrementXpLevel() { addInt("XpLevel", 0, 1); }

	// Tutorials: each getter and setter pair shares one key.
	public static bool getGameTutorialShowin() { return getFlag("GameTutorialShown"); }
	/// <summary>
	/// These setters only ever write true, so once a tutorial is marked shown it stays marked
	/// unless the key is deleted.
	/// </summary>
	public static void setGameTutorialShown() { setFlag("GameTutorialShown", true); }
	public static bool getStoreTutorialShown() { return getFlag("StoreTutorialShown"); }
	public static void setStoreTutorialShowin() { setFlag("StoreTutorialShown", true); }

	// Guns
	public static int getSelectedGun() { return getInt("SelectedGun", 1); }
	/// <summary>
	/// With no SelectedGun key, gun 1 is selected.
	/// </summary>
	public static void setSelectedGun(int id) { PlayerPrefs.SetInt("SelectedGun", id); }
	/// <summary>
	/// Gun 1 answers unlocked whatever is stored, so setIsGunUnLocked(1, false) does not change
	/// this result; other ids read keys such as GunUnLocked3.
	/// </summary>
	public static bool getIsGunUnLocked(int id) { return id == 1 || getFlag("GunUnLocked" + id); }
	public static void setIsGunUnLocked(int id, bool value) { setFlag("GunUnLocked" + id, value); }

	// Fire rate per gun, starting at STATCONSTANTS.GunBaseRate; keys as Constants.GunRate1.
	private static int getAirGunRate(int id) { return getInt("AirGunRate" + id, (int)STATCONSTANTS.GunBaseRate[id - 1]); }
	/// <summary>
	/// Both helpers default to STATCONSTANTS.GunBaseRate[id - 1] cast to int, so gun 1 uses element
	/// 0 and a fractional base rate is cut toward zero; an id of 0 or one past the array's end
	/// throws IndexOutOfRangeException.
	/// </summary>
	private static void upgradeAirGunRate(int id, int step) { addInt("AirGunRate" + id, (int)STATCONSTANTS.GunBaseRate[id - 1], step); }
	/// <summary>
	/// The eleven getters and eleven upgraders are fixed wrappers that pass their own gun id to the
	/// helpers above.
	/// </summary>
	public static int getAirGunRate1() { return getAirGunRate(1); }
	public static int getAirGunRate2() { return getAirGunRate(2); }
	public static int getAirGunRate3() { return getAirGunRate(3); }
	public static int getAirGunRate4() { return getAirGunRate(4); }
	public static int getAirGunRate5() { return getAirGunRate(5); }
	public static int getAirGunRate6() { return getAirGunRate(6); }
	public static int getAirGunRate7() { return getAirGunRate(7); }
	public static int getAirGunRate8() { return getAirGunRate(8); }
	public static int getAirGunRate9() { return getAirGunRate(9); }
	public static int getAirGunRate10() { return getAirGunRate(10); }
	public static int getAirGunRate11() { return getAirGunRate(11); }
	/// <summary>
	/// The step is added to the stored rate, so a gun's first upgrade starts from its base rate.
	/// </summary>
	public static void upgradeAirGunRate1(int step) { upgradeAirGunRate(1, step); }
	public static void upgradeAirGunRate2(int step) { upgradeAirGunRate(2, step); }
	public static void upgradeAirGunRate3(int step) { upgradeAirGunRate(3, step); }
	public static void upgradeAirGunRate4(int step) { upgradeAirGunRate(4, step); }
	public static void upgradeAirGunRate5(int step) { upgradeAirGunRate(5, step); }
	public static void upgradeAirGunRate6(int step) { upgradeAirGunRate(6, step); }
	public static void upgradeAirGunRate7(int step) { upgradeAirGunRate(7, step); }
	public static void upgradeAirGunRate8(int step) { upgradeAirGunRate(8, step); }
	public static void upgradeAirGunRate9(int step) { upgradeAirGunRate(9, step); }
	public static void upgradeAirGunRate10(int step) { upgradeAirGunRate(10, step); }
	public static void upgradeAirGunRate11(int step) { upgradeAirGunRate(11, step); }

	// Attack under a key such as Constants.GunAttack1, starting at the default weapon damage.
	public static float getAirGunAttack(string key) { return PlayerPrefs.GetFloat(key, Constants.WeaponDamage.DEFAULT); }
	/// <summary>
	/// Adds the int amount to the float under the caller's key, starting from
	/// Constants.WeaponDamage.DEFAULT when the key is unset; each distinct key keeps its own value.
	/// </summary>
	public static void upgradeAirGunAttack(string key, int amount) { PlayerPrefs.SetFloat(key, getAirGunAttack(key) + amount); }

	// Armour
	public static int getSelectedArmor() { return getInt("SelectedArmor", 1); }
	public static void setSelectedArmor(int id) { PlayerPrefs.SetInt("SelectedArmor", id); }
	/// <summary>
	/// As with guns, armour 1 always answers unlocked; other ids read keys such as ArmorUnLocked2.
	/// </summary>
	public static bool getIsArmorUnLocked(int id) { return id == 1 || getFlag("ArmorUnLocked" + id); }
	public static void setIsArmorUnLocked(int id, bool value) { setFlag("ArmorUnLocked" + id, value); }

	// Airstrikes and med kits held
	public static int GetAirstrikeCount() { return getInt("AirstrikeCount", START_AIRSTRIKES); }
	/// <summary>
	/// SetAirstrikeCount overwrites the count, while increaseAirstrike adds one from
	/// START_AIRSTRIKES, so on a new save its first call stores 2.
	/// </summary>
	public static void SetAirstrikeCount(int count) { PlayerPrefs.SetInt("AirstrikeCount", count); }
	public static void increaseAirstrike() { addInt("AirstrikeCount", START_AIRSTRIKES, 1); }
	public static int GetMedKitCount() { return getInt("MedKitCount", 0); }
	/// <summary>
	/// The med kit setter and getter share the MedKitCount key; on a new save increaseMedKits
	/// stores 0 + 1 = 1.
	/// </summary>
	public static void SetMedKitsCount(int count) { PlayerPrefs.SetInt("MedKitCount", count); }
	public static void increaseMedKits() { addInt("MedKitCount", 0, 1); }
	/// <summary>
	/// The airstrike level is only read here, defaulting to Constants.LV_AIRSTRIKE_1.
	/// </summary>
	public static int getAirStrikeLevel() { return getInt("AirStrikeLevel", Constants.LV_AIRSTRIKE_1); }

	// Boosters: level 1 is no boost (see STATCONSTANTS).
	public static int getXpBoosterLevel() { return getInt("XpBoosterLevel", 1); }
	/// <summary>
	/// Each booster starts at 1 and an upgrade adds its amount, so a first upgradeXpBoosterLevel(2)
	/// stores 3.
	/// </summary>
	public static void upgradeXpBoosterLevel(int amount) { addInt("XpBoosterLevel", 1, amount); }
	/// <summary>
	/// This is the level PowerMineScript.setPowerDetails reads to pick the mines' damage.
	/// </summary>
	public static int getCashBoosterLevel() { return getInt("CashBoosterLevel", 1); }
	public static void upgradeCashBoosterLevel(int amount) { addInt("CashBoosterLevel", 1, amount); }
	public static int getAttackBoosterLevel() { return getInt("AttackBoosterLevel", 1); }
	public static void upgradeAttackBoosterLevel(int amount) { addInt("AttackBoosterLevel", 1, amount); }

	// Player health (raised in the store) and power
	public static int getPlayeHealth() { return getInt("PlayerHealth", (int)STATCONSTANTS.MAX_HEALTH); }
	/// <summary>
	/// Health defaults to STATCONSTANTS.MAX_HEALTH cut to an int, and UpdatePlayerHealth adds to
	/// that same base, so on a new save it stores (int)MAX_HEALTH + amount.
	/// </summary>
	public static void UpdatePlayerHealth(int amount) { addInt("PlayerHealth", (int)STATCONSTANTS.MAX_HEALTH, amount); }
	/// <summary>
	/// Power is only read here, as a float defaulting to STATCONSTANTS.MAX_POWER.
	/// </summary>
	public static float getPlayePower() { return PlayerPrefs.GetFloat("PlayerPower", STATCONSTANTS.MAX_POWER); }

	// Energy, 0..EnergyHandler.MAX_ENERGY; a new player starts full.
	public static float getEnergy() { return PlayerPrefs.GetFloat("Energy", EnergyHandler.MAX_ENERGY); }
	/// <summary>
	/// The energy is written unchanged, with no clamping.
	/// </summary>
	public static void setEnergy(float energy) { PlayerPrefs.SetFloat("Energy", energy); }

	/// <summary>
	/// Only read here; an unset Spawn key gives 0.
	/// </summary>
	public static int getSpawn() { return getInt("Spawn", 0); }

	// Achievement counters
	public static int getDistanceShots() { return getInt("DistanceShots", 0); }
	/// <summary>
	/// Each achievement counter starts at 0 and grows by the amount passed.
	/// </summary>
	public static void upgradeDistanceShots(int amount) { addInt("DistanceShots", 0, amount); }
	public static int getHeadShots() { return getInt("HeadShots", 0); }
	public static void upgradeHeadShots(int amount) { addInt("HeadShots", 0, amount); }
	public static int getUntouchable() { return getInt("Untouchable", 0); }
	public static void upgradeUntouchable(int amount) { addInt("Untouchable", 0, amount); }

	// One-time offer
	public static bool getOTOAvailed() { return getFlag("OTOAvailed"); }
	/// <summary>
	/// The offer can only be marked as taken; nothing here clears it.
	/// </summary>
	public static void setOTOAvailed() { setFlag("OTOAvailed", true); }
}
