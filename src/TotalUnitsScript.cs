/*
 * Shows the mission briefing. On enable it activates the panel for the current mission type,
 * pauses the game and slides the camera in; estimated time keeps that tween running while paused.
 * onYes logs the choice, resumes the game and slides the camera out. When that slide ends, the
 * timer starts for timed missions and the briefing disables itself.
 */
using UnityEngine;

public class TotalUnitsScript : MonoBehaviour {

	public HudScript hud;
	public GameObject NUnitMode;
	public GameObject TUnitMode;
	public GameObject TimeMode;

	
	public TextMesh totalTime;
	public TextMesh totalEnemies;
	public GameObject cam;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable()
	{
		descriptionTexts();
		LeanTween.moveLocalY(cam,273,1.5f).setUseEstimatedTime(true);
		Methods.pauseGame();
	}

	void onYes(){
		
		Constants.eventRegistrationString+=":PlayAreaContinue";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);
		
		Methods.resumeGame();
		LeanTween.moveLocalY(cam,-500,1.5f).setUseEstimatedTime(true).setOnComplete(ontweenDone);
	}
	
	void ontweenDone()
	{
		if(Constants.currentMissionType == Constants.MissionType.Timed)
		{
			hud.timerScript.startTimer();
		}
		gameObject.SetActive(false);
	}

	void descriptionTexts()
	{
		switch(Constants.currentMissionType){
		
		case Constants.MissionType.KillTUnit:
			TimeMode.SetActive(false);
			NUnitMode.SetActive(false);
			TUnitMode.SetActive(true);
			break;
			
		case Constants.MissionType.KillNUnits:
			
			TimeMode.SetActive(false);
			NUnitMode.SetActive(true);
			TUnitMode.SetActive(false);
			totalEnemies.text = LMC.g_enemyUnitsRemaining.ToString();
			break;
			
		case Constants.MissionType.Timed:
			
			TimeMode.SetActive(true);
			NUnitMode.SetActive(false);
			TUnitMode.SetActive(false);
			
			// The timer is set one second above the level time, while the label shows the level
			// time itself.
			hud.timerScript.setTimer(Constants.getLevelTime()+1);
			totalTime.text = Constants.getLevelTime()+" Seconds";
			
			break;
			
		case Constants.MissionType.PointAtoB:
			break;
		}
	}
}
