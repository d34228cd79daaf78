/*
 * Drives a tank enemy. Spawning shows the body and turret and hides the blast object. Starting to
 * fire begins turret tracking of the target and, the first time ever per IsEnemey5, announces the
 * unit. Each shot kicks the barrel and hull back and tweens them home, and death hides body and
 * turret, shows the blast, unlocks an achievement and updates kill totals and bonus.
 */
using UnityEngine;
using System.Collections;

public class EnemyTankScript : EnemyScript
{
    const float animZ = 1.0f;

    const float speed = 200;

    public GameObject tankBarrel;

    public GameObject tankTop;

    public GameObject body;

    public ParticleSystem particles;

    private Vector3 barrelBaseScale;

    private Vector3 basePosition;


    public GameObject blastAnimObject;

    public AudioSource fireSound;

    public void onTankSpawn(float pHealth, float pStopDistace, bool isTUnit, Transform exitTransform)
    {
        onSpawn(pHealth, pStopDistace, isTUnit, exitTransform);
        Methods.playParticles(particles, false);
        body.SetActive(true);
        tankTop.SetActive(true);
        blastAnimObject.SetActive(false);
    }
    public override void OnGunFired()
    {
        base.OnGunFired();
        Methods.playSound(fireSound);
        // Rest scale and position are read on every shot, so a shot that lands while the previous
        // tweens still run takes the in-between values as its new rest.
        barrelBaseScale=tankBarrel.transform.localScale;
        basePosition=transform.position;
        // The barrel is doubled in x, halved in y and given z 1, e.g. (1,1,1) becomes (2,0.5,1);
        // the hull steps 0.1 units backwards.
        tankBarrel.transform.localScale = new Vector3(barrelBaseScale.x*2, barrelBaseScale.y/2, 1);
        transform.position = basePosition - transform.forward * 0.1f;
       

        LeanTween.scale(tankBarrel, barrelBaseScale, 0.3f);
        LeanTween.move(transform.gameObject, basePosition, 1f);
    }
    public override void OnStartingFire()
    {
        StartCoroutine("moveTankHead");
        if (!PreferenceManager.IsEnemey5)
        {
            PreferenceManager.IsEnemey5 = true;
            Debug.Log("For 1st Time" + gameObject.name);
            HudScript hud = Methods.getHud();
            Constants.NEW_UNIT_NAME = "Enemy Tank";
            hud.onNewUnitSpawn();

        }
    }
    IEnumerator moveTankHead()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Turns the turret at most speed (200) degrees per second toward the target, about 3.3
            // degrees per frame at 60 frames per second; the loop ends only when the coroutine is
            // stopped or the object disabled.
            Quaternion q = Quaternion.LookRotation(getTarget().transform.position - tankTop.transform.position);
            tankTop.transform.rotation = Quaternion.RotateTowards(tankTop.transform.rotation, q, speed * Time.deltaTime);
            yield return Methods._sync(this);
        }
    }
    public override void playDeathAnimation()
    {
        base.playDeathAnimation();   
        Methods.playParticles(particles, true);
        body.SetActive(false);
        tankTop.SetActive(false);
        blastAnimObject.SetActive(true);
        PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
        Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_TANK_MIN, STATCONSTANTS.BONUS_TANK_MAX);
        Constants.kill_count_tank++;
        Constants.total_kill++;
        if (PreferenceManager.getGameTutorialShowin())
        {
            GAManager.Instance.LogDesignEvent("Level" + PreferenceManager.getLevelNumber().ToString()+":Enemy" + Constants.total_kill.ToString());
        }
       
    }
}
