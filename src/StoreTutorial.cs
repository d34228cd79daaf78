/*
 * Guides the player through the store tutorial as a fixed chain of panels, pulsing arrows and
 * selectively enabled buttons. OnEnable locks the scroll areas and subscribes handlers to
 * StoreScript events. Each handler hides the current step and shows the next. Most handlers also
 * append a step name to Constants.storeTutorialString and log it through GAManager, so the logged
 * string grows as the player progresses. The airstrike upgrade marks the tutorial as shown in
 * preferences, and onCompleteContinue unlocks the scroll areas again.
 */
using UnityEngine;

public class StoreTutorial: MonoBehaviour{

	public GameObject bg;
	
	public GameObject welcomeDialog;
	public GameObject upgradeGunDialog;
	public GameObject upgradeGunClickerPanel;
	public GameObject powerUpgradePanel;
	public GameObject powerUpgradePanel_Two;
	public GameObject tutorialCompletePanel;

	public GameObject gun1Arrow;
	public GameObject gun1UpgradeArrow;
	public GameObject nextArrow;
	public GameObject selectPowerArrow;
	public GameObject upgradePowerArrow;

	public GameObject g1;
	public GameObject g2;
	public GameObject g3;
	public GameObject g4;


	public GameObject health_inc;
	public GameObject power_inc;

	public GameObject power_airstrike;
	public GameObject power_invul;
	public GameObject power_mine;
	public GameObject power_laser;

	public GameObject play_1;
	public GameObject play_2;

	public GameObject next;
	public GameObject previous;
	public GameObject back;
	public GameObject btnUpdate;
	public GameObject gunNext;
	private bool upgradedOnce;

	public GameObject upgradeGunBg1;
	public GameObject upgradeGunBg2;
	public GameObject upgradepowerBg1;
	public GameObject upgradepowerBg2;
	public GameObject upgradepowerBg3;	
	public tk2dUIScrollableArea[] scrollColliders;	
	
	private int nextCounter;
	
	/// <summary>
	/// Target scale for the ping-pong pulse on each guiding arrow.
	/// </summary>
	private Vector3 HAND_SCALE = new Vector3(1.2f, 1.2f, 1.2f);

	void OnEnable() {

		Debug.Log("enable");

		// The scroll areas stay disabled until onCompleteContinue, so the player cannot scroll
		// away from the highlighted button.
		disableColliders();
		
		bg.SetActive(true);

		welcomeDialog.SetActive(true);

		StoreScript.OnGun1Pressed += gun1pressed;
		StoreScript.OnGun1UpgradePressed += gun1Upgraded;
		StoreScript.OnSpecialsPressed += onNextPressed;
		StoreScript.OnAirstrikePressed += onairstrikePressed;
		StoreScript.OnAirstrikeUpgraded += airstrikeUpgraded;
		// This is reset on every enable, so each run logs a fresh chain such as
		// UpgradeTutorial:UpgradeGuns:Upgrade.
		Constants.storeTutorialString = "UpgradeTutorial";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.storeTutorialString);
	}

	void OnDisable() {

		// Removing the same handlers keeps the static events from calling into this component
		// after it is disabled.
		StoreScript.OnGun1Pressed -= gun1pressed;
		StoreScript.OnGun1UpgradePressed -= gun1Upgraded;
		StoreScript.OnSpecialsPressed -= onNextPressed;
		StoreScript.OnAirstrikePressed -= onairstrikePressed;
		StoreScript.OnAirstrikeUpgraded -= airstrikeUpgraded;

	}

	private void OnWelcomeContinuePressed() {
		
		welcomeDialog.SetActive(false);
		upgradeGunDialog.SetActive(true);
	}

	private void OnUpgradeGuNContinuePressed() {
		
		bg.SetActive(false);
		upgradeGunDialog.SetActive(false);
		upgradeGunClickerPanel.SetActive(true);

		enableCollider(g1, true);
		gun1Arrow.SetActive(true);
		// The arrow grows to HAND_SCALE and shrinks back again, taking 0.3 seconds each way, until
		// it is hidden.
		LeanTween.scale(gun1Arrow, HAND_SCALE, 0.3f).setLoopPingPong();
	}



	void disableColliders() {

		for (int i = 0; i < scrollColliders.Length; i++) {
			scrollColliders [i].enabled = false;
		}

	}

	public void enableDisableCollider() {

		for (int i = 0; i < scrollColliders.Length; i++) {

			scrollColliders[i].enabled = true;
		}
	}

	void enableCollider(GameObject btn, bool flag) {
		// btn must have a collider attached, or this access throws.
		btn.collider.enabled = flag;
	}

	private void gun1pressed() {

		
		upgradeGunBg1.SetActive(false);
		upgradeGunBg2.SetActive(true);

		enableCollider(g1, false);
		// btnUpdate is turned off again in gun1Upgraded, and onairstrikePressed turns it back on
		// for the power upgrade.
		enableCollider(btnUpdate, true);
		
		gun1Arrow.SetActive(false);
		gun1UpgradeArrow.SetActive(true); 
		LeanTween.scale(gun1UpgradeArrow, HAND_SCALE, 0.3f).setLoopPingPong();

		Constants.storeTutorialString += ":UpgradeGuns";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.storeTutorialString);

	}

	private void gun1Upgraded() {
		
		upgradeGunBg2.SetActive(false);
		Constants.storeTutorialString += ":Upgrade";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.storeTutorialString);
		upgradedOnce = true;

		enableCollider(btnUpdate, false);
		gun1UpgradeArrow.SetActive(false);
		upgradeGunClickerPanel.SetActive(false);

		Debug.Log("gun1 upgrade");
		bg.SetActive(true);
		powerUpgradePanel.SetActive(true);
	}

	private void airstrikeUpgraded() {
		
		Constants.storeTutorialString += ":AirStrikeUpgrade";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.storeTutorialString);

		Debug.Log("Call Airstrike upgrade");
		bg.SetActive(true);
		upgradePowerArrow.SetActive(false);
		tutorialCompletePanel.SetActive(true);
		powerUpgradePanel.SetActive(false);
		powerUpgradePanel_Two.SetActive(false);
		// Records completion in preferences at the final tutorial step.
		PreferenceManager.setStoreTutorialShowin();
	}

	private void onPowerUpgradeContinuePressed() {
		Constants.storeTutorialString += ":UpgradeSuperPower";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.storeTutorialString);
		
		powerUpgradePanel.SetActive(false);
		powerUpgradePanel_Two.SetActive(true);
		bg.SetActive(false);

		enableCollider(next, true);

		nextArrow.SetActive(true);
		LeanTween.scale(nextArrow, HAND_SCALE, 0.3f).setLoopPingPong();

	}

	void onNextPressed() {
		nextArrow.SetActive(false);

		Constants.storeTutorialString += ":Special";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.storeTutorialString);

		upgradepowerBg1.SetActive(false);
		upgradepowerBg2.SetActive(true);
		
		// nextCounter rises to at most 2. The lines after this branch run on every call whatever
		// its value.
		if(nextCounter == 0) {
			++nextCounter;

		} else if(nextCounter == 1) {
		
			++nextCounter;
			

		} 
		
		
			enableCollider(power_airstrike, true);

			selectPowerArrow.SetActive(true);
			LeanTween.scale(selectPowerArrow, HAND_SCALE, 0.3f).setLoopPingPong();


		

		
	}

	void onairstrikePressed() {
		
		upgradepowerBg2.SetActive(false);
		upgradepowerBg3.SetActive(true);

		selectPowerArrow.SetActive(false);

		enableCollider(btnUpdate, true);

		upgradePowerArrow.SetActive(true);
		LeanTween.scale(upgradePowerArrow, HAND_SCALE, 0.3f).setLoopPingPong();	
	}

	void onCompleteContinue() {
		Constants.storeTutorialString += ":TutorailComplete";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.storeTutorialString);
		enableDisableCollider();

		tutorialCompletePanel.SetActive(false);
		bg.SetActive(false);
		
	}


	/// <summary>
	/// Sets the state of one box collider, unlike the parameterless overload, which enables every
	/// scroll area.
	/// </summary>
	void enableDisableCollider(bool flag, BoxCollider col) {

		col.enabled = flag;
	}


}
