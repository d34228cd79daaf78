/*
 * Drives enemy spawning for a level in a Unity scene. Awake prepares object pools for each enemy
 * prefab and gathers spawn points from the children of four parent objects. startSpawning then
 * creates an AsLevelManager for the stored level and, outside the tutorial, starts a coroutine
 * chosen by the mission type. The coroutines repeatedly ask the level manager for the next unit
 * type, spawn that type from its pool at a ground, vehicle, copter or plane point, and record it
 * in enemyList. When LMC.g_enemyUnitsRemaining reaches zero, the routine waits and then either
 * spawns the boss or raises OnLevelCompleted, so counting down that shared value is what ends a
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawnManager : MonoBehaviour {

	public Transform[] tutorialPoints;
	/// <summary>
	/// Also passed to planes as their second spawn value, and used as the half-width of the square
	/// edge in the random-position helpers.
	/// </summary>
	private const float COMMON_SPAWN_POINT = 50.0f;
	private const int TUTORIAL_ENEMIES = 8;
	public GameObject SpawnPointParent;
    public GameObject TankSpawnPointParent;
    public GameObject CopterSpawnPointParent;
    public GameObject PlaneSpawnPointParent;
    /// <summary>
    /// Seconds waited after the spawn loop ends before the boss appears or completion is raised.
    /// </summary>
    public float levelCompleteOrBossShowDelay;

	public EnemySoldierScript simpleSoldierPrefab;
    public EnemyCommandoScript commandoPrefab;
    public EnemyTankScript tankPrefab;
	public EnemyCopterScript helicopterPrefab;
    public EnemyMGJeepScript enemyMgJeepPrefab;
    public EnemyRocketJeepScript enemyRocktJeepPrefab;
    public EnemyPlaneScript enemyPlanePrefab;
    public EnemyBossScript enemyBossPrefab;

    public GameObject LevelCompleteFailPrefab;

    /// <summary>
    /// Static, so handlers are shared by every instance. It is raised by callLevelComplete and at
    /// the end of the tutorial and main spawn routines on non-boss levels.
    /// </summary>
    public static event System.Action OnLevelCompleted;
	private float mStartSpawnDelay = 3.0f;
	private float mGrenadeNextActiveTime = 0.05f;
	/// <summary>
	/// Delay before the next loop pass; it is re-rolled only after a spawn, so skipped passes reuse
	/// the last value, which starts at one second.
	/// </summary>
	private float spawnTimer = 1.0f;
    private float mBulletsTimerFistStart;
	private int mTanksDestroyed;
	private int mCoptersDestroyed;
	private int mSoldiersDestroyed;
	private int mTotalKillBonus;
	private PlayerScript player; 
	private int mEnemyCountTutorial;
	private float mPlayerHealth;
	private AsLevelManager levelManagerScript;
	/// <summary>
	/// Each sign flips on every spawn of its type, so the second value passed at spawn alternates
	/// between two numbers.
	/// </summary>
	private int soldierSign = 1;
	private int rocketSign = 1;
	private int jeepSign = 1;
    private int rocketJeepSign = 1;
    private int copterSign = 1;
	private int tankSign = 1;
    /// <summary>
    /// Round-robin cursors into the ground and vehicle point lists.
    /// </summary>
    private int spawnPointIndex = 0;
    private int tankSpawnPointIndex = 0;
	private List <GameObject> spawnPointList;
	private List<GameObject> tankSpawnPointList;
    private List<GameObject> copterSpawnPointList;
    private List<GameObject> planeSpawnPointList;
	/// <summary>
	/// Every enemy spawned through this manager, kept until refreshList; entries remain after their
	/// objects are recycled.
	/// </summary>
	private List<EnemyScript> enemyList;
	private int tutorialEnemyCounter = 0;
	private HudScript hud;

	
	void Awake() {
		// Sets scene-wide gravity for all rigidbodies.
		Physics.gravity = new Vector3(0, -9.8f, 0);
		player = Methods.getPlayer().GetComponent<PlayerScript>();
		enemyList = new List<EnemyScript>();
        // Prewarms each pool with these starting sizes; spawnEnemy and spawnBoss draw from these
        // pools through Spawn.
        ObjectPool.CreatePool<EnemySoldierScript>(simpleSoldierPrefab, 6);
        ObjectPool.CreatePool<EnemyCommandoScript>(commandoPrefab, 6);
        ObjectPool.CreatePool<EnemyMGJeepScript>(enemyMgJeepPrefab,6);
        ObjectPool.CreatePool<EnemyRocketJeepScript>(enemyRocktJeepPrefab, 6);
        ObjectPool.CreatePool<EnemyCopterScript>(helicopterPrefab, 6);
		ObjectPool.CreatePool<EnemyTankScript>(tankPrefab, 3);
        ObjectPool.CreatePool<EnemyPlaneScript>(enemyPlanePrefab, 2); 
        ObjectPool.CreatePool<EnemyBossScript>(enemyBossPrefab, 1);
		// Spawn points are collected here, before any spawn routine picks from them.
		saveSpawnPoints();
		
        hud = Constants.getHud();
	}

    public void startSpawning()
    {
		
        // Reads the saved level and updates Constants.totalEnemies. spawnEnemy and spawnBoss need
        // this object, so startSpawning must run before them.
        levelManagerScript = new AsLevelManager();
        // In the tutorial case no routine starts here; onTutorialSpawning or tutorialSpawn drive
        // spawning instead.
        if (!PreferenceManager.getGameTutorialShowin())
        {
            LMC.g_enemyUnitsRemaining = TUTORIAL_ENEMIES;
        }
        else
        {
            missionStartFunctionality();
        }
    }

    void missionStartFunctionality()
    {
        switch (Constants.currentMissionType)
        {
            case Constants.MissionType.KillTUnit:
                // A count of 999 keeps spawnRoutine looping until that shared counter is driven
                // down; KillNUnits uses the real enemy total instead.
                LMC.g_enemyUnitsRemaining = 999;
                StartCoroutine("spawnRoutine");
                break;
            case Constants.MissionType.Timed:
                LMC.g_enemyUnitsRemaining = 999;
                StartCoroutine("spawnRoutine");
                break;
            // PointAtoB leaves the remaining count alone because its routine loops on
            // hasGameplayStopped. Mission types not listed here start no routine.
            case Constants.MissionType.PointAtoB:
                StartCoroutine("PABspawnRoutine");
                break;
            case Constants.MissionType.KillNUnits:
                LMC.g_enemyUnitsRemaining = levelManagerScript.getTotalEnemies();
                StartCoroutine("spawnRoutine");
                break;
        }
    }

    public void onTutorialSpawning()
    {
        StartCoroutine("tutorialSpawnRoutine");
    }

    private IEnumerator tutorialSpawnRoutine()
    {
        yield return new WaitForSeconds(mStartSpawnDelay);
        while (LMC.g_enemyUnitsRemaining > 0)
        {

            if (!Methods.isPaused() )
            {
                // Only the first eight unpaused passes spawn, but the counter keeps advancing and
                // the loop keeps waiting until the remaining count reaches zero.
                if(tutorialEnemyCounter < TUTORIAL_ENEMIES) {
                    spawnEnemy(Constants.TROOPER_1);
                    spawnTimer = Methods.getRandomNumber(LMC.ENEMY_INTERVAL_MIN, LMC.ENEMY_INTERVAL_MAX)/100.0f;
                }
                tutorialEnemyCounter++;
            }

            yield return new WaitForSeconds(spawnTimer);
        }
        yield return new WaitForSeconds(levelCompleteOrBossShowDelay);
        Debug.Log("IsBOSS==" + levelManagerScript.IsBossLevel());
        if(levelManagerScript.IsBossLevel()) {
            spawnBoss();
        } else {
	        if(OnLevelCompleted != null) {
							OnLevelCompleted();							
						}
        }
    }

    public void spawnBoss() {
        // Adding one makes the boss an outstanding unit that the HUD shows.
        LMC.g_enemyUnitsRemaining++;
        Methods.getHud().updateHUD();
		// The boss enters at the next vehicle spawn point with the level manager's boss health.
		EnemyBossScript enemy = enemyBossPrefab.Spawn(getFixedTankSpawnPoint());
		enemy.onBossSpawn(levelManagerScript.getBossHealth(),15,null);
		enemyList.Add(enemy);
	}

    public void tutorialSpawn(float pDelay,int pUnitId,int pPos,bool pShowArrow,bool isInvul)
    {
        StartCoroutine(tutorialDelaySpawn(pDelay, pUnitId, pPos,pShowArrow,isInvul));
    }

    private IEnumerator tutorialDelaySpawn(float pDelay, int pUnitId, int pPos, bool pShowArrow,bool isInvul)
    {
        yield return new WaitForSeconds(pDelay);
        Debug.Log("DelayRoutine");
        // pPos must be a valid index into tutorialPoints.
        spawnEnemy(pUnitId,tutorialPoints[pPos].position,pShowArrow,isInvul);
    }

	public void callLevelComplete() {
		if(OnLevelCompleted != null) {
			OnLevelCompleted();							
					}
	}

	private IEnumerator spawnRoutine()
	{
		yield return new WaitForSeconds(mStartSpawnDelay);
		while (LMC.g_enemyUnitsRemaining > 0 )
		{
			// A pass is skipped while paused, after the player dies, once gameplay stops, or while
			// the scene already holds its maximum number of units; the routine then waits and
			// checks again.
			if (!Methods.isPaused() && !player.isPlayerDead()  && !Constants.hasGameplayStopped && Constants.UNITS_IN_SCENE < Constants.MAX_SPAWNABLE)
			{
			spawnEnemy(levelManagerScript.generateEnemyId());
			spawnTimer = Methods.getRandomNumber(LMC.ENEMY_INTERVAL_MIN, LMC.ENEMY_INTERVAL_MAX)/100.0f;
			Debug.Log("Spawning");
				 
			}
			
			yield return new WaitForSeconds(spawnTimer);
		}
		// On boss levels OnLevelCompleted is not raised here; the boss spawns instead.
		yield return new WaitForSeconds(levelCompleteOrBossShowDelay);
        Debug.Log("IsBossLevel" + levelManagerScript.IsBossLevel());
	 	if(levelManagerScript.IsBossLevel()) {
            spawnBoss();
        } else {
	        if(OnLevelCompleted != null) {
							OnLevelCompleted();							
						}
        }
	}

    private IEnumerator PABspawnRoutine()
    {
        yield return new WaitForSeconds(mStartSpawnDelay);
        while (!Constants.hasGameplayStopped)
        {
            // Spawns only while fewer than the allowed number of PointAtoB enemies are present.
            if (!Methods.isPaused() && !player.isPlayerDead() && Constants.PAB_CurrentEnemyPresent < Constants.PAB_MaxEnemyPresent)
            {
                spawnEnemy(levelManagerScript.generateEnemyId());
                spawnTimer = Methods.getRandomNumber(LMC.ENEMY_INTERVAL_MIN, LMC.ENEMY_INTERVAL_MAX) / 100.0f;
            }
            yield return new WaitForSeconds(spawnTimer);
        }
        
    }
	
	private void spawnEnemy(int pEnemyType) {

	    // Refreshes the shared total on every call; spawning stops once Constants.totalSpawn
	    // exceeds it.
	    Constants.totalEnemies = levelManagerScript.getTotalEnemies();
        if(Constants.totalSpawn > levelManagerScript.getTotalEnemies())
        {
            Debug.Log("TotalSpawnAre:::" + Constants.totalSpawn + "  TotalEnemiesinLevel" + Constants.totalEnemies);
            return;
        }
        Debug.Log("TotalSpawnAre:::" + Constants.totalSpawn + "  TotalEnemiesinLevel" + Constants.totalEnemies);
	    Debug.Log("Type" + pEnemyType);
		bool spawnDrone = false;
	    // In KillTUnit missions, units of the target type get the drone flag.
	    if (Constants.currentMissionType == Constants.MissionType.KillTUnit && pEnemyType == Constants.UnitToKill_Id){
			spawnDrone = true;
		}
		bool isPAB = Constants.currentMissionType == Constants.MissionType.PointAtoB;

		
		switch (pEnemyType)
		{
			
            case Constants.TROOPER_1:
                // The sign flips before use, so troopers alternate 6, 10, 6 and so on as their
                // second spawn value; jeeps and tanks alternate 13 and 17, and copters alternate
                // 65 and 75.
                soldierSign = soldierSign * -1;
                EnemySoldierScript soldierScript = simpleSoldierPrefab.Spawn(isPAB ? pABSoldierStartPoint().position : getFixedSpawnPoint());
                soldierScript.onSpawn(levelManagerScript.getEnemyHealth(Constants.TROOPER_1), 8 + soldierSign * 2, spawnDrone, pABSoldierEndPoint());
                soldierScript.onSpawn(false);
                enemyList.Add(soldierScript);
                break;

            case Constants.TROOPER_2:
                rocketSign = rocketSign * -1;
                EnemyCommandoScript soldierScript2 = commandoPrefab.Spawn(isPAB ? pABSoldierStartPoint().position : getFixedSpawnPoint());
                soldierScript2.onSpawn(levelManagerScript.getEnemyHealth(Constants.TROOPER_2), 8 + rocketSign * 2, spawnDrone, pABSoldierEndPoint());
                soldierScript2.onSpawn();
                enemyList.Add(soldierScript2);
                break;

            case Constants.JEEPER_1:
                jeepSign = jeepSign * -1;
                EnemyMGJeepScript enemy1 = enemyMgJeepPrefab.Spawn(isPAB ? pABVehicleStartPoint().position : getFixedTankSpawnPoint());
                enemy1.onMgJeepSpawn(levelManagerScript.getEnemyHealth(Constants.JEEPER_1), 15 + jeepSign * 2, spawnDrone, pABVehicleEndPoint());
                enemyList.Add(enemy1);
                break;

            case Constants.JEEPER_2:
                rocketJeepSign = rocketJeepSign * -1;
                EnemyRocketJeepScript enemy2 = enemyRocktJeepPrefab.Spawn(isPAB ? pABVehicleStartPoint().position : getFixedTankSpawnPoint());
                enemy2.onRocketJeepSpawn(levelManagerScript.getEnemyHealth(Constants.JEEPER_2), 15 + rocketJeepSign * 2, spawnDrone, pABVehicleEndPoint());
                enemyList.Add(enemy2);
                break;

            case Constants.TANK:
                tankSign = tankSign * -1;
                EnemyTankScript someTankEnemy = tankPrefab.Spawn(isPAB ? pABVehicleStartPoint().position : getFixedTankSpawnPoint());
                someTankEnemy.onTankSpawn(levelManagerScript.getEnemyHealth(Constants.TANK), 15 + tankSign * 2, spawnDrone, pABVehicleEndPoint());
                enemyList.Add(someTankEnemy);
                break;

            case Constants.COPTER:
                copterSign = copterSign * -1;
                EnemyCopterScript someCopterEnemy = helicopterPrefab.Spawn(isPAB ? pABCopterStartPoint().position : getFixedCopterSpawnPoint());
                someCopterEnemy.onCopterSpawn(levelManagerScript.getEnemyHealth(Constants.COPTER), 70 + copterSign * 5, spawnDrone, pABCopterEndPoint());
                enemyList.Add(someCopterEnemy);
                break;

            case Constants.PLANE:
                // Planes use a fixed second value with no alternation.
                EnemyPlaneScript enemyPlane = enemyPlanePrefab.Spawn(isPAB? pABSoldierStartPoint().position : getFixedPlaneSpawnPoint());
                enemyPlane.onPlaneSpawn(levelManagerScript.getEnemyHealth(Constants.PLANE), COMMON_SPAWN_POINT, spawnDrone, pABSoldierEndPoint());
                enemyList.Add(enemyPlane);
                break;
        }


	}

    /// <summary>
    /// This method use by tutorial enemy spawn, Overloaded not unused
    /// </summary>
    private void spawnEnemy(int pEnemyType,Vector3 pPos,bool pShowArrow,bool isInvul) {

        // Only TROOPER_1 uses the arrow flag and invulnerability. TROOPER_2 uses pPos alone, tanks
        // and copters ignore pPos and take pooled points, and other types spawn nothing.
        Debug.Log("TYPE" + pEnemyType);
        switch (pEnemyType)
        {

            case Constants.TROOPER_1:
               
                Debug.Log("Soldier");
                EnemySoldierScript soldierScript = simpleSoldierPrefab.Spawn(pPos);
                soldierScript.Invulnerable = isInvul;
                soldierScript.onSpawn(levelManagerScript.getEnemyHealth(Constants.TROOPER_1), 8, false, pABSoldierEndPoint());
                soldierScript.onSpawn(pShowArrow);
                enemyList.Add(soldierScript);
                break;

            case Constants.TROOPER_2:
                EnemyCommandoScript soldierScript2 = commandoPrefab.Spawn(pPos);
                soldierScript2.onSpawn(levelManagerScript.getEnemyHealth(Constants.TROOPER_2), 15, false, pABSoldierEndPoint());
                enemyList.Add(soldierScript2);
                break;

            case Constants.TANK:
                EnemyTankScript someTankEnemy = tankPrefab.Spawn(getFixedTankSpawnPoint());
                someTankEnemy.onTankSpawn(levelManagerScript.getEnemyHealth(Constants.TANK), 20, false,pABVehicleEndPoint());
                enemyList.Add(someTankEnemy);
                break;

            case Constants.COPTER:
                EnemyCopterScript someCopterEnemy = helicopterPrefab.Spawn(getFixedCopterSpawnPoint());
                someCopterEnemy.onCopterSpawn(levelManagerScript.getEnemyHealth(Constants.COPTER), 50, false, pABCopterEndPoint());
                enemyList.Add(someCopterEnemy);
                break;
        }

    }

    public void tutorialSpawn()
    {
        // The remaining count rises by five to match the five troopers spawned at once. Each
        // trooper still passes spawnEnemy's total check, so fewer may actually appear.
        LMC.g_enemyUnitsRemaining += 5;
        for (int i = 0; i < 5; i++)
        {
            spawnEnemy(Constants.TROOPER_1);
        }
    }
	
	private Vector3 getFixedSpawnPoint()
	{
		// Cycles through the shuffled ground points in order; with four points the indices run 0,
		// 1, 2, 3, 0. An empty list makes the modulo throw.
		return spawnPointList[spawnPointIndex++ % spawnPointList.Count].transform.position;
    }

    private Vector3 getFixedTankSpawnPoint()
    {
        return tankSpawnPointList[tankSpawnPointIndex++ % tankSpawnPointList.Count].transform.position;
    }

    private Vector3 getFixedCopterSpawnPoint() {
        // Integer Random.Range excludes its upper bound, so every index in the list can be picked;
        // the list needs at least one point.
        return copterSpawnPointList[Random.Range(0, copterSpawnPointList.Count)].transform.position;
    }

    private Vector3 getFixedPlaneSpawnPoint() {
        return planeSpawnPointList[Random.Range(0, planeSpawnPointList.Count)].transform.position;
    }

	
	private Vector3 getSpawnPosition() {
		// Both Range calls take ints and return 0 to 9, so each branch is chosen half the time.
		float  decider = Random.Range(0,10);
		// This initial value is replaced in both branches.
		float offsetPosition = -404;
        Vector3 returnValue = Vector3.zero;
        
		if(decider < 5) {
			offsetPosition = Random.Range(0, 10) > 4 ? -1 : 1;
			// Picks a random point on the edge of a 100 by 100 square centred on the origin at
			// height -1.2. This branch uses the near or far side along z; the else branch uses the
			// left or right side along x.
			returnValue = new Vector3(Random.Range(-COMMON_SPAWN_POINT, COMMON_SPAWN_POINT), -1.2f, COMMON_SPAWN_POINT * offsetPosition);
		} else {
			offsetPosition = Random.Range(0, 10) > 4 ? -1 : 1;
			returnValue = new Vector3(COMMON_SPAWN_POINT * offsetPosition, -1.2f, Random.Range(-COMMON_SPAWN_POINT, COMMON_SPAWN_POINT));
		}

        return returnValue;
    }
	
	private Vector3 getCopterSpawnPosition() {
		float  decider = Random.Range(0,10);
		float offsetPosition = -404;
        Vector3 returnValue = Vector3.zero;
        
		if(decider < 5) {
			offsetPosition = Random.Range(0, 10) > 4 ? -1 : 1;
			// Same edge choice as getSpawnPosition, but at height 10 for air units.
			returnValue = new Vector3(Random.Range(-COMMON_SPAWN_POINT, COMMON_SPAWN_POINT), 10, COMMON_SPAWN_POINT * offsetPosition);
		} else {
			offsetPosition = Random.Range(0, 10) > 4 ? -1 : 1;
			returnValue = new Vector3(COMMON_SPAWN_POINT * offsetPosition, 10, Random.Range(-COMMON_SPAWN_POINT, COMMON_SPAWN_POINT));
		}
		
        return returnValue;
	}

    private int calculateStageCompletionCash()
	{
		// Adds the destroyed counts and 1.5 times player health, so 80 health contributes 120.
		// Boss levels also add the health value stored for LMC.BOSS.
		int totalCash = mCoptersDestroyed + mTanksDestroyed + mSoldiersDestroyed + (int) (mPlayerHealth * 1.5f);
		
		if(levelManagerScript.IsBossLevel()) {
			totalCash += (int)levelManagerScript.getEnemyHealth(LMC.BOSS);
		}
		
		return totalCash;
	}

    private void saveSpawnPoints() {
        spawnPointList = new List<GameObject> ();
        // Iterating a Transform yields only its direct children.
        foreach(Transform trans in SpawnPointParent.transform){
            spawnPointList.Add(trans.gameObject);
        }
        
       
        // Only the ground points are shuffled, so their round-robin order differs each scene while
        // vehicle points keep hierarchy order.
        Methods.Shuffle(spawnPointList);

        tankSpawnPointList = new List<GameObject>();
        foreach (Transform trans in TankSpawnPointParent.transform)
        {
            tankSpawnPointList.Add(trans.gameObject);
        }

        copterSpawnPointList = new List<GameObject>();
        foreach (Transform trans in CopterSpawnPointParent.transform) {
            copterSpawnPointList.Add(trans.gameObject);
        }

        planeSpawnPointList = new List<GameObject>();
        foreach (Transform trans in PlaneSpawnPointParent.transform) {
            planeSpawnPointList.Add(trans.gameObject);
        }

	}

    public void refreshList() {
        // Removes the references only; live enemies stay in the scene unless recycleAllEnemies ran
        // first.
        enemyList.Clear();
    }

    public List<EnemyScript> getEnemyList(){
    	return enemyList;
    }

	public void recycleAllEnemies() {
		

		for(int i = 0 ; i < enemyList.Count ; i ++) {
			// Objects that are already inactive are skipped, and the list keeps every entry
			// afterwards.
			if(enemyList[i].gameObject.activeSelf) {	
				enemyList[i].Recycle();
			}
		}
	}

	public void killSpawning() {
		
	}

	public AsLevelManager getLevelManager() {
		return levelManagerScript;
	}

    public Transform pABSoldierStartPoint()
    {
        return null;
    }

    public Transform pABVehicleStartPoint()
    {
        return null;
    }

    public Transform pABCopterStartPoint()
    {
        return null;
    }

    public Transform pABSoldierEndPoint()
    {
        return null;
    }

    public Transform pABVehicleEndPoint()
    {
        return null;
    }

    public Transform pABCopterEndPoint()
    {
        return null;
    }
}
