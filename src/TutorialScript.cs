/*
 * Runs a scripted tutorial only while the preference says it has not been shown yet. Steps chain
 * through dialogs that are opened by Invoke timers, by button handlers and by a kill count fed
 * from the static EnemyScript.OnEnemyKilled event. HUD crouch and airstrike events come in through
 * static handlers added in OnEnable and removed in OnDisable. Button colliders are all switched
 * off and then turned on one at a time, so only the control being taught responds. The last step
 * marks the tutorial as shown, turns every button back on and asks the spawn manager to complete
 * the level.
 */
using UnityEngine;


public class TutorialScript : MonoBehaviour
{
	public PlayerScript player;
	public HudScript hud;
	public GameObject bg;

	public GameObject welcomeDialog;
	public GameObject moveDialog;
	public GameObject fireDialogue;
	public GameObject airstrikeDialog;
	public GameObject crouchDialogue;
	public GameObject crouchUpDialogue;
	public GameObject tutorialCompleteDialog;
	public GameObject instructionDialogue;

	public GameObject airstrikeArrow;
	public GameObject crouchArrow;
	public GameObject instructionArrow;
	public GameObject FireArrow;

	public GameObject btnAirstrike;
	public GameObject btnInVul;
	public GameObject btnMines;
	public GameObject btnLaser;
	public GameObject btnFire;
	public GameObject btnHealthUp;
	public GameObject courchBtn;

	public EnemySpawnManager spawnManager;
	public GameObject moveLeftDialog;
	public GameObject moveArrows;

	/// <summary>
	/// Counts kills since this object was enabled. Each count handled in OnEnemyKilled triggers one
	/// step, while counts 4, 5 and 7 and any count above 8 do nothing.
	/// </summary>
	private int killCounter;

	// use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// If the tutorial was already shown, the object deactivates itself. That runs OnDisable, and
	/// removing handlers that were never added leaves the events unchanged.
	/// </summary>
	void OnEnable(){
		if(!PreferenceManager.getGameTutorialShowin()){
			welcomeDialog.SetActive(true);

			HudScript.OnAirstrikePressed += OnAirStrikePressed;
			HudScript.OnCrouchBtnPressed += OnCourchlPressed;
			HudScript.OnCrouchUpBtnPressed += OnCourchUpPressed;
			EnemyScript.OnEnemyKilled += OnEnemyKilled;

			disableAllBtns();
		}else{
			this.gameObject.SetActive(false);
		}
	}

	void OnDisable(){
		HudScript.OnAirstrikePressed -= OnAirStrikePressed;
		HudScript.OnCrouchBtnPressed -= OnCourchlPressed;
		HudScript.OnCrouchUpBtnPressed -= OnCourchUpPressed;
		EnemyScript.OnEnemyKilled -= OnEnemyKilled;
	}

	void OnEnemyKilled(){
		killCounter ++;
		Debug.Log("KillCounter::::::"+killCounter);
		// Trace: kill 1 hides the fire arrow and spawns the next trooper. Kill 2 opens the
		// move-left dialog after 1 s, and that dialog's continue spawns the trooper whose kill
		// makes 3. Kill 3 spawns three troopers and starts the airstrike step. Kill 6 spawns two
		// more and opens the crouch dialog after 6 s. Kill 8 opens the completion dialog after 3
		// s.
		switch(killCounter){
		case 1:
			AdManager.GA_GameplayTutorial_String+=":FireEnemy1";
			GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

			FireArrow.SetActive(false);
			spawnManager.tutorialSpawn(1f,Constants.TROOPER_1,2,true,false);
			break;

		case 2:
			AdManager.GA_GameplayTutorial_String+=":FireEnemy2";
			GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

			// Invoke finds the method by its name string, so renaming a target method stops the
			// step without any compile error.
			Invoke("showMoveLeftDialog",1f);
			break;

		case 3:
			spawnManager.tutorialSpawn(1f,Constants.TROOPER_1,1,false,true);
			spawnManager.tutorialSpawn(1f,Constants.TROOPER_1,3,false,true);
			spawnManager.tutorialSpawn(1f,Constants.TROOPER_1,4,false,true);
			showAirstrikeDialog();
			break;

		case 4:
			break;

		case 5:
			break;

		case 6:
			spawnManager.tutorialSpawn(2f,Constants.TROOPER_1,2,true,true);
			spawnManager.tutorialSpawn(2f,Constants.TROOPER_1,3,true,true);
			Invoke("showCrouchDialog",6f);
			break;

		case 8:
			AdManager.GA_GameplayTutorial_String+=":FireEnemy";
			GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

			Invoke("showTutorialCompleteDialog",3f);
			break;
		}
	}

	#region DIALOG_BUTTON_PRESSED

	public void OnWelcomeContinuePressed(){
		AdManager.GA_GameplayTutorial_String+=":DefendContinue";
		GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

		welcomeDialog.SetActive(false);
		bg.SetActive(false);
		hud.onStoreClosed();
		Invoke("showMovementDialog",3f);
	}

	void KillEnemies(){
		// Every object tagged enemy must carry an EnemyScript. The preference is read again for
		// each enemy, so once showTutorialCompleteDialog has run, no damage is dealt.
		GameObject[] go=GameObject.FindGameObjectsWithTag("enemy");
		int size=go.Length;
		Debug.Log("SIZE::::::::::::::"+size);
		for(int i=0;i<size;i++){
			if(!PreferenceManager.getGameTutorialShowin()){
				EnemyScript enemyScript=go[i].GetComponent<EnemyScript>();
				enemyScript.setDamage(1000);
			}
		}
	}

	void SetInvlFalse(){
		// Clears invulnerability on every tagged enemy. It is called only from OnCourchUpPressed,
		// the end of the crouch steps.
		GameObject[] go=GameObject.FindGameObjectsWithTag("enemy");
		int size=go.Length;
		Debug.Log("SIZE::::::::::::::"+size);
		for(int i=0;i<size;i++){
			EnemyScript enemyScript=go[i].GetComponent<EnemyScript>();
			enemyScript.Invulnerable=false;
		}
	}
	
	/// <summary>
	/// Reached 3 s after the welcome dialog closes, and it turns all buttons off again.
	/// </summary>
	public void showMovementDialog(){
		bg.SetActive(true);
		moveDialog.SetActive(true);
		hud.OnPausePressed();
		disableAllBtns();
	}

	/// <summary>
	/// Turns movement back on, spawns the first trooper after 0.75 s and opens the fire dialog 2.5
	/// s later.
	/// </summary>
	public void OnTouchContinuePressed(){
		AdManager.GA_GameplayTutorial_String+=":CrosshairContinue";
		GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

		bg.SetActive(false);
		moveDialog.SetActive(false);
		player.controlScript.isMovementDisabled=false;
		hud.OnResumePressed();
		spawnManager.tutorialSpawn(0.75f,Constants.TROOPER_1,2,true,false);
		Invoke("showfireDialog",2.5f);
	}

	public void showfireDialog(){
		bg.SetActive(true);
		fireDialogue.SetActive(true);
		hud.OnPausePressed();
	}

	public void OnFireContinuePressed(){
		AdManager.GA_GameplayTutorial_String+=":FireContinue";
		GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

		bg.SetActive(false);
		fireDialogue.SetActive(false);
		FireArrow.SetActive(true);
		LeanTween.moveX(FireArrow,160,0.2f).setLoopPingPong().setUseEstimatedTime(true);
		player.controlScript.isMovementDisabled=false;
		hud.OnResumePressed();
		// The fire button is the only one turned on at this point, since all the others were
		// turned off in showMovementDialog.
		enableCollider(btnFire,true);
	}

	public void showMoveLeftDialog(){
		moveLeftDialog.SetActive(true);
		// setRepeat(-1) keeps the arrows moving with no end. The tween uses estimated time, so it
		// still plays while the HUD is paused.
		LeanTween.moveX(moveArrows,-65,0.5f).setRepeat(-1).setUseEstimatedTime(true);
		bg.SetActive(true);
		hud.OnPausePressed();
		// All buttons are turned off before the fire button is turned back on; the reverse order
		// would leave fire disabled.
		disableAllBtns();
		enableCollider(btnFire,true);
	}

	void moveLeftShootDialogContinue(){
		AdManager.GA_GameplayTutorial_String+=":ShootLeftContinue";
		GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

		moveLeftDialog.SetActive(false);
		bg.SetActive(false);
		hud.OnResumePressed();
		// Spawns the trooper whose kill is the third, which starts the airstrike step.
		spawnManager.tutorialSpawn(1f,Constants.TROOPER_1,0,true,false);
	}

	public void showAirstrikeDialog(){
		// The airstrike dialog opens 5 s after the third kill.
		Invoke("useAirStrike",5f);
	}

	public void useAirStrike(){
		bg.SetActive(true);
		hud.OnPausePressed();
		airstrikeDialog.SetActive(true);
	}

	public void OnAirstrikeContinuePressed(){
		// Only the airstrike button is turned on. Its press comes back through the HudScript event
		// to OnAirStrikePressed, which turns it off again and resumes the HUD.
		enableCollider(btnAirstrike,true);

		bg.SetActive(false);
		airstrikeDialog.SetActive(false);
		airstrikeArrow.SetActive(true);
		LeanTween.moveY(airstrikeArrow,100,0.25f).setLoopPingPong().setUseEstimatedTime(true);
	}

	public void OnAirStrikePressed(){
		AdManager.GA_GameplayTutorial_String+=":AirStrike";
		GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

		hud.OnResumePressed();
		airstrikeArrow.SetActive(false);
		enableCollider(btnAirstrike,false);
	}

	public void showCrouchDialog(){
		bg.SetActive(true);
		hud.OnPausePressed();
		crouchDialogue.SetActive(true);
		// The crouch button is turned on both here and in OnCrouchContinuePressed; the second call
		// leaves it unchanged.
		enableCollider(courchBtn,true);
	}

	public void OnCrouchContinuePressed(){
		enableCollider(courchBtn,true);

		bg.SetActive(false);
		crouchDialogue.SetActive(false);
		crouchArrow.SetActive(true);
		LeanTween.moveY(crouchArrow,-95,0.25f).setLoopPingPong().setUseEstimatedTime(true);
	}

	public void OnCourchlPressed(){
		AdManager.GA_GameplayTutorial_String+=":Crouch";
		GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

		hud.OnResumePressed();
		crouchArrow.SetActive(false);
		enableCollider(courchBtn,false);

		// The stand-up dialog follows the crouch press 5 s later.
		Invoke("showCourchUpDialogue",5f);
	}

	public void showCourchUpDialogue(){
		bg.SetActive(true);
		hud.OnPausePressed();
		crouchUpDialogue.SetActive(true);
		enableCollider(courchBtn,true);
	}

	public void OnCrouchUpContinuePressed(){
		enableCollider(courchBtn,true);

		bg.SetActive(false);
		crouchUpDialogue.SetActive(false);
		crouchArrow.SetActive(true);
		LeanTween.moveY(crouchArrow,-95,0.25f).setLoopPingPong().setUseEstimatedTime(true);
	}

	public void OnCourchUpPressed(){
		AdManager.GA_GameplayTutorial_String+=":StandUp";
		GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

		hud.OnResumePressed();
		crouchArrow.SetActive(false);
		enableCollider(courchBtn,false);
		// Clearing invulnerability here ends the crouch steps.
		SetInvlFalse();
	}

	public void OnRojerThat(){
	}

	public void showTutorialCompleteDialog(){
		bg.SetActive(true);
		// Saving the shown flag here makes a later OnEnable deactivate this object and makes
		// KillEnemies deal no damage.
		PreferenceManager.setGameTutorialShown();
		hud.OnPausePressed();
		tutorialCompleteDialog.SetActive(true);
	}

	void levelComplete(){
		spawnManager.callLevelComplete();
	}

	public void onTutorialContinuePressed(){
		AdManager.GA_GameplayTutorial_String+=":GreatJob";
		GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);

		bg.SetActive(false);
		hud.OnResumePressed();
		tutorialCompleteDialog.SetActive(false);
		// Every button is turned on again before the level completes 2 s later.
		enableAllBtns();
		Invoke("levelComplete",2f);
	}

	/// <summary>
	/// Turns every HUD button's collider off, so only buttons that a step turns on afterwards take
	/// input.
	/// </summary>
	void disableAllBtns(){
		enableCollider(btnFire,false);
		enableCollider(btnInVul,false);
		enableCollider(btnMines,false);
		enableCollider(btnHealthUp,false);
		enableCollider(courchBtn,false);
		enableCollider(btnAirstrike,false);
		enableCollider(btnLaser,false);
	}

	public void enableAllBtns(){
		enableCollider(btnInVul,true);
		enableCollider(btnMines,true);
		enableCollider(btnHealthUp,true);
		enableCollider(courchBtn,true);
		enableCollider(btnAirstrike,true);
		enableCollider(btnLaser,true);
		enableCollider(btnFire,true);
	}

	void enableCollider(GameObject btn,bool flag){
		// Uses the legacy collider shortcut, so each button passed in must have a Collider.
		btn.collider.enabled=flag;
	}

	#endregion
}
