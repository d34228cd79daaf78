/*
 * Rocket-firing soldier built on EnemyScript. When it starts firing it turns the model, silences
 * its steps, records the gun's rest scale, and announces itself while IsEnemey1 is unset. Each
 * shot takes a rocket from the pool, squashes the gun and tweens it back, then runs the Fire and
 * IDle coroutines. Death stops those coroutines so the die animation is not replaced.
 */
using UnityEngine;
using System.Collections;

public class EnemyCommandoScript : EnemyScript {

    const float speed = 200;
    public SoldierAnimScript anim;
    public GameObject gunObject;
    public GameObject model;
    Vector3 baseGunScale;

    EnemyRocketScript rocket;

    /// <summary>
    /// This parameterless onSpawn is an overload that does not call the base onSpawn(float, float,
    /// bool, Transform). It only turns the model and starts the step sound.
    /// </summary>
    public void onSpawn()
    {
        LeanTween.rotateLocal(model, new Vector3(0, 10, 0), 0.1f).setUseEstimatedTime(true);
        Methods.playSound(stepsSound);
    }

    public override void OnStartingFire()
    {
        LeanTween.rotateLocal(model, new Vector3(0, 40, 0), 0.1f).setUseEstimatedTime(true);
        Methods.stopSound(stepsSound);
        // The rest scale is read here, before a shot squashes the gun, so OnGunFired has a size to
        // tween back to.
        baseGunScale = gunObject.transform.localScale;
        anim.setAnimState(SoldierAnimScript.SoldierStates.FIREIN);

        if (!PreferenceManager.IsEnemey1)
        {
            PreferenceManager.IsEnemey1 = true;
            Debug.Log("For 1st Time" + gameObject.name);
            HudScript hudScript = Methods.getHud();

            Constants.NEW_UNIT_NAME = "Rocket Enemy";

            hudScript.onNewUnitSpawn();
        }

    }
    public override void OnGunFired()
    {
        
        base.OnGunFired();
        // Runs after the base OnGunFired, which has already turned the commando toward the player
        // and flashed the muzzle. The pooled rocket is placed at firePosition and given
        // fireDamage.
        rocket = PoolHandler.Instance.getEnemyRocket(firePosition.position);
        rocket.followFire(fireDamage);
        // Recoil: the gun goes to 70% width and 130% height, and LeanTween restores it over 0.3 s.
        // A scale of (1,1,1), for example, becomes (0.7,1.3,1).
        gunObject.transform.localScale = new Vector3(   baseGunScale.x * 0.7f,
                                                        baseGunScale.y * 1.3f,
                                                        baseGunScale.z);
        LeanTween.scale(gunObject, baseGunScale, 0.3f);

        // The Fire and then IDle coroutines play the shot animation and go back to idle 0.7 s
        // later, unless the commando dies first.
        StartCoroutine("Fire");
    }

    public override void playDeathAnimation()
    {
		Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_COMANDER_MIN, STATCONSTANTS.BONUS_COMANDER_MAX);
            Constants.kill_count_rocket++;
        // A shot's pending Fire and IDle would otherwise play over the death.
        StopCoroutine("Fire");
        StopCoroutine("IDle");
        anim.setAnimState(SoldierAnimScript.SoldierStates.DIE);
        Methods.stopSound(stepsSound);
		Constants.total_kill ++; 
		if(PreferenceManager.getGameTutorialShowin ())
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Level" + PreferenceManager.getLevelNumber ().ToString()+ ":Enemy" +  Constants.total_kill.ToString());
		}
    }

    IEnumerator Fire()
    {
        yield return new WaitForSeconds(0.2f);
        Debug.Log("Fire");
        anim.setAnimState(SoldierAnimScript.SoldierStates.FIREIN);
        StartCoroutine("IDle");
    }

    IEnumerator IDle()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log("DeFire");
        anim.setAnimState(SoldierAnimScript.SoldierStates.IDLE);
    }

    /// <summary>
    /// Each frame, turns the whole transform toward the target by at most speed (200) degrees per
    /// second, using RotateTowards.
    /// </summary>
    IEnumerator moveHead()
    {
		while (true) 
		{
			yield return new WaitForEndOfFrame();
			Quaternion q = Quaternion.LookRotation (getTarget ().transform.position - transform.position);
			transform.rotation = Quaternion.RotateTowards (transform.rotation, q, speed * Time.deltaTime);
			yield return Methods._sync(this);
		}
    }
}
