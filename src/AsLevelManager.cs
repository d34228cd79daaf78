/*
 * Works out, for one level number, how many of each of seven enemy unit types appear, what health
 * each has, and whether a boss ends the level, then hands the unit types to the spawner one at a
 * time. The constructors fix the order of calls. calculateStrategy fills the per-type counts and
 * totalEnemies and publishes category totals to Constants. shuffleEnemyList expands those counts
 * into a shuffled queue of type indices, and calculateHealth fills per-type health and the boss
 * health. generateEnemyId then walks that queue with spawnIdCounter, and the reward methods read
 * the boss flag and the kill counts stored in Constants.
 */
using UnityEngine;
using System;

public class AsLevelManager {
	
	private const int MINIMUM_ENEMIES = 15;
	private const int MAXIMUM_ENEMIES = 150;
	private const int TOTAL_ENEMIES = 7;
	private const int BOSS_SHOW_LEVEL = 10;
	private const float BOSS_BASE_HEALTH  = 300.0f;
	private const float BOSS_HEALTH_STEP  = 50.0f;


	/// <summary>
	/// Set by calculateStrategy when the level is a multiple of BOSS_SHOW_LEVEL; calculateHealth
	/// reads it, so the strategy must run first.
	/// </summary>
	private bool isBossLvl = false;

	/// <summary>
	/// Only assigned on boss levels; elsewhere it stays 0.
	/// </summary>
	private float currentBossHealth;

	private int currentLevel;  // unit starts from 1.

	//Total Enemies
	private int totalEnemies;
    /// <summary>
    /// Shuffled queue of type indices 0 to 6, one entry per enemy; its length is totalEnemies.
    /// </summary>
    private int[] enemySpawnId;
    /// <summary>
    /// Next queue position to hand out; equal to the array length once every queued enemy has been
    /// served.
    /// </summary>
    private int spawnIdCounter = 0;
    private float[] currentHealthArray;
	/// <summary>
	/// Unit constants in the same index order as the per-type arrays, matching how
	/// setLevelEnemiesDetails groups the indices.
	/// </summary>
	private int[] unitIds = {
        Constants.TROOPER_1,
        Constants.TROOPER_2,
        Constants.JEEPER_1,
        Constants.JEEPER_2,
        Constants.COPTER,
        Constants.TANK,
        Constants.PLANE
	};

	
	// Enemy specific variables..... Start at TROOPER_1 ends at Bossj
	private float[] baseHealthArray = {25.0f,35.0f,50.0f,70.0f,80.0f,90.0f,115.0f,130.0f,150.0f};
	/// <summary>
	/// calculateHealth reads only the first TOTAL_ENEMIES entries of these health arrays.
	/// </summary>
	private float[] healthOffsetArray = {0.2f, 0.3f, 0.3f, 0.3f, 0.4f, 0.5f, 0.6f, 0.6f, 0.2f};
	//Starting Level at which unit will be unlocked.  -1 denotes NEVER
	private int[] unitUnlockLevelArray = {1,3,5,7,9,11,13,15,-1};

	//StartingNumber
	private int[] unitStartingCountArray = {3, 2,1,1,1,1,1,1};
	//Increment Per Level (n/a = -1)
	private int[] unitIncrementCountArray = {2, 3,3,3,3,3,-1,7,-1};
	//Number after which un will not increment
	private int[] unitMaxCountArray = {5, 5,5,5,5,5,-1,5,1};

	// Individual Count
	private int[] individualEnemyCount = new int[TOTAL_ENEMIES];
    // Paratroopers Level Checker
    private bool lvlHasParatrooper;
    
	
	/// <summary>
	/// Builds the plan for an explicit level; unlike the parameterless constructor, it does not
	/// copy totalEnemies into Constants.
	/// </summary>
	public AsLevelManager(int pLevel) {
		currentLevel = pLevel;
		calculateStrategy();
		shuffleEnemyList();
		calculateHealth();
	}
	public AsLevelManager() {
        // Store Current Level Loaded in Memory
        currentLevel = PreferenceManager.getLevelNumber();
        calculateStrategy();
        shuffleEnemyList();
        calculateHealth();

        Constants.totalEnemies = totalEnemies;
    }

	public void shuffleEnemyList() {
        // Create new array of specified size
        enemySpawnId = new int[totalEnemies];
        
        // First populate the array
		int anIterator = 0;
		// Writes each type index as many times as its count, so the array fills exactly when
		// totalEnemies equals the sum of the counts. For example, level 3 counts of 6 and 2 give
		// six 0s and then two 1s before the shuffle.
		for(int i = 0 ; i < TOTAL_ENEMIES; i ++) {
			for(int j = 0 ; j < individualEnemyCount[i]; j ++) {
                enemySpawnId[anIterator] = i;
				anIterator ++;
			}
		}

        // Then shuffle it
        Methods.Shuffle(enemySpawnId);
    }

	/// <summary>
	/// Outside KillNUnits missions the queue wraps round forever; in KillNUnits, -1 is returned
	/// once all ids are used, and spawnEnemy ignores -1 because no case matches it.
	/// </summary>
	public int generateEnemyId() {
        if (Constants.currentMissionType != Constants.MissionType.KillNUnits)
        {
            // Wrapping to 0 replays the same shuffled order rather than reshuffling.
            if (spawnIdCounter == enemySpawnId.Length)
            {
                spawnIdCounter = 0;
                Debug.Log("reset spawn counter " + Constants.currentMissionType.ToString());
            }
        }
        else
        {
            if (spawnIdCounter == enemySpawnId.Length)
                return -1;
        }
        
		return enemySpawnId[spawnIdCounter ++];
	}

    /// <summary>
    /// True once every queued entry has been served; after a wrap outside KillNUnits missions it
    /// turns false again.
    /// </summary>
    public bool isLastSpawn() {
        return spawnIdCounter == enemySpawnId.Length;
    }
	public int getTotalEnemies() {
		return totalEnemies;	
	}
	public float getEnemyHealth(int id) {
        // When getGameTutorialShowin() is false, every unit gets a flat 30 health; the spawner
        // uses the same flag to run its tutorial setup.
        if (!PreferenceManager.getGameTutorialShowin())
            return 30;

		return currentHealthArray[id];
	}
	public int getEnemyCount(int id) {
		int count = individualEnemyCount[id];
		// A type absent from this level reports -1 instead of 0.
		if(count == 0) {	
			return -1;
		}	
			return count;	
	}

	// Calculate the unit count strategy

	private void calculateStrategy() {
		
		// An unlocked type gets startingCount + level / increment with integer division, capped at
		// maxCount. At level 7, TROOPER_1 gets min(3 + 7/2, 5) = 5 and index 1 gets 2 + 7/3 = 4. A
		// type with increment -1 gets exactly 1. totalEnemies accumulates from zero, so this must
		// run only once per instance.
		for(int i = 0 ; i < TOTAL_ENEMIES; i ++) {
			if(isEnemyUnlocked(i)) {
				if(unitIncrementCountArray[i] == -1 ) {
					individualEnemyCount[i] = 1;	
				} else {
						individualEnemyCount[i] = unitStartingCountArray[i] + currentLevel / unitIncrementCountArray[i];
						if(individualEnemyCount[i] >= unitMaxCountArray[i]) {
							individualEnemyCount [i] = unitMaxCountArray[i];
						}
					}
				totalEnemies += individualEnemyCount[i];
				}
		}
        Debug.Log("CurrentLevel::::::::::::::::::" + currentLevel);

        // Levels 1 to 5 replace the formula with fixed counts and recompute totalEnemies from
        // those entries alone. Only types unlocked at those levels are overridden, so the total
        // still equals the sum that shuffleEnemyList expands.
        if(currentLevel == 1)
        {
            individualEnemyCount[0] = 8;
            totalEnemies =individualEnemyCount[0];

        }
        else if(currentLevel ==2)
        { 
            individualEnemyCount[0] = 6;
            totalEnemies =individualEnemyCount[0];
        }
        else if(currentLevel == 3)
        {
            individualEnemyCount[0] = 6;
            individualEnemyCount[1] = 2;
            totalEnemies =individualEnemyCount[0]+ individualEnemyCount[1];
        }
        else if (currentLevel == 4)
        {
            individualEnemyCount[0] = 6;
            individualEnemyCount[1] = 4;
            totalEnemies = individualEnemyCount[0] + individualEnemyCount[1];
        }
        else if (currentLevel == 5)
        {
            individualEnemyCount[0] =9;
            individualEnemyCount[1] = 6;
            individualEnemyCount[2] = 3;
            totalEnemies = individualEnemyCount[0] + individualEnemyCount[1]+individualEnemyCount[2];
        }
        
        Debug.Log("UNIT0" + individualEnemyCount[0]);
        Debug.Log("UNIT1" + individualEnemyCount[1]);
        Debug.Log("UNIT2" + individualEnemyCount[2]);
        
        // Runs after the overrides, so Constants sees the final counts.
        setLevelEnemiesDetails();
		// Levels 10, 20, 30 and so on are boss levels.
		if(currentLevel %BOSS_SHOW_LEVEL == 0)  
			isBossLvl = true;
		
	}

	private void setLevelEnemiesDetails()
    {
        // Indices 0 and 1 both count as soldiers, and indices 2 and 3 both count as jeeps.
        Constants.total_count_soldier = individualEnemyCount[0] + individualEnemyCount[1];
        Constants.total_count_Jeep = individualEnemyCount[2] + individualEnemyCount[3];
        Constants.total_count_copter = individualEnemyCount[4];
        Constants.total_count_tank = individualEnemyCount[5];
        Constants.total_count_plane = individualEnemyCount[6];
    }
	private void calculateHealth() {
		currentHealthArray = new float[TOTAL_ENEMIES];;
		for(int i = 0 ; i < currentHealthArray.Length; i ++) {
			// Health is 2 × (base + (level − unlockLevel) / base + offset). For TROOPER_1 at level
			// 7 this is 2 × (25 + 6/25 + 0.2) = 50.88, so the level term adds only a little per
			// level.
			currentHealthArray[i] = 2.0f*(baseHealthArray[i] + (currentLevel - unitUnlockLevelArray[i])/ baseHealthArray[i] + healthOffsetArray[i]);
		}
		if(isBossLvl) {
			// Boss health starts at 300 on level 10 and rises 50 for each level beyond it, so
			// level 20 gives 800.
			currentBossHealth = BOSS_BASE_HEALTH + (currentLevel - BOSS_SHOW_LEVEL) * BOSS_HEALTH_STEP;
		}
	}

	private bool isEnemyUnlocked(int enemyId) {
        // PointAtoB missions never unlock the plane (id 6).
        if (Constants.currentMissionType == Constants.MissionType.PointAtoB)
        {
            if (enemyId == Constants.PLANE)
                return false;
        }
        return currentLevel >= unitUnlockLevelArray[enemyId]; 
	}

	public bool IsBossLevel() {
		return isBossLvl;
	}
	/// <summary>
	/// The completion bonus always applies; health of 70 percent or more and a boss level each add
	/// their own bonus.
	/// </summary>
	public int calculateStagebonus(float healthPercent) {
		int bonus =STATCONSTANTS.BONUS_LEVEL_COMPLETION;
		if(healthPercent >= 70.0f) {
			bonus+= STATCONSTANTS.BONUS_GOOD_HEALTH;
		}
		if(IsBossLevel()) {
			bonus+= STATCONSTANTS.BONUS_BOSS_LEVEL;
		}

		return bonus;
	}

	public int calculateStageCompletionCash() {

		// Cash is a random factor times weighted kills (soldiers 10, copters 60, tanks 3),
		// truncated to an int. Boss levels add the boss health, and the result is scaled by the
		// cash booster and rounded up.
		float randomfactor = Methods.getRandomNumber(STATCONSTANTS.MIN_LIMIT,STATCONSTANTS.MAX_LIMIT)/STATCONSTANTS.DIVIDER;
		float killpointCash = Constants.kill_count_soldier*10.0f + Constants.kill_count_copter*60.0f+ Constants.kill_count_tank*3;
		
		int total = (int)(randomfactor*killpointCash);
		
		if(IsBossLevel()) {
			total += (int)getBossHealth();
		}
		
		return Mathf.CeilToInt(total  * STATCONSTANTS.cashBoosterMultiplier());
	}
	
	public float getBossHealth() {
		return currentBossHealth;
	}

    public bool hasParatrooper()
    {
        Debug.Log("Paratroopers : " + lvlHasParatrooper);
        return lvlHasParatrooper;
    }
}
