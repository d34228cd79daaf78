/*
 * Shows the loading screen while the game scene loads in the background. Start shows one random
 * tip, but swaps it for the welcome text until the game tutorial has been shown, and then begins
 * the load. Update sizes the bar and the percentage text from the load progress.
 */
using UnityEngine;
using System.Collections;

public class SwitchScreenScript : MonoBehaviour {	
	public GameObject emptyProgressBar;
	public TextMesh LoadingText;
	public TextMesh WellComeText;	
	AsyncOperation async;	
	public GameObject[] infoText;

	IEnumerator Start() 
	{	
		
		int n = Random.Range(0, infoText.Length);
		infoText[n].SetActive(true);
		
		Constants.eventRegistrationString += ":LoadingStart";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);
		
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
		
		if( ! PreferenceManager.getGameTutorialShowin() ) {
			WellComeText.gameObject.SetActive(true);
			infoText[n].SetActive(false);
		} else {
			WellComeText.gameObject.SetActive(false);
		}
		
		async = Application.LoadLevelAsync("enemy shooter");	
		
		yield return async;	
		
	}
	

	void Update() {
	
		emptyProgressBar.transform.localScale = new Vector3(async.progress, 1f, 1f);
		// The cast truncates, so a progress of 0.456 shows LOADING 45 %.
		LoadingText.text = string.Format("LOADING {0} %", (int)(async.progress * 100));		
	}
	
}
