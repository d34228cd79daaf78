using UnityEngine;

/// <summary>
/// Pooled fire effect shown at the gun's muzzle; goes back to the pool once it has played.
/// </summary>
public class FireEffectParticleScript : MonoBehaviour {

    private const float RECYCLE_TIME = 0.5f;

    // One effect per material id; ids start at 1, as the gun ids do.
    public ParticleSystem[] effects;

    public void fire(Vector3 pEulerAngles, int pMaterialId)
    {
        transform.eulerAngles = pEulerAngles;
        Methods.playParticles(effects[pMaterialId - 1], true);
        Invoke("recycleSelf", RECYCLE_TIME);
    }

    void recycleSelf()
    {
        this.Recycle();
    }
}
