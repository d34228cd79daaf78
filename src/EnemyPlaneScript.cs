/*
 * Drives a plane enemy on top of EnemyScript. Spawning stops its legacy particle emitter, and the
 * first shot ever, tracked by IsEnemey6, announces the unit on the HUD. Death lifts the plane,
 * restarts emission and adds to the kill bonus and counters.
 */
using UnityEngine;

public class EnemyPlaneScript : EnemyScript
{
    const float animZ = 1.0f;

    const float speed = 200;

    public ParticleEmitter particles;

    private EnemyRocketScript rocket;

    public AudioSource fireSound;

    public void onPlaneSpawn(float pHealth, float pStopDistace, bool isTUnit, Transform exitTransform)
    {
        onSpawn(pHealth, pStopDistace, isTUnit, exitTransform);
        particles.emit=false;
    }
    public override void OnGunFired()
    {
        base.OnGunFired();

        // The flag is set before the HUD call, so later shots skip the announcement.
        if (!PreferenceManager.IsEnemey6)
        {
            PreferenceManager.IsEnemey6 = true;
            Debug.Log("For 1st Time" + gameObject.name);
            HudScript hud = Methods.getHud();
            Constants.NEW_UNIT_NAME = "Enemy F22 Plane";
            hud.onNewUnitSpawn();

        }
    }
    public override void OnStartingFire()
    {
    }
    public override void playDeathAnimation()
    {
        base.playDeathAnimation();
        // Tweens the local Y position to 2 over one second, so the plane rises as it dies.
        LeanTween.moveLocalY(gameObject,2,1f);
        Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_PLANE_MIN, STATCONSTANTS.BONUS_PLANE_MAX);     
        Constants.kill_count_plane++;
        particles.emit = true;
        Constants.total_kill++;
        if (PreferenceManager.getGameTutorialShowin())
        {
            GAManager.Instance.LogDesignEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Enemy" + Constants.total_kill.ToString());
        }

    }
}
