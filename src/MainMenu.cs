/*
 * Runs the main menu. On start it requests the main-menu placement and slides in the bottom bar,
 * and its button handlers open the level map, the store, sign-in, leaderboards and achievements.
 * Play and store set shared Constants before switching views. Sign-in goes through Unity's Social
 * API, and its callback records the login and loads achievements.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour
{
    public UnityEngine.GameObject StorePrefab;
    public GameObject SigIn_Btn;
   
    public GameObject btnPlay;
    public GameObject levelMap;
    
    public TopBarScript topBar;
    public AnimateTweenUsingPositionArray BootomBar;
    private float playbtnScale = 1.25f;
    private float playbtnAnimTime = 0.7f;    
    public GameObject uiCamera;

    void Start()
    {
        uiCamera.SetActive(true);
        Constants.Current_Scene = Constants.Android_Scene.MENU;    
        AdManager.ShowPHContent(AdManager.PH_MAINMENU);
        BootomBar.MoveToPostion(0,false,1);
        
        Constants.IsStoreFirstTime=true;
    }    
    void Update()
    {
    }

    void HideTapdaq()
    {
        TapdaqAdManagerU4.HideMainmenuCP();
    }

    private void OnConsume()
    {
		Prime31.GoogleIAB.consumeProduct("android.test.purchased");
	}

    public void OnPlayButtonPressed()
    {
        HideTapdaq();
        // The tutorial "Play" event is logged only while the tutorial-shown flag is still false.
        if (PreferenceManager.getGameTutorialShowin() == false)
        {
            AdManager.GA_GameplayTutorial_String = "Play";
            SingeltonBase<GAManager>.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);
        }
       // Restarts the analytics chain from the play button, and later screens append to it.
       Constants.eventRegistrationString = "SplashStart:PlayButton";
       SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);
        
	
		// The menu object stays active here, unlike in OnStoreButtonPressed, which hides it before
		// showing the store.
		levelMap.SetActive(true);
        topBar.btnBack.SetActive(true);
    }   
    
    public void OnStoreButtonPressed() {
		Constants.StoreFromMenu = true;
        
		Constants.Current_Scene = Constants.Android_Scene.STORE;
        gameObject.SetActive(false);
        StorePrefab.SetActive(true);
        topBar.btnBack.gameObject.SetActive(true);
		
		
    }
     public void OnLoginPressed()
    {
		 SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen:LoginButtonMainMenu");
         // Authentication is asynchronous, and its outcome arrives in OnAuthCB.
         Social.localUser.Authenticate(OnAuthCB);
    }
    
	public void OnLeaderBoardPressed()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen:LeaderboardButtonMainMenu");
		PlayServicesManager.ShowLeaderboard ();
	}

	public void OnAchievementsPressed()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen:AchievementButtonMainMenu");
		PlayServicesManager.ShowAchievement ();		
	}
    

    
    void OnAuthCB(bool result)
    {
        Debug.Log("GPGUI: Got Login Response: " + result);
        // On failure nothing changes and the sign-in button stays visible for another attempt.
        if (result)
        {
			PreferenceManager.HasLogIn = true;
		    Social.LoadAchievements(OnLoadAC);
            SigIn_Btn.SetActive(false);	
        }
    }
    
    public void OnLoadAC(IAchievement[] achievements)
    {
        Debug.Log("GPGUI: Loaded Achievements: " + achievements.Length);
    }
}
