/*
 * Destroys a projectile three seconds after it starts or on its first collision, whichever comes
 * first, spawning an explosion at the contact point and letting child particle effects fade out on
 * their own.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public GameObject explosionParticle;
    public float damage = 1f;
    private float timeOut = 3f;

    private void Start()
    {
        Invoke("KillObject", timeOut);
    }

    void OnCollisionEnter(Collision target)
    {
		// Only the first contact is used, and its normal orients the explosion so that its up axis
		// points out of the struck surface.
		ContactPoint contact = target.contacts[0];
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Instantiate(explosionParticle, contact.point, rotation);
        KillObject();
    }

    void KillObject()
    {
        var emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
        
        if (emitter != null)
        {
            emitter.emit = false;
        }

        var particleAnimator = gameObject.GetComponentInChildren<ParticleAnimator>();
        if (particleAnimator != null)
        {
            particleAnimator.autodestruct = true;
            // Detached, so it is not destroyed with the bullet before its particles fade.
            particleAnimator.transform.parent = null;
        }

        Destroy(gameObject);
    }
}
