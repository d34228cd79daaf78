/*
 * Lives for the whole session from the splash scene. It logs a start event, shows launch content
 * outside the editor and loads the Menus scene shortly after. It handles the back key (and Space)
 * by switching on Constants.Current_Scene: it quits from the menu, swaps panels in level select
 * and returns to Menus from the store, from a failed or completed level and from other scenes. It
 * also shows resume content on alternate resumes once the app has run long enough.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
    /// <summary>
    /// Seconds of real time since startup before any pause event is considered.
    /// </summary>
    private const float INIT_TIME = 25f;

    private bool doneInit;
    private bool shownOnce;

    private GameObject levelSelect, mainMenu;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        Constants.eventRegistrationString = "SplashStart";
        SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);

        if (!Application.isEditor) AdManager.ShowPHContent("game_launch");

        // Invoke calls loadMenuScene by its name string after 0.1 s, so renaming that method would
        // break the call without a compile error.
        Invoke("loadMenuScene", 0.1f);
    }



    void loadMenuScene()
    {
        Methods.LoadScene("Menus");
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (Time.realtimeSinceStartup < INIT_TIME)
        {
            return;
        }

        // The first pause event after INIT_TIME is ignored and only enables handling of later
        // ones.
        if (!doneInit)
        {
            doneInit = true;
            return;
        }

        if (!pauseStatus)
        {
            // shownOnce flips on each resume, so content shows on every other one: the first
            // resume shows it, the second skips, the third shows.
            if (!shownOnce)
            {
                shownOnce = true;
                AdManager.ShowPHContent("game_resume");
            }
            else
            {
                shownOnce = false;
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            Debug.LogError("Back Pressed");

            // Back does nothing while Constants.isOneTimeShowing is set or during loading.
            if (Constants.isOneTimeShowing)
                return;

			if(Constants.Current_Scene == Constants.Android_Scene.LOADING)
				return;

            switch (Constants.Current_Scene)
            {
                case Constants.Android_Scene.SPLASH:
                    break;
                case Constants.Android_Scene.MENU:
                    Application.Quit();
                    break;

                case Constants.Android_Scene.LEVELSELECT:


                    // Panels are found by name once and cached; if MainMenu is not found, nothing
                    // changes and the scene stays LEVELSELECT.
                    if (levelSelect == null || mainMenu == null)
                    {
                        mainMenu = Methods.findGameObject("MainMenu");
                        levelSelect = Methods.findGameObject("LevelSelect");
                    }

                    if (mainMenu != null)
                    {
                        mainMenu.gameObject.SetActive(true);
                        levelSelect.SetActive(false);

                        Constants.Current_Scene = Constants.Android_Scene.MENU;
                    }
                    break;

                case Constants.Android_Scene.STORE:
                    // Back from the store only leaves once the store tutorial has been shown.
                    if (PreferenceManager.getStoreTutorialShown())
                    {
                        Constants.Current_Scene = Constants.Android_Scene.MENU;
                        Methods.LoadScene("Menus");
                        Debug.LogError("Store else");
                    }
                    break;

                case Constants.Android_Scene.LOADING:
                    break;
                case Constants.Android_Scene.GAMEPLAY:

                    // Pauses only if not already paused and the game tutorial is done, so a second
                    // back press while paused has no effect here.
                    if (!Methods.isPaused() && PreferenceManager.getGameTutorialShowin())
                    {
                        Methods.pauseGame();
                        Constants.getHud().onBackPause();
                    }
                    break;

                case Constants.Android_Scene.LEVELFAILCOMPLETE:
                    // Time.timeScale persists across scene loads, so a frozen game is reset and
                    // resumed before Menus is loaded.
                    if(Time.timeScale==0)
                            {
                                Constants.isGotHit = false;
                                Constants.IsStoreFirstTime = true;
                                Constants.reset();
                                Methods.resumeGame();
                    		}
                    Constants.Current_Scene = Constants.Android_Scene.MENU;
                    Methods.LoadScene("Menus");
                    break;
                default:
                    if(Time.timeScale==0)
                            {
                                Constants.isGotHit = false;
                                Constants.IsStoreFirstTime = true;
                                Constants.reset();
                                Methods.resumeGame();
                    		}
                    // Here Current_Scene becomes MENU only once the store tutorial has been shown,
                    // but Menus is loaded either way.
                    if (PreferenceManager.getStoreTutorialShown())
                    {
                        Constants.Current_Scene = Constants.Android_Scene.MENU;
                    }

                    Methods.LoadScene("Menus");
                    break;
            }
        }
    }
}
