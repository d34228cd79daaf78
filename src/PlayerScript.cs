/*
 * Holds the player's health, armor and barricade health and applies incoming damage to the
 * barricade when crouching, otherwise to armor and then health, raising OnGameOver on death. Each
 * frame it adds a tiny shake and strafes within movementLimit of the start. moveplayer teleports
 * to a new spot and either starts the tutorial or opens the store; updatePlayerDetails then resets
 * stats, starts spawning and slides the guns in. A timed shield blocks damage, and a fading sprite
 * flashes on hits.
 */
using UnityEngine;
using System.Collections;
using System;


public class PlayerScript : MonoBehaviour
{
    public static event Action OnShieldDisaled;

    /// <summary>
    /// Raised at most once, by gameoverFunctionality, since setDamage stops taking hits after
    /// isDead is set.
    /// </summary>
    public static event Action OnGameOver;

    public HudScript hudScript;

    public bool immortal;

    const float SHIELD_OFFSET_TIME = 1;

    const float SHIELD_TWEEN_TIME = 2;

    const float MAX_HEALTH = 100f;

    const float MAX_BARRICADE_HEALTH = 20;

    private float shieldTime = 5;

    public GameObject guns;

    public MouseLook controlScript;

    public GameObject shield;

    public GameObject HUDItems;

    /// <summary>
    /// Flips sign every frame so Update nudges the player back and forth by 0.000005 units, a small
    /// constant shake.
    /// </summary>
    float offsetForShake = -1;

    public float dirNum;

    public bool isHit;

    public AudioSource completeSound;

    private float health;

    private float armor;

    private float barricadeHealth = MAX_BARRICADE_HEALTH;


    public float moveSpeed = 4f;
    private Bullet hitBullet;

    private bool isDead;

    public Transform movTransform;

    private Vector3 startLocalPos;

    float hitTweenTime = 0.12f;

    private NavMeshAgent agent;

    private bool isShieldEnabled;

    public GameObject BloodSplat;

    public GameObject TotalUnitsDialogue;

    public tk2dSprite hitSprite;

    private bool isHitSpriteAnimating;

    public AudioSource deathSound;

    public AudioSource heartBeatSound;

    [Range(1f, 5f)]
    public float movementLimit = 2.5f;

    /// <summary>
    /// Net sideways offset from the starting spot; Update keeps it strictly between -movementLimit
    /// and movementLimit.
    /// </summary>
    float distanceCounter = 0;

    float currentMoveSpeed;

    BarricadeScript currentBarricade;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    public BarricadeScript Barricade
    {
        get
        {
            return currentBarricade;
        }
        set
        {
            currentBarricade = value;
        }
    }

    void AnimateBarricade(float damagePercent)
    {
        currentBarricade.breakPiece(damagePercent);
    }

    void OnEnable()
    {

    }
    void OnDisable()
    {

    }
    void updateStartingHealth()
    {
        health = PreferenceManager.getPlayeHealth();
        // The armor table index is the selected armor minus one, so getSelectedArmor is expected
        // to return 1 or more.
        armor = STATCONSTANTS.armorValue[PreferenceManager.getSelectedArmor() - 1];
        hudScript.updateArmor(armor);
        hudScript.updateHealth(health);
        barricadeHealth = MAX_BARRICADE_HEALTH;
    }
    public void onMovementComplete()
    {

    }
    void Update()
    {
        offsetForShake = offsetForShake * -1;
        transform.Translate(0.000005f * offsetForShake, 0, 0);
        if (Constants.isMoveLeft)
        {
            currentMoveSpeed = moveSpeed * Time.deltaTime;
            // A step that would reach the limit is skipped, not clamped: with limit 2.5, counter
            // -2.45 and step 0.067, -2.517 is past -2.5, so the player stays put. With both flags
            // set, the two moves cancel.
            if (!((distanceCounter - currentMoveSpeed) <= -movementLimit))
            {
                distanceCounter -= (currentMoveSpeed);
                transform.Translate(-currentMoveSpeed, 0, 0);
            }
        }
        if (Constants.isMoveRight)
        {
            currentMoveSpeed = moveSpeed * Time.deltaTime;
            if (!((distanceCounter + currentMoveSpeed) >= movementLimit))
            {
                distanceCounter += (currentMoveSpeed);
                transform.Translate(currentMoveSpeed, 0, 0);
            }
        }
    }
    /// <summary>
    /// The target is not used; any hit shows the blood splat and sets the shared isGotHit flag.
    /// </summary>
    public void CalculateEnemyDirection(Transform target)
    {
        BloodSplat.SetActive(true);
        Constants.isGotHit = true;//gettingShot
    }
    /// <summary>
    /// Returns the sign of (fwd × targetDir)·up: with fwd (0,0,1), up (0,1,0) and targetDir
    /// (1,0,0), the cross is (0,1,0), giving 1; the mirrored direction gives -1 and a parallel one
    /// 0.
    /// </summary>
    float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0f)
        {
            return 1f;
        }
        else if (dir < 0f)
        {
            return -1f;
        }
        else
        {
            return 0f;
        }
    }
    void gameoverFunctionality()
    {
        isDead = true;
        if (OnGameOver != null)
        {
            OnGameOver();
        }

    }
    void loadLoadingScene()
    {
        Methods.LoadScene("LoadingScene");
    }
    void OnTriggerEnter(Collider collider)
    {

    }

    public void setDamage(float pDamage, LMC.UnitId firedUnitId)
    {
            // A dead player takes no more hits, so the death is played and reported once.
            if (isDead) return;
            bool isHitAnimate = true;
            // No damage lands while the shield is up or when getGameTutorialShowin() returns
            // false.
            if (!isShieldEnabled && PreferenceManager.getGameTutorialShowin())
            {
                // A crouching player's barricade takes the whole hit until it reaches 0 and excess
                // is dropped, e.g. 5 left and 8 damage leaves 0 and the player untouched; the
                // remaining fraction 0..1 goes to breakPiece.
                if (hudScript.PlayerCrouching&& barricadeHealth!=0)
                {
                    barricadeHealth -= (pDamage);
                    if (barricadeHealth < 0)
                    {
                        barricadeHealth = 0;
                    }
                    AnimateBarricade(barricadeHealth / MAX_BARRICADE_HEALTH);
                    isHitAnimate = false;
                }
                else
                {
                    // Armor absorbs the whole hit while above 0 and any excess is dropped, so
                    // armor 5 and damage 12 leaves armor 0 and health unchanged; only later hits
                    // reach health.
                    if (armor != 0)
                    {
                        armor -= pDamage;
                        if (armor < 0)
                        {
                            armor = 0;
                        }
                        hudScript.updateArmor(armor);
                    }
                    else
                    {
                        health -= pDamage;
                        hudScript.updateHealth(health);
                    }
                }
                if (isHitAnimate)
                    animateHitEffect();
            }

            // Runs on every call while alive, including blocked hits. With immortal set, the death
            // sound plays but OnGameOver is not raised. Below 30, the blood splat and heartbeat start.
            if (health <= 0)
            {
                BloodSplat.gameObject.SetActive(false);
                Methods.stopSound(heartBeatSound);
                Methods.playSound(deathSound);
                if (!immortal)
                {
                    gameoverFunctionality();
                }

            }
            else if (health < 30)
            {
                BloodSplat.SetActive(true);
                Methods.playSound(heartBeatSound);
            }
        
    }
    /// <summary>
    /// A running fade is restarted from full alpha by zeroing the shared alphaTimer, so rapid hits
    /// keep one coroutine instead of stacking several.
    /// </summary>
    void animateHitEffect()
    {
        if (!isFading)
        {
            StartCoroutine(FadeRoutine(hitSprite, 0.5f));
        }
        else
        {
            alphaTimer = 0;
        }
    }
    void onHitStart()
    {
        isHitSpriteAnimating = true;
        hitSprite.gameObject.SetActive(true);
        StartCoroutine("hitEffectRoutine");
    }
    IEnumerator hitEffectRoutine()
    {
        yield return new WaitForSeconds(hitTweenTime);
        hitSprite.gameObject.SetActive(false);
        isHitSpriteAnimating = false;
    }
    public bool isPlayerDead()
    {
        return isDead;
    }
    public void moveplayer(Transform moveTransForm, EnemySpawnManager spawn)
    {
        moveTransForm.gameObject.SetActive(true);
        StartCoroutine(moveToNewPosition(moveTransForm, spawn));
    }

    /// <summary>
    /// The agent is toggled across two 0.1 s waits, then the player is teleported with movement
    /// locked and the camera's local rotation reset; no yield follows the teleport, so
    /// currentSpawner is set in that same frame.
    /// </summary>
    IEnumerator moveToNewPosition(Transform targetTransform, EnemySpawnManager spawner)
    {
        agent.enabled = true;
        yield return new WaitForSeconds(0.1f);
        agent.enabled = false;
        yield return new WaitForSeconds(0.1f);
        agent.enabled = true;
        controlScript.isMovementDisabled = true;
        transform.position = targetTransform.position;
        agent.enabled = false;
        controlScript.transform.localEulerAngles = Vector3.zero;
        transform.eulerAngles = targetTransform.eulerAngles;
        controlScript.isMovementDisabled = false;
        Methods.stopSound(completeSound);
        // When getGameTutorialShowin() is false, this appends to and logs the tutorial analytics
        // string, keeps movement locked and shows the tutorial panel through Invoke; otherwise it
        // reapplies the rotation and opens the store.
        if (!PreferenceManager.getGameTutorialShowin())
        {
            AdManager.GA_GameplayTutorial_String += ":Level1";
            GAManager.Instance.LogDesignEvent(AdManager.GA_GameplayTutorial_String);
            controlScript.isMovementDisabled = true;
            Invoke("setAngleForTutorial", 0);
           
        }
        else{
            transform.eulerAngles = targetTransform.eulerAngles;
            controlScript.transform.eulerAngles = Vector3.zero;
            hudScript.showStore();
        }
       
         currentSpawner = spawner;
    }
    void setAngleForTutorial()
    {
        hudScript.TutorialPanel.SetActive(true);
    }
    /// <summary>
    /// currentSpawner is only set by moveToNewPosition, so this must follow a completed move or it
    /// throws on null.
    /// </summary>
    public void updatePlayerDetails()
    {
        updateStartingHealth();
        controlScript.updateGunAndRate();
        currentSpawner.gameObject.SetActive(true);
        currentSpawner.startSpawning();
        showGuns();
    }

    /// <summary>
    /// The HUD hides at once, fire control goes off after 1 s, and the guns slide back over 2 s.
    /// </summary>
    public void hideGuns()
    {
        HUDItems.SetActive(false);
        Invoke("dFire", SHIELD_OFFSET_TIME);
        LeanTween.moveLocalZ(guns, -2.13f, SHIELD_TWEEN_TIME);
    }
    void dFire()
    {
        controlScript.disableFireControl();
    }
    /// <summary>
    /// The HUD and fire control return only in onShowGunComplete, when the 2 s slide-in ends.
    /// </summary>
    public void showGuns()
    {
        LeanTween.moveLocalZ(guns, -0.028f, SHIELD_TWEEN_TIME).setOnComplete(onShowGunComplete);
        hudScript.aim.SetActive(true);

        fadeScript.startFading();
    }
    public void onShowGunComplete()
    {
        hudScript.updateHUD();
        hudScript.disableEnableHudCamera();
        HUDItems.SetActive(true);
        controlScript.enableFireControl();
        if (PreferenceManager.getGameTutorialShowin())
        {
            TotalUnitsDialogue.SetActive(true);
        }
    }
    public void enableShield()
    {
        // Calls while the shield is up are ignored, so its timer is not extended.
        if (!isShieldEnabled)
        {
            isShieldEnabled = true;
            LeanTween.scale(shield, new Vector3(1, 1, 1), 2f);
            StartCoroutine("disableShield");
            StartCoroutine("spinShield");
        }
    }

    IEnumerator spinShield()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Turns the shield 10 degrees per second about its Y axis until disableShield stops
            // this coroutine by name.
            shield.transform.Rotate(0, 10 * Time.deltaTime, 0);
            yield return Methods._sync(this);
        }
    }
    IEnumerator disableShield()
    {
        // Lasts getXpBoosterLevel() + 1 seconds, e.g. 3 s at level 2; the flag clears before the 2
        // s shrink, so damage lands while the shield still looks up.
        yield return new WaitForSeconds(PreferenceManager.getXpBoosterLevel() + 1);
        isShieldEnabled = false;
        LeanTween.scale(shield, new Vector3(0, 0, 0), 2f);
        StopCoroutine("spinShield");
        if (OnShieldDisaled != null)
        {
            OnShieldDisaled();
        }
    }
    public void setHealth(float pValue)
    {
        health = pValue;
    }
    public float getHealth()
    {
        return health;
    }
  float alphaTimer = 0;
  bool isFading = false;
  public tk2dFadingScript fadeScript;
  /// <summary>
  /// Alpha runs from 1 to 0 as alphaTimer reaches pTime, e.g. 0.25 s into 0.5 s gives alpha 0.5;
  /// the start color's alpha is ignored, and opaque white is restored when done.
  /// </summary>
  IEnumerator FadeRoutine(tk2dSprite sprite, float pTime)
  {
      sprite.gameObject.SetActive(true);
      isFading = true;
      Color startColor = sprite.color;
      float pAlpha = 0;
      float timePercent = 0;
      while (timePercent < 1)
      {
          alphaTimer += Time.deltaTime;
          timePercent = alphaTimer / (pTime);
          pAlpha = Mathf.Lerp(1, 0, timePercent);
          sprite.color = new Color(startColor.r, startColor.g, startColor.b, pAlpha);
          yield return null;
      }
      alphaTimer = 0;
      sprite.gameObject.SetActive(false);
      sprite.color = new Color(1, 1, 1, 1);
      isFading = false;
  }
  private EnemySpawnManager currentSpawner;

}
