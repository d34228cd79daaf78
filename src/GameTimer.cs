/*
 * Counts a level's time down from the value given to setTimer, writing it as mm:ss to an optional
 * TextMesh on each unpaused frame. When time runs out, it marks gameplay as stopped and reports
 * completion to the switch handler. setTimer must come before startTimer, because the routine
 * copies levelTime when it begins.
 */
using System.Collections;
using UnityEngine;

public class GameTimer : MonoBehaviour {
	
	public TextMesh txtTime;

	public LevelSwitchHandler switchHandler;
	protected float levelTime;
	protected float currentTime;
	protected bool isPaused;
	
	private HudScript hud;
	// Use this for initialization
	void Awake() {
		 hud = Constants.getHud();	
	}

	public void setTimer(float pLevelTime){
		levelTime = pLevelTime;
		
		if ( txtTime != null ) {
			txtTime.text = formattedTime();
		}
		
	}
	
	public void startTimer() {
		// Started by its name so that stopTimer can stop it with the same string.
		StartCoroutine("reverseTimerRoutine");
	}
	
	public void stopTimer() {
		StopCoroutine("reverseTimerRoutine");
	}
	
	public void pauseTimer() {
		isPaused = true;
	}
	
	public void resumeTimer() {
		isPaused = false;
	}
	
	public void timerOver() {
		Constants.hasGameplayStopped = true;
		
		switchHandler.OnLevelComplete();
	}

	IEnumerator simpleTimerRoutine() {
		
		while ( currentTime < levelTime ){
			
			if ( !isPaused ) {
				currentTime += Time.deltaTime;
				
				if ( txtTime != null ) {
					txtTime.text = formattedTime();
				}
				
			}
			
			yield return null;
		}
		
		timerOver();
	}
	
	IEnumerator reverseTimerRoutine() {
	
		currentTime = levelTime;

		// Loops until currentTime drops below 0; a value like -0.3 still truncates to 0 and shows
		// 00:00 before timerOver runs.
		while ( currentTime >= 0 ){
			
			if ( !isPaused ) {
				currentTime -= Time.deltaTime;
				
				if ( txtTime != null ) {
					txtTime.text = formattedTime();
				}
				
			}
			
			yield return null;
		}
		
		timerOver();
		
	}
	
	public string formattedTime() {
		
		// The cast applies to currentTime before dividing, so 125.7 s gives 125 / 60 = 2 and 125 %
		// 60 = 5, shown as 02:05.
		int minutes = (int) currentTime / 60 ;
		int seconds = (int) currentTime % 60;
		
		string secondsStr = (seconds < 10 ) ? "0" : string.Empty;
		secondsStr += seconds;
		
		string minuteStr = (minutes < 10 ) ? "0" : string.Empty;
		minuteStr += minutes;
		
		return minuteStr + ":" + secondsStr;
	}
}
