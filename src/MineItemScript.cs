using UnityEngine;
using System.Collections;

/// <summary>
/// One pooled mine. An enemy that walks into it takes Damage and calls onRecycle, which blows
/// the mine up and sends it back to the pool.
/// </summary>
public class MineItemScript : MonoBehaviour {

    private const float RECYCLE_TIME = 1f;

    public float Damage;
    public ParticleSystem blast;

    /// <summary>
    /// EnemyScript recognises a mine by its object name, so a pooled copy is renamed.
    /// </summary>
    public void onSpawn(float pDamage)
    {
        gameObject.name     = Constants.N_MINE;
        Damage              = pDamage;
        collider.enabled    = true;
        Methods.playParticles(blast, false);
    }

    public void onRecycle()
    {
        // The collider goes off at once so that the mine hits only one enemy.
        collider.enabled = false;
        Methods.playParticles(blast, true);
        StartCoroutine("recycleMine");
    }

    IEnumerator recycleMine()
    {
        yield return new WaitForSeconds(RECYCLE_TIME);
        this.Recycle();
    }
}
