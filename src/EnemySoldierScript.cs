/*
 * Drives a soldier enemy. Spawning turns the model slightly, plays footsteps and can show an
 * arrow. Starting to fire stores the gun's rest scale and switches to the fire pose, and each shot
 * plays a squash-and-return recoil and queues the fire and idle animation states. Death resets the
 * pose, silences sounds, hides HeadArea and the arrow and updates kill totals and bonus.
 */
using UnityEngine;
using System.Collections;

public class EnemySoldierScript : EnemyScript
{
    public SoldierAnimScript anim;

    private AnimationClip clip;

    public GameObject gunObject;

    private Vector3 baseGunScale;

    public AudioSource fireSound;

    public GameObject HeadArea;

    public GameObject arrow;

    public GameObject model;

    /// <summary>
    /// Unlike the vehicle spawn methods, this overload sets no health or stop distance; it only
    /// resets sounds, HeadArea, the arrow and the model's yaw, which it turns to 10 degrees.
    /// </summary>
    public void onSpawn(bool pShowArrow)
    {
        fireSound.Stop();
        HeadArea.SetActive(true);
        Methods.playSound(stepsSound);
        LeanTween.rotateLocal(model, new Vector3(0f, 10, 0f), 0.1f).setUseEstimatedTime(true);
        if (pShowArrow)
        {
            arrow.SetActive(true);
        }

    }
    public override void OnStartingFire()
    {
        // OnGunFired scales relative to baseGunScale, so this must run before the first shot;
        // before it, the field is zero and the recoil would shrink the gun to nothing.
        baseGunScale = gunObject.transform.localScale;
        Methods.stopSound(stepsSound);
        LeanTween.rotateLocal(model, new Vector3(0f, 40, 0f), 0.1f).setUseEstimatedTime(true);
        anim.setAnimState(SoldierAnimScript.SoldierStates.FIREIN);

    }
    public override void OnGunFired()
    {
        base.OnGunFired();
        Methods.playSound(fireSound);
        // For a rest scale of (1,1,1) this gives (0.7,1.3,1), which then tweens back over 0.3 s.
        gunObject.transform.localScale = new Vector3(baseGunScale.x * 0.7f, baseGunScale.y * 1.3f, baseGunScale.z);
        LeanTween.scale(gunObject, baseGunScale, 0.3f);

        // Each shot sets FIREIN after fireRate seconds and IDLE another 0.2 s later; shots
        // closer than that overlap.
        StartCoroutine("Fire");
       
    }
    IEnumerator Fire()
    {
        yield return new WaitForSeconds(fireRate);
        anim.setAnimState(SoldierAnimScript.SoldierStates.FIREIN);
        StartCoroutine("IDle");
       
    }
    IEnumerator IDle()
    {
        yield return new WaitForSeconds(0.2f);
        anim.setAnimState(SoldierAnimScript.SoldierStates.IDLE);
        
    }
    public override void playDeathAnimation()
    {
        LeanTween.rotateLocal(model, new Vector3(0f, 0, 0f), 0.1f).setUseEstimatedTime(true);
        anim.setAnimState(SoldierAnimScript.SoldierStates.DIE);
        arrow.SetActive(false);
        Methods.stopSound(stepsSound);
        fireSound.Stop();
        base.playDeathAnimation();
        HeadArea.SetActive(false);
        Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_SOLDIER_MIN, STATCONSTANTS.BONUS_SOLDIER_MAX);
        Constants.kill_count_soldier++;
        Constants.total_kill++;
        if (PreferenceManager.getGameTutorialShowin())
        {
            GAManager.Instance.LogDesignEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Enemy" + Constants.total_kill.ToString());
        }
       
    }


}
