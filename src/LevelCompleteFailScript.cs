/*
 * Drives the end-of-level results panel each time its object is enabled, for both failure and
 * success, with Constants.isGameOver choosing the path throughout. OnEnable tidies gameplay state,
 * pops the panel in, records no-hit progress and calls setValues. setValues works out cash, coins
 * and XP, banks them, then calls setEnemyDetail, which fills the per-enemy tallies and slides rows
 * and buttons in. OnRetry reloads through the loading scene when energy allows. OnNext slides
 * everything back out and opens the level map three seconds later. Many Constants counters are
 * shared with gameplay code and cleared here for the next level.
 */
using System;
using UnityEngine;


public class LevelCompleteFailScript : MonoBehaviour {



	public RateUsScript rateUs;
 	public static event Action OnContinuePressed;
	public HudScript hud;
    public PlayerScript player;
    public AudioSource failSound;
    public AudioSource completeSound;
    private EnemySpawnManager spawnManager;
	public TextMesh Title;
    public TextMesh CashText; 
    public TextMesh CoinsText;
    public TextMesh PlayerHealthText;
    public TextMesh EnemyScoreText;
	public TextMesh TankScoreText;
	public TextMesh HelicopterScoreText;
	public TextMesh planeScoreText;
	public TextMesh BossSocreText;
    public TextMesh JeepScoreText;
    public TextMesh WinText;
	public TextMesh FailText;
	
    public GameObject btnRetry;
    public GameObject btnContinue;
	
	public GameObject levelUpScreen;
	public TextMesh txtLevelCount;
	
	public GameObject LevelMap;
	public TopBarScript topBar;
	
	public AnimateTweenUsingPositionArray[] EnemiesStats;
	public AnimateTweenUsingPositionArray CashTween;
	public AnimateTweenUsingPositionArray CoinsTweens;
	public AnimateTweenUsingPositionArray NextButton;
	public AnimateTweenUsingPositionArray RetryButton;
	public GameObject winMedal,failMedal;
	
	/// <summary>
	/// Start runs once, after the first OnEnable, so this call is not repeated when the panel is
	/// shown again later.
	/// </summary>
	void Start()
	{
		TapdaqAdManagerU4.ShowCP();
	}
	
	private bool IslevelFail=true;
	private int Cash=200;
	private int Coins=3;
	private int PlayerHealth=100;
	private int EnemyScore=20;
	private int TankScore=3;
	private int HelicopterScore=2;
	private void OnEnable()
	{
		
        if (Constants.currentMissionType != Constants.MissionType.Survival)
        {
            Constants.RecycleAllUnits();
        }
		if(player.controlScript.currentZoomState==MouseLook.ZoomState.ZoomIn)
        player.controlScript.ZoomAim();
		topBar.gameObject.SetActive(true); 
		topBar.updateBars();
		topBar.btnBack.SetActive(false);
		
		Methods.stopSound(player.heartBeatSound);
       	player.BloodSplat.SetActive(false);
		// Cleared before setValues recomputes it, so the rate-us check at the end of OnEnable sees
		// only this level's level-up result.
		Constants.isLevelUp=false;
		
		// Starts at zero scale and grows to full size in 0.25 s with an overshooting ease, timed
		// by LeanTween's estimated real time instead of scaled game time.
		transform.localScale=Vector3.zero;
		LeanTween.scale(gameObject,Vector3.one,0.25f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
		
		//for UnTouchable Award
		if(Constants.isGotHit==false) 
        {
            // Counts levels finished without being hit. The switch unlocks an achievement only
            // when the running total equals exactly 1, 5, 10 or 50, so a total of 6 unlocks
            // nothing.
            PreferenceManager.upgradeUntouchable(1);
            int count = PreferenceManager.getUntouchable();
            switch(count)
            {
                case 1 :
                    PlayServicesManager.UnlockAchievement( "YOUR_ACHIEVEMENT_ID_CLEANER" );
                    break;
                case 5 :
                    PlayServicesManager.UnlockAchievement( "YOUR_ACHIEVEMENT_ID_NO_TOUCHY" );
                    break;
                case 10 :
                    PlayServicesManager.UnlockAchievement( "YOUR_ACHIEVEMENT_ID_SMUGGLER" );
                    break;
                case 50 :
                    PlayServicesManager.UnlockAchievement( "YOUR_ACHIEVEMENT_ID_NINJA" );
                    break;
            }
        }
		
		// Has to run before the rate-us block, because it sets Constants.isLevelUp for this level.
		setValues();
		Constants.isKillShot=false;
		
		// Per-level spawn counters are zeroed so the next level starts counting from nothing.
		Constants.totalEnemies=0;
		
		Constants.totalSpawn=0;
		
		Constants.Current_Scene=Constants.Android_Scene.LEVELFAILCOMPLETE;
		

        // Until the player has rated, every SHOW_RATEUS_VALUE-th results screen opens the prompt.
        // If that screen also brings a level-up, the prompt is skipped and the counter is set to
        // 2. With a value of 5, the prompt then comes due three screens later.
        if (PreferenceManager.HasRatedUs == false)
        {
            Constants.RATEUS_COUNTER++;
            if (Constants.RATEUS_COUNTER % Constants.SHOW_RATEUS_VALUE == 0)
            {
                if (Constants.isLevelUp == false)
                {
                    rateUs.gameObject.SetActive(true);
                }
                else
                {
                    Constants.RATEUS_COUNTER = 2;
                }
            }
        }


	}
	 
	/// <summary>
	/// Called by name through Invoke in setValues, 2.5 s after the panel opens, and requests the
	/// level-complete placement.
	/// </summary>
	void ShowMopub()
	{
        Debug.Log ("****************AdMobShow");
		AdManager.ShowPHContent(AdManager.PH_LEVELCOMPLETE);
	}
	
	private void setValues()
	{	
		Invoke("ShowMopub",2.5f);
        // The raw health value feeds the coin bonus below before it is clamped at 0 for display
        // only.
        float playerHealth = player.getHealth();

        spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<EnemySpawnManager>();
        // The kill bonus always counts, and the stage completion cash is added only on success.
        // For example, a kill bonus of 40 with 100 completion cash gives 140 on a win and 40 on a
        // fail.
        int levelCompletecash = Constants.killBonus+(Constants.isGameOver ? 0 : spawnManager.getLevelManager().calculateStageCompletionCash());
		int levelCompleteCoins = spawnManager.getLevelManager().calculateStagebonus(playerHealth);
		CashText.text = levelCompletecash.ToString();
        CoinsText.text = levelCompleteCoins.ToString();
        if (playerHealth < 0)
        {
            playerHealth = 0;
        }
        PlayerHealthText.text = playerHealth.ToString();
        if (Constants.isGameOver)
        {
			
			//For GA ATTRIBUTION
		    Constants.eventRegistrationString += ":LevelFail";
		    SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);
			SingeltonBase<GAManager>.Instance.LogDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Fail");

            Methods.playSound(failSound);
			
			failMedal.SetActive(true);
			winMedal.SetActive(false);
			
            // A failed level earns no coins. This overrides the health-based bonus, and the coin
            // text is rewritten to 0 so the display matches what is banked.
            levelCompleteCoins = 0;
            Title.text = "LEVEL FAILED";
			WinText.gameObject.SetActive(false);
			btnRetry.SetActive(true);
			btnContinue.SetActive(false);
			FailText.gameObject.SetActive(true);
			CoinsText.text = levelCompleteCoins.ToString();
         }
        else
        {
			//For GA ATTRIBUTION
		    Constants.eventRegistrationString += ":LevelComplete";
		    SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);
			SingeltonBase<GAManager>.Instance.LogDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Success");
			
			 
			PreferenceManager.MissionTypeCounter++;
            Methods.playSound(completeSound);
            PlayServicesManager.SubmitScore( PreferenceManager.getLevelNumber(), "YOUR_LEADERBOARD_ID_LEVELS_COMPLETED" );

            winMedal.SetActive(true);
			failMedal.SetActive(false);
		}
			// XP is worked out from the kills counted during play, then the counter is cleared so
			// the next level starts at zero.
			STATCONSTANTS.calculateAndSaveXp(LMC.g_enemiesKilled,0);
			LMC.g_enemiesKilled=0;

		
		// The result decides both the level-up screen here and the rate-us check back in OnEnable.
		Constants.isLevelUp = STATCONSTANTS.updateXpLevel();
		// Rewards are banked before updateBars, so the bars show the new totals.
		PreferenceManager.incrementPlayerCoins(levelCompleteCoins);
		PreferenceManager.incrementPlayerCash(levelCompletecash);
		topBar.updateBars();
		if(Constants.isLevelUp==true)
		{
			levelUpScreen.SetActive(true);
			
			int xpid = PreferenceManager.getXpLevel();
			txtLevelCount.text = xpid.ToString();
		}
		
		topBar.updateCashAndGems();
		

		setEnemyDetail();
}
	
	private void setEnemyDetail()
    {

        // On failure the game is resumed so the stat animations can play, then pauseAgain pauses
        // it again 3 seconds later.
        if (Constants.isGameOver == true)
        {
            Methods.resumeGame();
            Invoke("pauseAgain", 3);
        }

        for (int i = 0; i < EnemiesStats.Length; i++)
        {
            AnimateTweenUsingPositionArray go = EnemiesStats[i];
            // The third argument grows by 0.2 per row (row 0 gets 0, row 3 gets 0.6), staggering
            // the rows.
            go.MoveToPostion(0, false, i / 5f);
        }
				
				// Timed missions show plain kill counts. Other missions show kills out of totals,
				// and level 1 uses a fixed soldier target of 8 instead of total_count_soldier.
				if(Constants.currentMissionType==Constants.MissionType.Timed)
				  {
				  	EnemyScoreText.text = (Constants.kill_count_soldier+ Constants.kill_count_rocket).ToString();
				  	TankScoreText.text = Constants.kill_count_tank.ToString();
				  	HelicopterScoreText.text = Constants.kill_count_copter.ToString();
				  	planeScoreText.text = Constants.kill_count_plane.ToString();
				  	JeepScoreText.text = (Constants.kill_count_mgJeep + Constants.kill_count_rocketjeep).ToString();
				  }
				  else
				  {
		            if (PreferenceManager.getLevelNumber() == 1)
		            {
		                EnemyScoreText.text = (Constants.kill_count_soldier + Constants.kill_count_rocket) + "/8";
		            }
		            else
		            {
		                EnemyScoreText.text = (Constants.kill_count_soldier + Constants.kill_count_rocket) + "/" + Constants.total_count_soldier;
		            }
		            TankScoreText.text = Constants.kill_count_tank + "/" + Constants.total_count_tank;
		            HelicopterScoreText.text = Constants.kill_count_copter + "/" + Constants.total_count_copter;
		            planeScoreText.text = Constants.kill_count_plane + "/" + Constants.total_count_plane;
		            JeepScoreText.text = (Constants.kill_count_mgJeep + Constants.kill_count_rocketjeep) + "/" + Constants.total_count_Jeep;
				  }
		

        // Every tenth level (10, 20, ...) counts a boss, shown as 1/1 on success and 0/1 on
        // failure. All other levels show 0/0.
        if (PreferenceManager.getLevelNumber() % 10 == 0)
        {
            if (Constants.isGameOver)
            {
                BossSocreText.text = "0/1";
            }
            else
            {
                BossSocreText.text = "1/1";
            }
        }
        else
        {
            BossSocreText.text = "0/0";
        }
		
		CashTween.MoveToPostion(0,false,1.3f);
		CoinsTweens.MoveToPostion(0,false,1.3f);
		
		// Only one button slides in: Retry after failure, Next after success.
		if(Constants.isGameOver==true)
		{
			RetryButton.MoveToPostion(0,false,2f);
		}
		else
		{
			NextButton.MoveToPostion(0,false,2f);
		}
		

    }

    private void pauseAgain()
    {
		Methods.pauseGame();
    }
	
	public void OnRetry()
    {

        // Without energy the player returns to the Menus scene and no energy is consumed.
        if( EnergyHandler.Instance.isEnergyAvailable() == false ) {
            Debug.Log("Not Enough Energy");
            Constants.Current_Scene = Constants.Android_Scene.MENU;
            Methods.LoadScene("Menus");
            return;
        }
        Constants.UNITS_IN_SCENE=0;
        EnergyHandler.Instance.consumeEnergyForLevel();

        //For Touchable Award
        Constants.isGotHit = false;


        Constants.IsStoreFirstTime=true;
		// Shared state is reset and the game resumed before the loading scene is requested, so the
		// retried level does not start paused.
		Constants.reset();
        Methods.resumeGame();
		
		AdManager.ShowMopub();
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
        Methods.LoadScene("LoadingScene");

    }
	
	/// <summary>
	/// The panel stays active during the 3-second wait, while the outgoing slides and the ad run.
	/// loadLevelMap is what finally hides it.
	/// </summary>
	public void OnNext()
    {
		
		resetanimations();
		
		Constants.UNITS_IN_SCENE=0;
		AdManager.ShowMopub();
		Invoke("loadLevelMap",3f);
		
		
	}
	
	/// <summary>
	/// Mirrors setEnemyDetail, using position index 1 with the same per-row and 1.3 s arguments,
	/// and moves NextButton but not RetryButton.
	/// </summary>
	private void resetanimations()
	{
		for (int i = 0; i < EnemiesStats.Length; i++)
        {
            AnimateTweenUsingPositionArray go = EnemiesStats[i];
            go.MoveToPostion(1, false, i / 5f);
        }
		
		CashTween.MoveToPostion(1,false,1.3f);
		CoinsTweens.MoveToPostion(1,false,1.3f);
		NextButton.MoveToPostion(1,false,2f);
		
	}
	
	private void loadLevelMap()
	{
		//For ResettingUnTouchable Award
        Constants.isGotHit = false;

		// Hides this panel, puts the map 1000 units to the left, then slides it to local x -211.9
		// over 0.5 s.
		gameObject.SetActive(false);
		Vector3 temp= LevelMap.transform.localPosition;
		LevelMap.transform.localPosition = new Vector3(-1000,temp.y,temp.z);
		LevelMap.SetActive(true);
		LeanTween.moveLocalX(LevelMap,-211.9f,0.5f);
	}


   
}
