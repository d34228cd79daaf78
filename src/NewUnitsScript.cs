/*
 * Shows the new unit's name, slides the camera object to local Y 273 and pauses play. On yes, it
 * resumes play, slides the camera to -500 and deactivates itself when that tween ends.
 */
using UnityEngine;

public class NewUnitsScript : MonoBehaviour {

	public TextMesh newUnitName;
	public GameObject cam;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
		newUnitName.text=Constants.NEW_UNIT_NAME.ToString ();
		LeanTween.moveLocalY(cam,273,1.5f).setUseEstimatedTime(true);
		Methods.pauseGame ();
	}

	void onYes(){
		Methods.resumeGame();
		LeanTween
			.moveLocalY(cam,-500,1.5f)
			.setUseEstimatedTime(true)
			.setOnComplete(ontweenDone);
	}

	void ontweenDone(){
		this.gameObject.SetActive (false);
	}
}
