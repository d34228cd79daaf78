/*
 * Helicopter enemy built on EnemyScript. When it starts firing it bounces along its local Z and
 * announces itself while IsEnemey4 is unset. On death it spins and drops for three seconds, and
 * its sound and smoke start two seconds in.
 */
using UnityEngine;
using System.Collections;

public class EnemyCopterScript : EnemyScript {

    const float speed = 5f;
    public ParticleEmitter particles;
   
    public override void playDeathAnimation()
    {
        PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_6");
        Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_COPTER_MIN, STATCONSTANTS.BONUS_COPTER_MAX);
        Constants.kill_count_copter++;
        StopCoroutine("rotateAroundPlayer");

        // rotateY to 1080 degrees and moveY to -10 both last 3 s, giving a spin-and-fall.
        // showParticles waits 2 s, so the death sound and emitter start late in the fall.
        LeanTween.rotateY(gameObject, 360 + 720, 3);
        LeanTween.moveY(gameObject, -10, 3);
        StartCoroutine("showParticles");

        Invoke("crashSound", 2.0f);

        Constants.total_kill ++; 
		if(PreferenceManager.getGameTutorialShowin ())
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Level" + PreferenceManager.getLevelNumber ().ToString()+ ":Enemy" +  Constants.total_kill.ToString());
		}
    }

    

    IEnumerator showParticles()
    {
        yield return new WaitForSeconds(2);
        Methods.playSound(deathSound);
        particles.emit = true;
    }
    public override void OnStartingFire()
    {
        // Ping-pongs toward position.z + 20 on local Z in 8 s legs, beginning after a 2 s delay.
        LeanTween.moveLocalZ(gameObject, transform.position.z + 20, 8).setLoopPingPong().setDelay(2);
        if (!PreferenceManager.IsEnemey4)
        {
            PreferenceManager.IsEnemey4 = true;
            Debug.Log("For 1st Time" + gameObject.name);
            HudScript hudScript = Methods.getHud();

            Constants.NEW_UNIT_NAME = "Enemy Heli copter";

            hudScript.onNewUnitSpawn();
        }
    }

    IEnumerator rotateAroundPlayer()
    {
        while (true)
        {
            transform.RotateAround(getTarget().transform.position, Vector3.up, 5 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs the shared onSpawn first, then turns off emission so a reused copter does not start out
    /// smoking.
    /// </summary>
    public void onCopterSpawn(float pHealth, float pStopDistace, bool isTUnit, Transform exitTransform)
    {
        onSpawn(pHealth, pStopDistace, isTUnit, exitTransform);
        particles.emit = false;
    }
   

}
