/*
 * Drives an MG jeep enemy on top of EnemyScript. The spawn method restores the visible model and
 * hides the wreck and particles. The first shot ever, tracked by a stored flag, announces the unit
 * on the HUD. Death swaps the model for the blast object, plays particles and adds to the kill
 * bonus and counters.
 */
using UnityEngine;

public class EnemyMGJeepScript : EnemyScript
{
    const float animZ = 1.0f;

    const float speed = 200;

    public ParticleSystem particles;

    public GameObject model;

    public GameObject blastAnimObject;

    public AudioSource fireSound;

    /// <summary>
    /// Death leaves the model hidden and the blast and particles active, so a reused jeep needs
    /// this rather than plain onSpawn to undo each of those.
    /// </summary>
    public void onMgJeepSpawn(float pHealth, float pStopDistace, bool isTUnit, Transform exitTransform)
    {
        onSpawn(pHealth, pStopDistace, isTUnit, exitTransform);
        model.SetActive(true);
        blastAnimObject.SetActive(false);
        Methods.playParticles(particles, false);
        particles.gameObject.SetActive(false);
    }
    public override void OnGunFired()
    {
        base.OnGunFired();

        if (!PreferenceManager.IsEnemey2)
        {
            PreferenceManager.IsEnemey2 = true;
            Debug.Log("For 1st Time" + gameObject.name);
            HudScript hud = Methods.getHud();
            Constants.NEW_UNIT_NAME = "Enemy MG Jeep";
            hud.onNewUnitSpawn();

        }
    }
    public override void OnStartingFire()
    {
    }
    public override void playDeathAnimation()
    {
        base.playDeathAnimation();
        particles.gameObject.SetActive(true);
        Methods.playParticles(particles, true);
        model.SetActive(false);
        blastAnimObject.SetActive(true);
        Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_MGJEEP_MIN, STATCONSTANTS.BONUS_MGJEEP_MAX);     
        Constants.kill_count_mgJeep++;
        Constants.total_kill++;
        if (PreferenceManager.getGameTutorialShowin())
        {
            GAManager.Instance.LogDesignEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Enemy" + Constants.total_kill.ToString());
        }

    }
}
