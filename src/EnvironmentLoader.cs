/*
 * Keeps one environment object across scene loads and shows or hides it by moving it between the
 * origin and a far-off y position. Instance points to the most recently awakened loader.
 */
using UnityEngine;

public class EnvironmentLoader : MonoBehaviour {

	public GameObject environment;

	public const float OFF_POSITION=-5000;

	public  static EnvironmentLoader Instance {get;private set;}

	void Awake () {
		Instance = this;
		DontDestroyOnLoad(this);
		setEnvironmentVisible(false);	
	}

	public void setEnvironmentVisible(bool flag) {
		if(flag) {
			environment.isStatic = true;
			environment.transform.localPosition = new Vector3(0,0,0);
			environment.isStatic = false;
		}else {
			environment.isStatic = true;

			environment.transform.localPosition = new Vector3(0,OFF_POSITION,0);
			environment.isStatic = false;	
		}
	}

	public bool isEnvironmentVisible(){
		// Visibility is read from position alone, so any y other than exactly 0 counts as hidden.
		return (environment.transform.localPosition.y == 0)?true:false;
	}
}
