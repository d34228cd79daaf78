/*
 * Drives a rocket jeep enemy on top of EnemyScript. Each gun shot takes a rocket from the pool at
 * the fire position and launches it with this unit's fireDamage, and the first shot ever, tracked
 * by IsEnemey3, also announces the unit. Death swaps the model for the blast object, plays
 * particles and updates kill totals and bonus.
 */
using UnityEngine;

public class EnemyRocketJeepScript : EnemyScript
{
    const float animZ = 1.0f;

    const float speed = 200;

    public ParticleSystem particles;

    private EnemyRocketScript rocket;

    public GameObject model;

    public GameObject blastAnimObject;

    public AudioSource fireSound;

    public void onRocketJeepSpawn(float pHealth, float pStopDistace, bool isTUnit, Transform exitTransform)
    {
        onSpawn(pHealth, pStopDistace, isTUnit, exitTransform);
        blastAnimObject.SetActive(false);
        model.SetActive(true);
        Methods.playParticles(particles, false);
        particles.gameObject.SetActive(false);
    }
    public override void OnGunFired()
    {
        base.OnGunFired();
        // The field is overwritten on every shot, so it only refers to the most recent rocket.
        rocket = PoolHandler.Instance.getEnemyRocket(firePosition.position);
      
        rocket.followFire(fireDamage);
        if (!PreferenceManager.IsEnemey3)
        {
            PreferenceManager.IsEnemey3 = true;
            Debug.Log("For 1st Time" + gameObject.name);
            HudScript hud = Methods.getHud();
            Constants.NEW_UNIT_NAME = "Enemy Rocket Jeep";
            hud.onNewUnitSpawn();

        }
    }
    public override void OnStartingFire()
    {
    }
    public override void playDeathAnimation()
    {
        base.playDeathAnimation();
        // total_kill is raised before logging, so the event includes this kill, e.g. the third
        // kill on level 2 logs Level2:Enemy3.
        Constants.total_kill++;
        if (PreferenceManager.getGameTutorialShowin())
        {
            GAManager.Instance.LogDesignEvent("Level" + PreferenceManager.getLevelNumber().ToString()+":Enemy" + Constants.total_kill.ToString());
        }
        particles.gameObject.SetActive(true);
        model.SetActive(false);
        Methods.playParticles(particles, true);
        blastAnimObject.SetActive(true);
        Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_ROCKETJEEP_MIN, STATCONSTANTS.BONUS_ROCKETJEEP_MAX);
        Constants.kill_count_rocketjeep++;
    }
}
