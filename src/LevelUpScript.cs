using UnityEngine;

public class LevelUpScript : MonoBehaviour {

	AnimateTweenUsingPositionArray tweenObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
		tweenObject=this.gameObject.GetComponent<AnimateTweenUsingPositionArray>();
		// Each time the popup is enabled, it slides to position 0.
		tweenObject.MoveToPostion (0,false,0);
	}

	void OnYes(){
		Methods.resumeGame();
		// It slides out to position 1, and the object turns itself off once the move finishes.
		tweenObject.MoveToPostion(1,true,0);
	}
}
