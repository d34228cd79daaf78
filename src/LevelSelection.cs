/*
 * Shows a level map of 15 buttons that repeats in cycles and launches the chosen level. On enable
 * it restarts or extends the analytics chain, records which screen opened it and marks the buttons
 * before, at and after the current level. A tap either raises OnContinuePressed so the running
 * gameplay scene moves to its next stage, or loads the loading scene.
 */
using System;
using UnityEngine;





public class LevelSelection : MonoBehaviour {

	public GameObject[] levels;
	public float tweenTime;
    public static event Action OnContinuePressed;
    private int currentLevel;
	public GameObject levelCompletefail;
	public GameObject Dot;
	public AnimateTweenUsingPositionArray tweenObject; 

	public StoreScript store;
	void Start () {
		
	}
	
	void Update () {
       
    }
    void OnEnable()
    {
		// With a results panel linked, the chain restarts at "LevelScreen". Otherwise this screen
		// is appended to the chain already built.
		if(levelCompletefail!=null)
		Constants.eventRegistrationString = "LevelScreen";
		else
        Constants.eventRegistrationString += ":LevelScreen";	
		
		
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);


	       Constants.Current_Scene = Constants.Android_Scene.LEVELSELECT;
		   if(store.topBar.levelComplete!=null)
		   Constants.prevScene=Constants.Android_Scene.LEVELFAILCOMPLETE;
		   
		   else if(store.topBar.MainMenu!=null)
		   Constants.prevScene=Constants.Android_Scene.MENU;
		
		store.topBar.btnBack.SetActive(true);
		tweenObject.MoveToPostion(0,false,0);
		
		currentLevel = PreferenceManager.getLevelNumber();
		// Maps the stored level onto buttons 1 to 15: level 17 gives 2, and level 30 gives 0,
		// which the next check turns into 15. Levels 1 to 15 pass through unchanged.
		currentLevel  = currentLevel  > 15 ? currentLevel % 15:currentLevel;
		
		if(currentLevel==0)
		{
			currentLevel=15;
		}

		// After wrapping, currentLevel is 1 to 15, so %16 leaves it unchanged. With currentLevel
		// 4, buttons 0 to 2 get sprite 16 and no collider, button 3 gets sprite 16, its collider
		// and the Dot, and buttons 4 to 14 get sprite 14 with no collider.
		for (int i = 0; i < 15; i++) {
			if (i<(currentLevel%16)-1) {
				levels[i].gameObject.GetComponent<Collider>().enabled=false;
				levels[i].gameObject.GetComponent<tk2dSprite>().SetSprite(16);
			}
           else if (i==(currentLevel%16)-1) {
				levels[i].GetComponent<Collider>().enabled=true;
				levels[i].gameObject.GetComponent<tk2dSprite>().SetSprite(16);     
				Dot.transform.parent=levels[i].transform;
                Dot.transform.position = levels[i].transform.position;
                LeanTween.moveLocalZ(Dot, -1f, 0.2f);
				Dot.SetActive(true);		
			}
		 else if (i>(currentLevel%16)-1) {
                levels[i].gameObject.GetComponent<tk2dSprite>().SetSprite(14);
                levels[i].gameObject.GetComponent<Collider>().enabled=false;
			}
    
			 
		}
	}

    public void onLevelButton()
    {
       
        if (tk2dFadingScript.Instance != null)
        {
            tk2dFadingScript.Instance.enableOverlay();
        }
        Constants.totalSpawn = 0;
        Constants.reset();
		store.topBar.btnBack.SetActive(false);
        
		if (levelCompletefail != null)
        {
            // The event is raised only when a listener exists. Without one, only the reset above
            // and the logging below happen.
            if (OnContinuePressed != null)
			{
				tweenObject.MoveToPostion(1,false,0);
                gameObject.SetActive(false);
				Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
                OnContinuePressed();
			}
            
        }
        else
        {
			tweenObject.MoveToPostion(1,false,0);
			Constants.Current_Scene = Constants.Android_Scene.LOADING;
            Methods.LoadScene("LoadingScene");
        }
		
		
		//For GA ATTRIBUTION
	    Constants.eventRegistrationString = Constants.eventRegistrationString + ":Level" + PreferenceManager.getLevelNumber();
	    SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);
	    SingeltonBase<GAManager>.Instance.LogDesignEvent("Level"+PreferenceManager.getLevelNumber());
		
    }
 
}
