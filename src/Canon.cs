/*
 * Spawns pooled bullets from a given transform, either straight or homing on a tagged target.
 * setFire stores the spawn transform first. Player cannons then fire once after startDelay through
 * Invoke, while CPU cannons loop continuousFire until stopCPUFire is called. Fire skips inactive
 * objects and dispatches on mBulletPattern. getBullet spawns each bullet at the stored transform
 * and hands it isPlayerBullet and mBulletDamage. Player cannons read their damage from preferences
 * at Start.
 */
using UnityEngine;
using System.Collections;

public class Canon : MonoBehaviour {

    public Bullet bulletPrefab;

    /// <summary>
    /// Selects three things: single-shot or looping fire, damage read from preferences, and an
    /// enemy or player homing target. isPlayerBullet, which is passed to each bullet, is set
    /// separately.
    /// </summary>
    public bool isFiredByPlayer = true;
    public Constants.Bullet_Pattern mBulletPattern;
    public bool isTriggerOn;

    public float rateOfFire = 0.25f;
    public float angleOfFire = 90.0f;
    public int numberOfBullets = 2;
    public float bulletSpeed = 10.0f;
    public float startDelay = 1;
    /// <summary>
    /// Passed unchanged to Bullet.startFollowShot for homing shots.
    /// </summary>
    public float followShotTolerance = 2;

    public bool isPlayerBullet = true;


    /// <summary>
    /// Set only by setFire, and getBullet reads it, so setFire must run before any Fire.
    /// </summary>
    private Transform BulletTransform;



    /// <summary>
    /// CPU cannons keep the inspector value; player cannons have it overwritten in Start.
    /// </summary>
    public float mBulletDamage;
    /// <summary>
    /// Set by triggerOn and cleared by Fire after a shot, but only while the trigger is off.
    /// </summary>
    private bool isFiring;

	// Use this for initialization
	void Start () {

        if (isFiredByPlayer)
        {
            setBulletDmaage();
        }

        if (isTriggerOn)
        {
            triggerOn();
        }

        ObjectPool.CreatePool<Bullet>(bulletPrefab );


    }

    void Update()
    {
    }

    public void triggerOn()
    {
        isTriggerOn     = true;
        if (!isFiring)
        {
            isFiring    = true;
        } 
      
    }


    public void triggerOff()
    {
            isTriggerOn = false;
    }


    public void setFire(Transform posTransform)
    {
        BulletTransform         = posTransform;

        if (isFiredByPlayer)
        {
            // Fires a single shot. Further player shots need another setFire call.
            Invoke("Fire", startDelay);
        }
        else {
            // Started by name so that stopCPUFire's StopCoroutine by the same string can end it;
            // both strings must match.
            StartCoroutine("continuousFire", startDelay);
        }
    }

    


    public void stopCPUFire()
    {
        StopCoroutine("continuousFire");
    }

    private void Fire()
    {

        // Guards against a pending Invoke or coroutine that fires after the object was
        // deactivated.
        if(!gameObject.activeSelf) {
            return;
        }

        switch (mBulletPattern)
        {
            case Constants.Bullet_Pattern.STRAIGHT:
                straightFire();
                break;
            case Constants.Bullet_Pattern.FOLLOW:
                followFire();
                break;
            
        }

        if(!isTriggerOn)
        {
            isFiring = false;
        }
        
    }

    /// <summary>
    /// Waits the start delay, then fires first and waits, so a rateOfFire of 0.25 gives 4 shots
    /// per second.
    /// </summary>
    private IEnumerator continuousFire(float delay)
    {
        yield return new WaitForSeconds(delay);
		while(true) {
            Fire();
            yield return new WaitForSeconds(rateOfFire);
        }

    }

    private void straightFire()
    {
        Bullet bullet		= getBullet();
		bullet.shootSpeed 	= bulletSpeed;
        bullet.fire();
    }

    private void followFire()
    {
        
        GameObject targetObject;

        if (isFiredByPlayer)
        {
            // FindGameObjectWithTag returns any one active enemy, not the nearest one.
            targetObject    = GameObject.FindGameObjectWithTag(Constants.T_ENEMY);
        }
        else
        {
            // CPU homing shots target the player. With no player object, no bullet is spawned.
            targetObject    = GameObject.FindGameObjectWithTag(Constants.T_PLAYER);
        }

        if(targetObject == null) { // This For Instance Issue.. When we were changing scenes during followshot.. Then it was unable to find Enemy
            return;
        }
        // The bullet spawns only after a target is found, so no pooled bullet is taken for a shot
        // that cannot home.
        Bullet b            = getBullet();
		b.shootSpeed 		= bulletSpeed;
        b.startFollowShot(targetObject, bulletSpeed, followShotTolerance);
    }

    private Bullet getBullet()
    {
        // Uses both the position and the rotation of the stored transform; straight shots travel
        // along that rotation.
        Bullet b            = bulletPrefab.Spawn(BulletTransform.position, BulletTransform.rotation);
        b.onSpawn(isPlayerBullet, mBulletDamage);
        return b;
    }

    private void setBulletDmaage()
    {
        // The preference key comes from Constants.currentSelectedGunAttack, so changing the
        // selected attack affects only cannons started afterwards.
        mBulletDamage           = PreferenceManager.getAirGunAttack(Constants.currentSelectedGunAttack);
    }
	
}
