using UnityEngine;

/// <summary>
/// Scene-wide pools for the enemy rockets and the guns' fire effects, reached through Instance.
/// </summary>
public class PoolHandler : MonoBehaviour {

    public static PoolHandler Instance { get; private set; }

    public EnemyRocketScript enemyRocketPrefab;
    public FireEffectParticleScript fireEffectPrefab;

    void Awake()
    {
        Instance = this;
        ObjectPool.CreatePool<EnemyRocketScript>(enemyRocketPrefab);
        ObjectPool.CreatePool<FireEffectParticleScript>(fireEffectPrefab);
    }

    public EnemyRocketScript getEnemyRocket(Vector3 position)
    {
        return ObjectPool.Spawn<EnemyRocketScript>(enemyRocketPrefab, position);
    }

    public FireEffectParticleScript getFireEffect(Vector3 position)
    {
        return ObjectPool.Spawn<FireEffectParticleScript>(fireEffectPrefab, position);
    }
}
