/*
 * Drives the in-game HUD: it turns button presses into player actions, spends a float power pool
 * and stored med kit and airstrike counts, and keeps the text and bar readouts in step with
 * PreferenceManager and Constants. Start loads the power pool and counts, then sets up panels for
 * the current mission type. updateHUD sets the power costs. Static events from the player,
 * airstrike, enemy and store scripts arrive through handlers hooked in OnEnable. Pausing, the
 * store, game over and level complete each hide or show the HUD group, the aim and the joystick
 * together, and stop or restart the timer on Timed missions.
 */
using UnityEngine;

public class HudScript : MonoBehaviour {

	public tk2dCamera hudCamera;
	public PlayerScript player;
	public AirStrikeScript airstrike;
	public PowerMineScript mine;
	public PowerLaserMissile laserMissile;
	public GameObject distaceShot;
	public GameObject headShot;
	public TextMesh txtCash;
	public TextMesh txtCoin;
	public TextMesh txtLvl;
	public TextMesh txtEnemyCount;
	public GameObject HealthBar;
	public GameObject PowerBar;
	public LevelCompleteFailScript levelFailComplete;
	public StoreScript store;
	public GameObject hudItems;
	public GameObject aim;
	public GameObject TutorialPanel;
	public GameObject pausePanel;
	/// <summary>
	/// Set when a shield or strike starts and cleared by onShieldDisabled or OnAirStrikeComplete,
	/// so a second one cannot begin while the first runs.
	/// </summary>
	bool isShieldOn=false;
	bool isAirstrikeOn=false;
	/// <summary>
	/// Spendable power, filled from getPlayePower by updatePowerCapacity and drained by the ability
	/// buttons; it can go below zero because OnAirStrikePressed does not compare it with the cost.
	/// </summary>
	float currentPower;
	/// <summary>
	/// Costs chosen by setPowerValues; they are zero until updateHUD has run.
	/// </summary>
	int pAirstrikePower;
	int pMinesPower;
	int pInvulPower;

	public AudioSource plusBtnSound;
	public AudioSource airstrikeLaunchSound;
	public AudioSource minePlotSound;

	public GameObject newUnitDialogue;

	public BobbingScript bobScript;

	/// <summary>
	/// Raised only while getGameTutorialShowin returns false.
	/// </summary>
	public static event System.Action OnAirstrikePressed;
	public static event System.Action OnCrouchBtnPressed;
	public static event System.Action OnCrouchUpBtnPressed;


	public GameTimer timerScript;
	public GameObject countPanel;
	public GameObject timePanel;

	public LevelSwitchHandler switchHandler;

	public GameObject missionPanel;

	public GameObject pAbPanel;
	public TextMesh pAb_unitsToKill;
	public TextMesh pAb_escapeCount;

	public TextMesh airstrikeCount;
	public TextMesh medKitCount;
	/// <summary>
	/// Each += here has a matching -= in OnDisable, so disabling and re-enabling the HUD never adds
	/// a handler twice.
	/// </summary>
	void OnEnable(){
		PlayerScript.OnShieldDisaled += onShieldDisabled;
		PlayerScript.OnGameOver += gameOver;
		AirStrikeScript.OnAirstrikeComplete +=  OnAirStrikeComplete;
		EnemyScript.OnEnemyKilled += OnEnemyKilled;
		StoreScript.OnStoreClosed += onStoreClosed;
	}
	void OnDisable(){
		PlayerScript.OnShieldDisaled -= onShieldDisabled;
		PlayerScript.OnGameOver -= gameOver;
		AirStrikeScript.OnAirstrikeComplete -=  OnAirStrikeComplete;
		EnemyScript.OnEnemyKilled -= OnEnemyKilled;
		StoreScript.OnStoreClosed -= onStoreClosed;
	}
	// Use this for initialization
	void Start () 
	{
		TapdaqAdManagerU4.LoadCP(PreferenceManager.getLevelNumber());
		updatePowerCapacity();
		AdManager.LoadMopub();
		missionStartFunctionality();
	}
	public void missionStartFunctionality(){
		// Selected armor is 1-based, hence the -1; updateArmor divides by this value, so it needs
		// this method to have run first.
		totalArmor = STATCONSTANTS.armorValue[PreferenceManager.getSelectedArmor()-1];
		switch (Constants.currentMissionType) {
		case Constants.MissionType.KillTUnit:
			pAbPanel.SetActive(false);
			timePanel.SetActive(false);
			countPanel.SetActive(true);
			break;
		case Constants.MissionType.Timed:
			countPanel.SetActive(false);
			pAbPanel.SetActive(false);
			timePanel.SetActive(true);
			break;
		case Constants.MissionType.PointAtoB:
			countPanel.SetActive(false);
			pAbPanel.SetActive(true);
			timePanel.SetActive(false);
			break;
		case Constants.MissionType.KillNUnits:
			countPanel.SetActive(true);
			pAbPanel.SetActive(false);
			timePanel.SetActive(false);
			break;
		}
	}
	public void updateEscapedAndKilled(){
		// Remaining kills, e.g. 10 to kill with 4 done shows 6.
		pAb_unitsToKill.text = (Constants.PAB_UnitToKill - Constants.PAB_CurrentKillCount).ToString();
		pAb_escapeCount.text = Constants.PAB_CurrentEscapeCount.ToString();
	}
	public void onNewUnitSpawn(){
		newUnitDialogue.SetActive(true);
	}
	void setCurrentSceneValue(){
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
	}
	public void onStoreClosed(){
		// Restores gameplay after the store, resets ability state, then reloads counts and refills
		// power from the stored maximum, which may have changed with purchases.
		Methods.resumeGame();
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
		resetPowers();
		player.updatePlayerDetails();
		updatePowerCapacity();
	}
	public void updateHUD(){
		UpdateEnemyCount();
		Methods.UpdateText (txtLvl, PreferenceManager.getLevelNumber ().ToString ());
		UpdateCoin();
		UpdateCash();
		setPowerValues();
	}
	void updatePowerCapacity(){
		setMedKitCount();
		setAirstrikeCount();
		currentPower = PreferenceManager.getPlayePower();
	}
	public void OnPausePressed(){
		// The mission timer is separate from the global pause, so only Timed missions stop and
		// restart it here.
		if (Constants.currentMissionType == Constants.MissionType.Timed) {
			timerScript.pauseTimer();
		}
		Methods.pauseGame();
	}
	public void OnResumePressed(){
		if (Constants.currentMissionType == Constants.MissionType.Timed) {
			timerScript.resumeTimer();
		}
		Methods.resumeGame();
	}
	private const int Crouch_Sprite_Id = 22;

	private const int Normal_Sprite_Id =23;
	bool isCrouchTweeining = false;
	/// <summary>
	/// Each press switches between crouching and standing, sets the target Y (0.5 or 1.5) and the
	/// button sprite, and tweens the player to that Y in 0.5 s.
	/// </summary>
	public void onCrouch(){
		if (!isPlayerCrouching) {
			isPlayerCrouching = true;
			courchTransform = sitCourch;
			positionSprite.spriteId = Normal_Sprite_Id;
			if (!PreferenceManager.getGameTutorialShowin()) {
				if (OnCrouchBtnPressed != null) {
					OnCrouchBtnPressed ();
				}
			}
		} else {
			isPlayerCrouching = false;
			courchTransform = normalCourch;
			positionSprite.spriteId = Crouch_Sprite_Id;
			if (!PreferenceManager.getGameTutorialShowin()) {
				if (OnCrouchUpBtnPressed != null) {
					OnCrouchUpBtnPressed ();
				}
			}

		}
		// A press during a running tween flips the state and target but starts no new tween,
		// because only the completion callback clears the flag.
		if (!isCrouchTweeining) {
			isCrouchTweeining = true;
			LeanTween.moveLocalY(player.gameObject,courchTransform, 0.5f)
		        .setEase(LeanTweenType.easeInOutSine)
				.setOnComplete(() => {
					isCrouchTweeining = false;
				});
		}

	}

	public void moveLeft()
	{
		// Both flags are set together so left and right are never true at once.
		Constants.isMoveLeft=true;
		Constants.isMoveRight=false;

		bobScript.bob(true);
	}

	public void moveRight()
	{
		Constants.isMoveRight=true;
		Constants.isMoveLeft=false;
		bobScript.bob(true);
	}

	public void onMoveButtonUp(){
		bobScript.bob(false);
		Constants.isMoveLeft=false;
		Constants.isMoveRight=false;
	}

	public void OnInvulPressed()
	{
		// The shield costs pInvulPower, and a second shield cannot start while isShieldOn is set.
		if(currentPower>=pInvulPower && !isShieldOn)
		{
			currentPower-=pInvulPower;
			player.enableShield();
			isShieldOn=true;
			Methods.playSound(plusBtnSound);
		}
	}

	public void OnAirStrikePressed()
	{
		// Gated by the stored strike count and isAirstrikeOn; the count is saved one lower and its
		// label refreshed before the strike launches.
		if(PreferenceManager.GetAirstrikeCount() > 0 && !isAirstrikeOn)
		{
			PreferenceManager.SetAirstrikeCount(PreferenceManager.GetAirstrikeCount()-1);
			setAirstrikeCount();
			currentPower-=pAirstrikePower;

			airstrike.launchStrike();
			isAirstrikeOn=true;

			if (!PreferenceManager.getGameTutorialShowin()) {
				if (OnAirstrikePressed != null) {
					OnAirstrikePressed ();
				}
			}
			Methods.playSound(airstrikeLaunchSound);

		}

	}

	public void OnMinesPressed()
	{
		if(currentPower>=pMinesPower)
		{
			currentPower-=pMinesPower;
			mine.deployMines();
			Methods.playSound(minePlotSound);
		}
	}

	public void OnLaserMissilePressed(){
		// Charged at pMinesPower, and fired only while LMC reports units remaining and at least
		// one object is tagged "enemy".
		if ((currentPower >=pMinesPower) && LMC.g_enemyUnitsRemaining>0 && getTotalEnemies() > 0 ) {
			currentPower-=pMinesPower;
			int bonus = PreferenceManager.getAttackBoosterLevel ();
			// Damage grows with the booster level, e.g. level 3 gives the base damage plus three
			// upgrade steps.
			Constants.LASER_DAMAGE =  Constants.LASER_ATTACK_BASE_DAMAGE + (bonus * Constants.SPECIAL_POWER_DAMAGE_UPGRADE);
			laserMissile.fireMissile ();
			Methods.playSound(minePlotSound);
		}
	}
	public int getTotalEnemies(){
		// Counts active tagged objects in the scene each call, so its cost grows with the scene.
		return GameObject.FindGameObjectsWithTag("enemy").Length;
	}

	public void On3()
	{
		
	}

	public void OnHealthBtnPressed()
	{
		// A kit is used only when one is left and health is below the stored maximum; health is
		// set back to full and the bar rescaled to 1.
		if(PreferenceManager.GetMedKitCount() > 0 && player.getHealth() <  PreferenceManager.getPlayeHealth())
		{
			PreferenceManager.SetMedKitsCount(PreferenceManager.GetMedKitCount()-1);
			setMedKitCount();
			player.setHealth(PreferenceManager.getPlayeHealth());
			updateHealth(PreferenceManager.getPlayeHealth ());
			UpdateCoin();
			Methods.stopSound(player.heartBeatSound);
			player.BloodSplat.SetActive(false);
			Methods.playSound(plusBtnSound);
		}
	}

	public void OnPowerUpBtnPressed()
	{
		// A refill needs enough coins and power below the maximum, so it never charges for a full
		// pool.
		if(PreferenceManager.getPlayerCoins() >= STATCONSTANTS.POWER_REFILL_PRICE && currentPower<PreferenceManager.getPlayePower())
		{
			currentPower = PreferenceManager.getPlayePower();
			PreferenceManager.decrementPlayerCoins(STATCONSTANTS.POWER_REFILL_PRICE);
			UpdateCoin();
			Methods.playSound(plusBtnSound);
		}
	}

	void OnEnemyKilled()
	{
		UpdateEnemyCount();

		// Only point A to B missions count kills here, e.g. with 10 to kill the tenth kill makes
		// 10 ≥ 10, stops gameplay and completes the level.
		if (Constants.currentMissionType == Constants.MissionType.PointAtoB) {
			Constants.PAB_CurrentKillCount+=1;
			if (Constants.PAB_CurrentKillCount >= Constants.PAB_UnitToKill) {
				Constants.hasGameplayStopped = true;
				switchHandler.OnLevelComplete();
			}
		}
	}


	void UpdateEnemyCount()
	{
		// KillTUnit shows units left, e.g. 20 total with 5 killed shows 15; point A to B refreshes
		// both of its own labels.
		if (Constants.currentMissionType == Constants.MissionType.KillNUnits) {
			Methods.UpdateText (txtEnemyCount, LMC.g_enemyUnitsRemaining.ToString ());
		} else if (Constants.currentMissionType == Constants.MissionType.KillTUnit) {

			Methods.UpdateText (txtEnemyCount, (Constants.Total_UnitToKill - Constants.UnitToKill_Count).ToString ());

		} else if (Constants.currentMissionType == Constants.MissionType.PointAtoB) {
			updateEscapedAndKilled ();
		}

	}

	void UpdateCoin()
	{
		Methods.UpdateText ( txtCoin,PreferenceManager.getPlayerCoins ().ToString());
	}

	void UpdateCash()
	{
		Methods.UpdateText (txtCash,PreferenceManager.getPlayerCash().ToString());
	}

	void OnAirStrikeComplete()
	{
		isAirstrikeOn=false;
	}

	void onShieldDisabled()
	{
		isShieldOn=false;
	}

	float totalArmor;

	public void updateArmor(float currentArmor){
		// Scales the bar on X only, e.g. 30 of 60 armor gives 0.5.
		PowerBar.transform.localScale = new Vector3( currentArmor/totalArmor, 1,1);
	}
	public void updateHealth(float currentHealth){
		// Scaled against the stored maximum, so 50 of 100 health gives 0.5.
		HealthBar.transform.localScale = new Vector3( currentHealth/PreferenceManager.getPlayeHealth (),1,1);
	}
	void setPowerValues()
	{
		// Each cost is 99 above level 12, 66 above level 6 and 33 otherwise.
		if(PreferenceManager.getAirStrikeLevel() > STATCONSTANTS.LV_POWER_ADVANCED)
		{
			pAirstrikePower=STATCONSTANTS.ADVANCED_POWER;
		}
		else if(PreferenceManager.getAirStrikeLevel() > STATCONSTANTS.LV_POWER_INTERMEDIATE)
		{
			pAirstrikePower=STATCONSTANTS.INTERMEDIATE_POWER;
		}
		else
		{
			pAirstrikePower=STATCONSTANTS.PRIMARY_POWER;
		}
		if(PreferenceManager.getXpBoosterLevel() > STATCONSTANTS.LV_POWER_ADVANCED)
		{
			pInvulPower=STATCONSTANTS.ADVANCED_POWER;
		}
		else if(PreferenceManager.getXpBoosterLevel() > STATCONSTANTS.LV_POWER_INTERMEDIATE)
		{
			pInvulPower=STATCONSTANTS.INTERMEDIATE_POWER;
		}
		else
		{
			pInvulPower=STATCONSTANTS.PRIMARY_POWER;
		}
		if(PreferenceManager.getCashBoosterLevel() > STATCONSTANTS.LV_POWER_ADVANCED)
		{
			pMinesPower=STATCONSTANTS.ADVANCED_POWER;
		}
		else if(PreferenceManager.getCashBoosterLevel() > STATCONSTANTS.LV_POWER_INTERMEDIATE)
		{
			pMinesPower=STATCONSTANTS.INTERMEDIATE_POWER;
		}
		else
		{
			pMinesPower=STATCONSTANTS.PRIMARY_POWER;
		}
	}
	public void resetPowers()
	{
		// Also clears isAirstrikeOn, so a strike still flagged when the store opened does not
		// block the next one.
		mine.resetPower();
		airstrike.resetPowerSettings();
		isAirstrikeOn=false;
	}

	public void gameOver()
	{
		// Both outcomes show the same panel; they differ in pausing, the isGameOver flag and the
		// level number.
		Methods.pauseGame();
		Constants.isGameOver=true;
		hudItems.SetActive(false);
		player.controlScript.jsVisible(false);
		aim.SetActive(false);
		levelFailComplete.gameObject.SetActive(true);
	}
	public void lvlComplete()
	{
		Constants.isGameOver=false;
		hudItems.SetActive(false);
		player.controlScript.jsVisible(false);
		aim.SetActive(false);
		levelFailComplete.gameObject.SetActive(true);
		// Advances the stored level by one, so the next load of the level number reads the new
		// level.
		PreferenceManager.setLevelNumber(PreferenceManager.getLevelNumber () + 1);
	}
	public void disableLvlComplete()
	{
		levelFailComplete.gameObject.SetActive(false);
		aim.SetActive(true);
	}

	public void showStore()
	{
		Constants.StoreFromMenu=false;
		Constants.Current_Scene = Constants.Android_Scene.STORE;
		aim.SetActive(false);
		store.gameObject.SetActive(true);
	}

	public void ShowDistanceShot(){
		distaceShot.SetActive (true);
		// Pops the label to twice its size over 0.5 s, then the completion handler queues a scale
		// back to 1 and hides it.
		LeanTween.scale (distaceShot, new Vector3 (2f, 2f, 1f), 0.5f).setOnComplete (onDistanceTextShowComplete);
		PreferenceManager.upgradeDistanceShots(1);
		int distanceShotCount = PreferenceManager.getDistanceShots ();
		// Counts are compared after the increment, so each milestone achievement unlocks only on
		// the shot that reaches 1, 10, 25 or 50 exactly.
		switch (distanceShotCount) {
		case 1:
			PlayServicesManager.UnlockAchievement ("ACHIEVEMENT_ID_DISTANCE_SHOT_1");
			break;
		case 10:
			PlayServicesManager.UnlockAchievement ("ACHIEVEMENT_ID_DISTANCE_SHOT_10");
			break;
		case 25:
			PlayServicesManager.UnlockAchievement ("ACHIEVEMENT_ID_DISTANCE_SHOT_25");
			break;
		case 50:
			PlayServicesManager.UnlockAchievement ("ACHIEVEMENT_ID_DISTANCE_SHOT_50");
			break;
		}
	}
	public void ShowHeadShot(){
		headShot.SetActive (true);
		LeanTween.scale (headShot, new Vector3 (2f, 2f, 1f), 0.5f).setOnComplete (onHeadTextShowComplete);
		PreferenceManager.upgradeHeadShots(1);
		int headShotCount = PreferenceManager.getHeadShots ();
		Debug.Log ("Head-SHOT" + headShotCount);
		
		switch (headShotCount) {
		case 1:
			PlayServicesManager.UnlockAchievement ("ACHIEVEMENT_ID_HEAD_SHOT_1");
			break;
		case 10:
			PlayServicesManager.UnlockAchievement ("ACHIEVEMENT_ID_HEAD_SHOT_10");
			break;
		case 25:
			PlayServicesManager.UnlockAchievement ("ACHIEVEMENT_ID_HEAD_SHOT_25");
			break;
		case 50:
			PlayServicesManager.UnlockAchievement ("ACHIEVEMENT_ID_HEAD_SHOT_50");
			break;
		}
		

	}

	void onDistanceTextShowComplete(){
		LeanTween.scale(distaceShot, new Vector2(1,1), 0.4f);
		distaceShot.SetActive (false);
	}
	void onHeadTextShowComplete(){
		LeanTween.scale(headShot, new Vector2(1,1), 0.4f);
		headShot.SetActive (false);
	}

	public void onBackPause(){
		// Does nothing unless getGameTutorialShowin is true, or while the new-unit or total-units
		// dialogue is open, so back cannot pause over them.
		if (!PreferenceManager.getGameTutorialShowin()) {
			return;
		}
		if (newUnitDialogue.activeSelf) {
			return;
		}
		if (player.TotalUnitsDialogue.activeSelf) {
			return;
		}
		aim.SetActive (false);
		Methods.pauseGame ();
		hudItems.SetActive (false);
		player.controlScript.jsVisible(false);
		if (Constants.isKillShot) {
			camera.enabled = false;
			camera.enabled = true;
		}
		pausePanel.SetActive (true);
		if (Constants.currentMissionType == Constants.MissionType.Timed) {
			timerScript.pauseTimer();
		}
	}

	public void onPauseYes(){
		// Resumes before loading the menu scene so the global pause does not carry over.
		Methods.resumeGame ();
		Methods.LoadScene ("Menus");
	}
	public void onPauseNo(){
		// Undoes each step of onBackPause and also refreshes the HUD camera.
		aim.SetActive (true);
		Methods.resumeGame ();
		disableEnableHudCamera ();
		hudItems.SetActive (true);
		player.controlScript.jsVisible(true);
		pausePanel.SetActive (false);
		if (Constants.currentMissionType == Constants.MissionType.Timed) {
			timerScript.resumeTimer();
		}
	}
	public void disableEnableHudCamera(){
		// Turning the camera off and on refreshes it; the OR adds the HUDLayer bit to the culling
		// mask and keeps the others, e.g. layer 8 adds 256.
		hudCamera.enabled = false;
		hudCamera.enabled = true;
		hudCamera.camera.cullingMask |= 1 << LayerMask.NameToLayer("HUDLayer");
	}

	void setMedKitCount(){
		medKitCount.text = PreferenceManager.GetMedKitCount().ToString();
	}
	void setAirstrikeCount(){
		airstrikeCount.text = PreferenceManager.GetAirstrikeCount ().ToString ();
	}
	bool isPlayerCrouching = false;
	public bool PlayerCrouching{
		get{
			return isPlayerCrouching;	
		}
	}

	public tk2dSprite positionSprite;
	float normalCourch = 1.5f;
	float sitCourch = 0.5f;
	/// <summary>
	/// Target Y for the crouch tween, switched between normalCourch and sitCourch by onCrouch.
	/// </summary>
	float courchTransform = 1.5f;
}
