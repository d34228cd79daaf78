/*
 * Moves the player through a ring of stages inside one scene. moveCounter is the index shared by
 * the start positions, spawn managers, barricades and look-limit arrays. startMovement places the
 * player at stage 0. Each continue from level selection deactivates the current stage and moves to
 * the next, wrapping to 0 after the last spawn manager. Completion events from EnemySpawnManager
 * hide weapons and open the HUD's completion panel.
 */
using System;
using UnityEngine;

public class LevelSwitchHandler : MonoBehaviour {
    public PlayerScript player;
    public HudScript hud;
    public Transform[] levelStartingPositions;
    public EnemySpawnManager[] levelSpawnManagers;
    private Transform currentStartPos;
    private EnemySpawnManager currentSpawnManager;
    public BarricadeScript[] Barricade;
	public BarrelScript[] Barrels;
	private int moveCounter=1;
	private int[] moveMinOffsets=new int[]{-60,-60,-80,-60};
	private int[] moveMaxOffsets=new int[]{50,50,80,60};
    /// <summary>
    /// Subscribed while enabled and removed in OnDisable, so a disabled or destroyed handler
    /// receives no further events.
    /// </summary>
    void OnEnable()
    {

        EnemySpawnManager.OnLevelCompleted += OnLevelComplete;
        LevelSelection.OnContinuePressed += onContinuePressed;

	}

    void OnDisable()
    {

        EnemySpawnManager.OnLevelCompleted -= OnLevelComplete;
        LevelSelection.OnContinuePressed -= onContinuePressed;

	}
	
	// Use this for initialization
	void Start () {
         Constants.eventRegistrationString += ":LoadingEnd";
         SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.eventRegistrationString);
         // Rotates the player upright over 1 s and only then starts the first stage.
         LeanTween.rotateZ(player.gameObject, 0, 1f).setOnComplete(startMovement);
     }
    void findAudioListeners()
    {
		AudioListener[] all = FindObjectsOfType<AudioListener>();
		
		for(int i=0;i<all.Length;i++)
		{
			Debug.LogError(all[i].name);
		}	
	}

/// <summary>
/// Always begins at stage 0 whatever moveCounter held, and incrementCounter then leaves it at 1 for
/// the first continue.
/// </summary>
public void startMovement() {
    moveCounter = 0;
      currentStartPos = levelStartingPositions[moveCounter];
      currentSpawnManager = levelSpawnManagers[moveCounter];
      player.moveplayer(currentStartPos, currentSpawnManager);
      incrementCounter();
	}

	private BarricadeScript resetAndEnableBarricade(int id)
	{
		for(int i=0;i<Barricade.Length;i++)
		{
			Barricade[i].gameObject.SetActive(false);
			Barricade[i].resetBarrier();
		}
		// Every barricade is reset and hidden, then only the current stage's barricade is shown
		// and returned for the player.
		Barricade[id].gameObject.SetActive(true);
		return Barricade[id];
	}

private void resetAllBarrels()
{
	for(int i=0;i<Barrels.Length;i++)
		{
			Barrels[i].gameObject.SetActive(true);
			Barrels[i].reset();
		}
}


    public void OnLevelComplete()
    {
        player.hideGuns();
        hud.resetPowers();

        player.controlScript.enabled = false;
        hud.lvlComplete();
        
    }

	private void incrementCounter() {
		resetAllBarrels ();
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Level" + PreferenceManager.getLevelNumber() + ":Start");
        
        player.Barricade=resetAndEnableBarricade(moveCounter);
		moveCounter++;
		// With four spawn managers the counter runs 1, 2, 3, 0. The offset arrays hold four
		// entries, so levelSpawnManagers must not hold more.
		moveCounter = (moveCounter >= levelSpawnManagers.Length) ? 0 : moveCounter;

        Debug.Log("MoveCounter+++++++" + moveCounter);

    }

    private int getRandomStartingPosition()
    {
        return UnityEngine.Random.Range(0, levelSpawnManagers.Length);
    }

    private void onContinuePressed()
    {
        hud.disableLvlComplete();
		hud.store.topBar.gameObject.SetActive(false);
		hud.aim.SetActive(false);
		Constants.reset();
         // Relies on startMovement having set the current stage. The fields are replaced only
         // after the old stage is deactivated and incrementCounter has run.
         currentSpawnManager.gameObject.SetActive(false);
                currentStartPos.gameObject.SetActive(false);
         Transform newStartPosition = levelStartingPositions[moveCounter];
         EnemySpawnManager newSpawnManager = levelSpawnManagers[moveCounter];

         player.moveplayer(newStartPosition, newSpawnManager);
		// Look limits per stage: index 2 allows -80 to 80, index 3 allows -60 to 60, and indices 0
		// and 1 allow -60 to 50.
		player.controlScript.minimumX=moveMinOffsets[moveCounter];
		player.controlScript.maximumX=moveMaxOffsets[moveCounter];
		
		Debug.LogError("MIN-X"+ player.controlScript.minimumX);
		Debug.LogError("MAX-X"+player.controlScript.maximumX);
         incrementCounter();
         currentSpawnManager = newSpawnManager;
         currentStartPos = newStartPosition;
        
		player.controlScript.enabled = true;
		
    }
}
