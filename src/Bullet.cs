using UnityEngine;

/// <summary>
/// Pooled projectile fired by a Canon, straight along its forward axis or homing on a target.
/// Player bullets damage enemies, the others damage the player; a hit leaves a pooled
/// explosion. A bullet that hits nothing goes back to the pool after RECYCLE_TIME.
/// </summary>
public class Bullet : MonoBehaviour {

    private const float RECYCLE_TIME = 3f;

    public Explosion explosionPrefab;
    public float shootSpeed;

    private bool isPlayerBullet;
    private float damage;
    private bool isFlying;
    private GameObject target;
    private float tolerance;

    public void onSpawn(bool pIsPlayerBullet, float pDamage)
    {
        isPlayerBullet  = pIsPlayerBullet;
        damage          = pDamage;
    }

    public void fire()
    {
        isFlying = true;
        Invoke("recycleSelf", RECYCLE_TIME);
    }

    /// <summary>
    /// Homes on pTarget at pSpeed and hits it once within pTolerance units of it.
    /// </summary>
    public void startFollowShot(GameObject pTarget, float pSpeed, float pTolerance)
    {
        target      = pTarget;
        shootSpeed  = pSpeed;
        tolerance   = pTolerance;
        fire();
    }

    void Update()
    {
        if (!isFlying)
        {
            return;
        }

        // A target that is gone or recycled is dropped and the bullet flies on straight.
        if (target != null && target.activeSelf)
        {
            transform.LookAt(target.transform.position);
            if (Vector3.Distance(transform.position, target.transform.position) <= tolerance)
            {
                hitTarget(target);
                return;
            }
        }

        transform.position += transform.forward * shootSpeed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isFlying)
        {
            return;
        }

        if (other.tag.Equals(isPlayerBullet ? Constants.T_ENEMY : Constants.T_PLAYER))
        {
            hitTarget(other.gameObject);
        }
    }

    void hitTarget(GameObject other)
    {
        if (isPlayerBullet)
        {
            other.GetComponent<EnemyScript>().setDamage(damage);
        }
        else
        {
            // PlayerScript.setDamage does not use the unit id; a bullet carries none.
            other.GetComponent<PlayerScript>().setDamage(damage, LMC.UnitId.SQUAD);
        }

        ObjectPool.Spawn<Explosion>(explosionPrefab, transform.position);
        recycleSelf();
    }

    void recycleSelf()
    {
        isFlying = false;
        target   = null;
        CancelInvoke("recycleSelf");
        this.Recycle();
    }
}
