/*
 * Shared enemy behaviour. onSpawn resets health and flags, caches the player and NavMeshAgent, and
 * starts a movement coroutine chosen by whether an agent exists and by isPlane or isCopter. The
 * movement loops call startFiring once the unit is within stopDistance or planeFireDistance.
 * startFiring's startFire coroutine calls the virtual OnGunFired and damages the player at
 * fireRate. At zero health, setDamage updates the counters in LMC and Constants, stops firing and
 * moving, calls the virtual playDeathAnimation, and recycles the object after recycleDelay.
 * Subclasses customise OnStartingFire, OnGunFired and playDeathAnimation.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript : MonoBehaviour
{
    /// <summary>
    /// Distance below which the PAB movement routines count the unit as having reached its exit.
    /// </summary>
    private const float EXIT_DISTANCE_OFFSET = 5;

    public LMC.UnitId unitId;
    /// <summary>
    /// Health at spawn, used as the denominator of the health-bar fraction.
    /// </summary>
    private float MAX_HEALTH;

    public Canon gun;
    public float rotationSpeed;
    public float moveSpeed;

    private GameObject target;
	public float health;
	private float stopDistance;
	 private Bullet hitBullet;
	PlayerScript playerScript;
	bool isFiring;
    bool isAlive;

	Transform targetTransform;

	NavMeshAgent agent;
    float distance;

	public float fireRate;
	public float fireDamage;
    public float startDelay;
    RaycastHit hit;

    public Transform firePosition;
    public GameObject MuzzleFlash;
    public GameObject fireComponent;
    public GameObject Head;

    public float recycleDelay;
    Vector3 MuzzleScale;
    /// <summary>
    /// Raised once per death, because setDamage's isAlive guard admits a single pass; it fires
    /// after playDeathAnimation and the KillTUnit check.
    /// </summary>
    public static event System.Action OnEnemyKilled;

    public AudioSource deathSound;
    public AudioSource secondaryDeathSound;

    public HudScript hud;

    public bool isRocket = false;
    /// <summary>
    /// While true, setDamage skips the subtraction but still refreshes the bar and runs the death
    /// check.
    /// </summary>
    private bool isInVul = false;
    public bool Invulnerable {
        get { return isInVul;}
        set { isInVul = value; }
    }
    public HealthScript healthScript;
    public bool isPlane;
    public bool isTank;
    public bool isCopter;

    public float planeFireDistance;
    public float planeReturnDistance;
    public float planeLookBackTime;
    public float movementSpeed;

    public AudioSource stepsSound;

    /// <summary>
    /// Marks this spawn as a target unit for KillTUnit missions; when set, tUnitHalo is shown.
    /// </summary>
    bool isTUnit = false;
    public GameObject tUnitHalo;
	void Start()
	{
	}

	public void onSpawn(float pHealth, float pStopDistamce,bool pTUnit,Transform exitTransform)
	{
        // Both counters rise on every onSpawn call, pooled reuse included. setDamage lowers
        // UNITS_IN_SCENE again on death.
        Constants.UNITS_IN_SCENE++;
        Constants.totalSpawn++ ;

        healthScript = gameObject.GetComponent<HealthScript> ();

        // Spawn health sets both the current value and the bar's maximum.
        MAX_HEALTH = health = pHealth;
		stopDistance = pStopDistamce;
		isAlive = true;
		isFiring = false;
		// setDamage turns the collider off on death, so it must be re-enabled here for a reused
		// unit to be hit.
		collider.enabled = true;

        isTUnit = pTUnit;
        if (isTUnit)
        {
            if (tUnitHalo != null)
            {
                tUnitHalo.SetActive(true);
            }
        }

        if (Head != null)
        {
            Head.SetActive(true);
        }
        hud = GameObject.FindGameObjectWithTag("Hud")
                                        .GetComponent<HudScript>();
		// The agent lookup, the target and player lookups and the muzzle scale are cached on first
		// spawn only. Pooled reuse skips them, so target stays null if the first spawn came in a
		// PointAtoB mission; the player script is looked up in every mission.
		if (agent == null)
		{
           
            
            agent = gameObject.GetComponent<NavMeshAgent>();

            //if not pointAtoB
            if (Constants.currentMissionType != Constants.MissionType.PointAtoB)
            {
                target = GameObject.FindGameObjectWithTag("Player");
                targetTransform = target.transform;
            }
            playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

            if (MuzzleFlash != null)
			{
                MuzzleScale = MuzzleFlash.transform.localScale;
            }
		}
        
        // Units with a NavMeshAgent follow the agent path; others move by transform only. A
        // non-agent unit that is neither plane nor copter gets no movement coroutine.
        if (agent != null)//if navmesh
        {
            agent.enabled = true;
            agent.stoppingDistance = stopDistance;
            StartCoroutine("moveToTargetNavMesh");
        }
        else//if not navmesh
        {
            if (isPlane)
            {
                StartCoroutine("planeStraightRoutine");
            }
            else if (isCopter)
            {
                StartCoroutine("moveToTargetSimple");
            }
            
        }
        // The bar starts hidden; setHealthBar decides whether to show it on the first hit.
        healthScript.enabled = false;
     }

    float offsetForShake = -1;
    IEnumerator moveToTargetNavMesh()
    {
		while (true) 
		{
            yield return new WaitForEndOfFrame();

            // Moves the unit a millionth of a unit sideways each frame, alternating sign so the
            // net drift stays zero.
            offsetForShake *= -1;
            transform.Translate(0.000001f * offsetForShake, 0, 0);


            if (target != null) {
				if (!playerScript.isPlayerDead () && !Constants.hasGameplayStopped) 
				{
					distance = Vector3.Distance (targetTransform.position, transform.position);

					// Outside stopDistance the agent keeps chasing. Inside it, firing starts, and
					// isFiring keeps startFiring from running again every frame.
					if (distance > stopDistance) 
					{
                        if (gameObject.activeSelf && agent.enabled)
                        {
                            agent.destination = targetTransform.position;
                        }
					}
					else 
					{
						if (!isFiring)
						{
                            if(!isTank)
                            {
                                transform.LookAt(targetTransform.position);
                            }
							startFiring ();
						}
					}
				}
                else
                {
                    // The loop keeps running after firing is cancelled, so startFiring can run
                    // again if the player is alive and gameplay resumes.
                    stopFiring();
                }
			}
            yield return Methods._sync(this);
		}
    }

    IEnumerator moveToTargetSimple()
    {
        customLookAt();
         while (true)
        {
            yield return new WaitForEndOfFrame();

            offsetForShake *= -1;
            transform.Translate(0.000001f * offsetForShake, 0, 0);

            if (target != null)
            {
                if (!playerScript.isPlayerDead() && !Constants.hasGameplayStopped)
                {
                    
                    distance = Vector3.Distance(targetTransform.position, transform.position);

                    if (distance > stopDistance)
                    {
                         // Turns toward the target at rotationSpeed and moves forward at
                         // moveSpeed, with the height pinned to y = 55.
                         transform.rotation = Quaternion.Slerp(transform.rotation,
                                                Quaternion.LookRotation(target.transform.position - 
                                                                        transform.position), 
                                                                        rotationSpeed * Time.deltaTime);
                        transform.position += transform.forward * moveSpeed * Time.deltaTime;

                        transform.position = new Vector3(transform.position.x,
                                                        55,
                                                        transform.position.z);
                    }
                    else
                    {
                        if (!isFiring)
                        {
                            startFiring();
                            // Unlike the NavMesh loop, this ends the movement coroutine once
                            // firing starts, so the unit stays where it stopped.
                            stopMovement();
                        }
                    }
                }
                else
                {
                    if (isFiring)
                    { 
                        stopFiring ();
                    }
                }
            }
            yield return Methods._sync(this);
        }
    }

    IEnumerator planeStraightRoutine()
    {
        customLookAt();

         Vector3 startPos = transform.position;
        float distance = Vector3.Distance(transform.position, target.transform.position);
        bool hasFired = false;
         while (true)
         {
            yield return null;
             transform.position += transform.forward * movementSpeed * Time.deltaTime;
             

             distance = Vector3.Distance(transform.position, target.transform.position);
             // Two-phase pass. The plane flies in until within planeFireDistance, then turns 180
             // degrees over planeLookBackTime once beyond planeReturnDistance and re-arms.
             // isFiring stays set after the first pass, so later passes do not start a second fire
             // loop.
             if (!hasFired)
             {
                 if (distance < planeFireDistance)
                 {
                     hasFired = true;
                     if (!isFiring)
                     {
                         startFiring();
                     }
                 }
             }
             else
             {
                
                 if (distance > planeReturnDistance)
                 {
                    // hasFired is cleared at once, so the turn is not requested again on the next
                    // frames while the tween runs. OnRotationComplete levels the plane when the
                    // tween ends.
                    LeanTween.rotateY(gameObject, transform.eulerAngles.y + 180, planeLookBackTime).setOnComplete(OnRotationComplete); 
                     hasFired = false;
                 }
             }
             yield return Methods._sync(this);
         }
        
    }

    public void OnRotationComplete()
    {
        Debug.Log("OnRotationComplete");
        customLookAt();
        
    }
    /// <summary>
    /// Faces the target but keeps only the yaw, zeroing pitch and roll so the unit stays upright.
    /// </summary>
    void customLookAt()
    {
        transform.LookAt(target.transform.position);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    void stopFiring()
    {
        isFiring = false;
        // Stopping by string works only because startFiring started the coroutine under the same
        // name.
        StopCoroutine("startFire");

    }

    void startFiring()
	{
        if (agent != null)
        {
            agent.Stop();
        }
		isFiring = true;
        OnStartingFire();
		
		StartCoroutine ("startFire");
	}
    

	void OnTriggerEnter(Collider collider)
	{
		// Colliders are matched by object name. Airstrike and laser explosions deal fixed damage
		// and a mine deals its own Damage. Outside the tutorial, an airstrike first clears
		// invulnerability.
		if (collider.name.Equals("A_Explosion"))
		{
            if (!PreferenceManager.getGameTutorialShowin())
            {
                Invulnerable = false;
            }
			setDamage (Constants.AIRSTRIKE_DAMAGE);
		}
        else if(collider.name.Equals("Mine"))
        {
            MineItemScript mine = collider.GetComponent<MineItemScript>();
            setDamage(mine.Damage);
            if (mine != null)
            {
                mine.onRecycle();
            }
        }
		else if(collider.name.Equals("P_Explosion"))
		{
			setDamage (Constants.LASER_DAMAGE);
		}

        // In PointAtoB missions, touching the exit trigger counts as an escape.
        if (Constants.currentMissionType == Constants.MissionType.PointAtoB)
        {
            if (collider.name.Equals(Constants.N_EXITTRIGGER))
            {
                PABRecycle();
                
            }
        }

	}

	private void setHealthBar()
	{
        if (!isAlive) return;
        
        // During a kill shot the bar stays hidden, except on objects whose name contains "7".
        if (Constants.isKillShot && 
             !gameObject.name.Contains("7"))
        {
            healthScript.enabled = false;
        }
        else
        {
            healthScript.enabled = true;
        }

        // For example, 30 health against a spawn value of 120 shows 0.25; overkill drives the
        // fraction below zero.
        healthScript.setHealth(health / MAX_HEALTH);
	}
	
	public void setDamage(float damage)
	{
        if (!Invulnerable)
        {
		    health -= damage;
        }
		setHealthBar ();
        // The isAlive guard keeps later hits after health reaches zero from counting the kill
        // again.
        if (health <= 0 && isAlive)
        {
            LMC.g_enemyUnitsRemaining--;
            LMC.g_enemiesKilled++;
            Constants.UNITS_IN_SCENE--;
            // When one enemy is left, setkillShot is scheduled to set the kill-shot state.
            if (LMC.g_enemyUnitsRemaining == 1)
            {
                StartCoroutine("setkillShot");
            }

            healthScript.enabled = false;
            if (Head != null)
            {
                Head.SetActive(false);
            }
            isAlive = false;
            transform.collider.enabled = false;
            stopFiring();
            stopMovement();
            if (agent != null)
            {
                agent.enabled = false;
            }
            // Kills farther than 35 units from the player trigger the distance-shot message on the
            // HUD.
            float distance = Vector3.Distance(playerScript.gameObject.transform .position,gameObject.transform.position);
            if (distance > 35)
            {
                hud.ShowDistanceShot();
            }

            playDeathAnimation();
            if (Constants.currentMissionType == Constants.MissionType.KillTUnit)
            {
                OnTUnitDeath();
            }
            if (OnEnemyKilled != null)
            {
                OnEnemyKilled();
            }
            // recycleSelf waits recycleDelay, so the death animation plays before this.Recycle is
            // called.
            StartCoroutine("recycleSelf");
        }

	}
	
	private void stopMovement()
	{
        // Stops whichever movement routine onSpawn could have started, using the same agent test.
        if (agent != null)
        {
		    StopCoroutine ("moveToTargetNavMesh");
        }
        else
        {
            StopCoroutine("moveToTargetSimple");
            StopCoroutine("planeStraightRoutine");
        }
	}

	private IEnumerator recycleSelf()
	{
        yield return new WaitForSeconds(recycleDelay);

        this.Recycle();
	}

    public virtual void playDeathAnimation()
    {
        // Soldier deaths alternate between the two death sounds through the shared
        // Constants.soundBool toggle, so back-to-back soldier deaths sound different.
        if (gameObject.name.Contains("Soldier"))
        {
            if (Constants.soundBool)
            {
                Methods.playSound(deathSound);
                Constants.soundBool = false;
            }
            else
            {
                Methods.playSound(secondaryDeathSound);
                Constants.soundBool = true;
            }
        }
        else
        {
            Methods.playSound(deathSound);
        }
        PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_1");
    }

    IEnumerator setkillShot()
    {
        // Rechecks after 1.2 s, so isKillShot is set only if the remaining count is still 1 then.
        yield return new WaitForSeconds(1.2f);
        if (LMC.g_enemyUnitsRemaining == 1)
        {
            Constants.isKillShot = true;
        }
    }
    IEnumerator startFire()
    {

        // After startDelay, each pass calls OnGunFired and applies fireDamage to the player
        // directly. For example, fireRate 2 and fireDamage 5 deal 5 every 2 s until the player
        // dies or stopFiring ends the coroutine.
        yield return new WaitForSeconds(startDelay);

        while (!playerScript.isPlayerDead())
        {
			OnGunFired();
            playerScript.setDamage(fireDamage ,unitId);

            yield return new WaitForSeconds(fireRate);

        }
    }
    public virtual void OnGunFired()
    {
        //look at player
        Vector3 finalPos = new Vector3(playerScript.transform.position.x,
                                           playerScript.transform.position.y,
                                           playerScript.transform.position.z);
        // Planes and tanks fire without being turned to face the player.
        if (!isPlane && !isTank)
        {
            transform.LookAt(finalPos);
        }

        if(MuzzleFlash != null)
            animateMuzzle();
    }
    public virtual void OnStartingFire()
    {
    }
    void animateMuzzle()
    {
        MuzzleFlash.SetActive(true);
        // The flash is reset to the scale captured at first spawn, shrunk to zero over 0.1 s, and
        // hidden when the tween completes.
        MuzzleFlash.transform.localScale = MuzzleScale;
        LeanTween.scale(MuzzleFlash, Vector3.zero, 0.1f).setOnComplete(onMuzzleComplete);
    }
   void onMuzzleComplete()
    {
        MuzzleFlash.SetActive(false);
        //hide
    }

    public GameObject getTarget()
    {
        return target;
    }

    public void OnTUnitDeath()
    {
        if (Constants.hasGameplayStopped)
        {
            return;
        }
        // Only units whose unitId matches the mission's target id count. Reaching Total_UnitToKill
        // stops gameplay and completes the level.
        if ((int)unitId == Constants.UnitToKill_Id)
        {
            Constants.UnitToKill_Count++;
            if (tUnitHalo != null)
            {
                tUnitHalo.SetActive(false);
            }
            if (Constants.UnitToKill_Count == Constants.Total_UnitToKill)
            {
                Constants.hasGameplayStopped = true;
                hud.switchHandler.OnLevelComplete();
            }
        }
    }

    /// <summary>
    /// Drives the agent toward targetTransform and counts an escape through PABRecycle once within
    /// EXIT_DISTANCE_OFFSET. The check uses the distance measured on the previous pass. The loop
    /// ends when the player dies, the unit dies or gameplay stops.
    /// </summary>
    IEnumerator PABmoveToTargetNavMesh()
    {
      
        float distance = Vector3.Distance(transform.position, targetTransform.position);
        
        while (!playerScript.isPlayerDead() && isAlive && !Constants.hasGameplayStopped)
        {
            yield return new WaitForEndOfFrame();
            agent.destination = targetTransform.position;

            if (distance <= EXIT_DISTANCE_OFFSET)
            {
                PABRecycle();
            }

            distance = Vector3.Distance(transform.position, targetTransform.position);
            yield return Methods._sync(this);
        }
        agent.Stop();
    }

    /// <summary>
    /// Same exit logic as PABmoveToTargetNavMesh, but it steers by transform at rotationSpeed and
    /// moves at moveSpeed.
    /// </summary>
    IEnumerator PABmoveToTargetSimple()
    {

        float distance = Vector3.Distance(transform.position, targetTransform.position);
        while (!playerScript.isPlayerDead() && isAlive && !Constants.hasGameplayStopped)
        {
            yield return new WaitForEndOfFrame();

            transform.rotation = Quaternion.Slerp(  transform.rotation,
                                                    Quaternion.LookRotation(targetTransform.position - 
                                                                            transform.position), 
                                                                            rotationSpeed * Time.deltaTime);
            transform.position += transform.forward * moveSpeed * Time.deltaTime;

            if (distance <= EXIT_DISTANCE_OFFSET)
            {
                PABRecycle();
            }

            distance = Vector3.Distance(transform.position, targetTransform.position);
            yield return Methods._sync(this);
        }
    }

	void PABRecycle()
	{
        Constants.PAB_CurrentEscapeCount++;
        // Reaching PAB_UnitToEscape stops gameplay and shows game over. With a limit of 3, for
        // example, the third escape ends the run.
        if (Constants.PAB_CurrentEscapeCount >= Constants.PAB_UnitToEscape)
        {
            Constants.hasGameplayStopped = true;
            hud.gameOver();
        }
		this.Recycle();
	}
}
