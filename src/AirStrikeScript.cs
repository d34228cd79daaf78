/*
 * Flies a jet toward the player, drops one batch of pooled bombs as it reaches the player's z, and
 * ends the strike after a fixed delay. launchStrike puts the jet back at startingPos, aims it at
 * the player, shows it and starts the moveJets coroutine. moveJets moves the jet every frame and,
 * on the frame it reaches the drop window, spawns mTotalBombs bombs and starts recycleSelf.
 * recycleSelf waits five seconds, stops moveJets, raises OnAirstrikeComplete and hides the jet.
 * setPowerDetails reads the airstrike level to set the bomb count and the shared
 * Constants.AIRSTRIKE_DAMAGE.
 */
using UnityEngine;
using System;
using System.Collections;

public class AirStrikeScript : MonoBehaviour {

    /// <summary>
    /// Upper bound, in degrees, of the random tilt given to each spawned bomb around x (and around
    /// z in the tutorial branch).
    /// </summary>
    private const float MAX_THROW_ANGLE = 15f;
    /// <summary>
    /// Width of the drop window, in world units along z, that moveJets checks against the player's
    /// position.
    /// </summary>
    private const float DROP_BOMB_DISTANCE = 0.2f;
    private const float ROTATION_SPEED = 100f;

    public GameObject player;
    public GameObject jet;
    public AirStrikeBomb bombPrefab;
    private float distance;
    public float SPEED = 100f;
    private int mAirStrikeLevel;
    private int mTotalBombs;
    private bool bombsDropped;
    private Vector3 startingPos;
    public AudioSource jetSound;
    public AudioSource launchSound;

    /// <summary>
    /// Raised by recycleSelf after its wait, and only when at least one handler is attached.
    /// </summary>
    public static event Action OnAirstrikeComplete;

    // Use this for initialization
    private void Start()
    {

        // Must run before CreatePool, because it sets mTotalBombs. It also records the jet's scene
        // position as startingPos.
        setPowerDetails();
        ObjectPool.CreatePool<AirStrikeBomb>(bombPrefab, mTotalBombs);


    }

    public void launchStrike()
    {

        // Restores the jet's position and level details before moveJets starts, so each launch
        // begins from the same place.
        resetPowerSettings();
        StartCoroutine("moveJets");
        Methods.playSound(jetSound);
        jet.SetActive(true);

    }

    public void resetPowerSettings()
    {
        bombsDropped = false;
        // Moves the jet back first, so that setPowerDetails, which re-reads the jet position into
        // startingPos, keeps the same starting point.
        jet.transform.position = startingPos;
        jet.transform.LookAt(player.transform.position);
        // Zeroes the pitch from LookAt so the jet flies level and keeps only the yaw and roll
        // toward the player.
        jet.transform.eulerAngles = new Vector3(0, jet.transform.eulerAngles.y, jet.transform.eulerAngles.z);
        setPowerDetails();

    }


    private IEnumerator moveJets()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Positive when the jet's z is past the player's z. The check below multiplies by the
            // sign of the jet's heading, so it works for either flight direction.
            distance = jet.transform.position.z - (player.transform.position.z);

            // The bombs drop on the first frame the jet is within DROP_BOMB_DISTANCE of the player's
            // z or past it along its heading; a frame's move can step over the window.
            // bombsDropped limits the drop to one per pass. The jet keeps flying until recycleSelf
            // stops it.
            if (distance * Mathf.Sign(jet.transform.forward.z) > -DROP_BOMB_DISTANCE && !bombsDropped)
            {
                Methods.playSound(launchSound);
                bombsDropped = true;

                // Every bomb spawns at the jet's current position in the same frame. They spread
                // only through their random rotations.
                for (int i = 0; i < mTotalBombs; ++i)
                {


                    if (PreferenceManager.getGameTutorialShowin())
                    {
                        // Range(0,100) with ints gives 0 to 99, and values 51 to 99 (49 of 100)
                        // pick -1, so a positive tilt is slightly more likely.
                        float sign 	= (UnityEngine.Random.Range(0,100) > 50) ? -1 : 1;
						float sign2 	= (UnityEngine.Random.Range(0,100) > 50) ? -1 : 1;
						AirStrikeBomb bomb = bombPrefab.Spawn(jet.transform.position, Quaternion.Euler(sign2*UnityEngine.Random.Range(0f, MAX_THROW_ANGLE), 0f, sign * UnityEngine.Random.Range(0f, MAX_THROW_ANGLE)));
                        bomb.dropBomb(player.transform.position.y);
                    }
                    else {

                        // Outside the tutorial, both signs are fixed: the x tilt is a random 0 to
                        // -15 degrees and the z tilt is always -5 degrees.
                        float sign 	= -1;
						float sign2 	= -1;
						AirStrikeBomb bomb = bombPrefab.Spawn(jet.transform.position, Quaternion.Euler(sign2 * UnityEngine.Random.Range(0f, MAX_THROW_ANGLE), 0f, sign * 5) );
                        bomb.dropBomb(player.transform.position.y);
                    }



                }


                // Starts only once per pass, because bombsDropped blocks the drop branch after the
                // first time.
                StartCoroutine("recycleSelf");

            }

            // The jet moves after the check, so it keeps flying past the player until recycleSelf
            // stops the coroutine.
            jet.transform.position += jet.transform.forward * SPEED * Time.deltaTime;
            yield return Methods._sync(this);

        }

    }

    private IEnumerator recycleSelf()
    {
        // The jet stays visible and moving for these five seconds after the drop.
        yield return new WaitForSeconds(5.0f);
        StopCoroutine("moveJets");

        if (OnAirstrikeComplete != null)
        {

            OnAirstrikeComplete();
        }

        jet.SetActive(false);
    }

    public void setPowerDetails()
    {

        startingPos         = jet.transform.position;
        mAirStrikeLevel 	= PreferenceManager.getAirStrikeLevel();

        // The level decides the bomb count: level 5 gives 10 bombs, levels 6 to 11 give 14, and
        // level 12 and above give 18.
        if(mAirStrikeLevel >= Constants.LV_AIRSTRIKE_3)
        {
            mTotalBombs		= 18;
        }
        else if(mAirStrikeLevel >= Constants.LV_AIRSTRIKE_2)
        {
            mTotalBombs		= 14;
        }
        else
        {
            mTotalBombs		= 10;
        }

        // Writes a shared static that other code reads. For example, level 6 gives 30 + 6 × 5 =
        // 60.
        Constants.AIRSTRIKE_DAMAGE	=  Constants.AIR_STRIKE_BASE_DAMAGE + (mAirStrikeLevel * Constants.SPECIAL_POWER_DAMAGE_UPGRADE);
    }
}
