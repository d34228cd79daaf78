/*
 * Boss tank enemy built on EnemyScript. Its spawn hook resets the blast effects, and its first
 * shot announces a new unit while IsEnemey7 is unset. Its death swaps the model for a blast
 * object, adds a kill bonus, logs analytics and ends the level five seconds later.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class EnemyBossScript : EnemyScript {

    const float animZ = 1;
    const float speed = 200 ;
    public ParticleSystem particles;

    public GameObject blastAnimObject;
    public GameObject model;

    public AudioSource fireSound;

    /// <summary>
    /// Passes false as the TUnit flag, so onSpawn does not switch on the target halo. The particles
    /// are then stopped and the intact model is shown.
    /// </summary>
    public void onBossSpawn(float pHealth, float pStopDistace, Transform exitTransform)
    {
        onSpawn(pHealth, pStopDistace, false, exitTransform);

        Methods.playParticles(particles, false);
        blastAnimObject.SetActive(false);
        model.SetActive(true);
    }

    public override void OnGunFired()
    {
        base.OnGunFired();

        // The flag is set before the HUD call, so the announcement is skipped on later shots once
        // it is stored.
        if(!PreferenceManager.IsEnemey7)
        {
            PreferenceManager.IsEnemey7 = true;
            Debug.Log("For 1st Time" + gameObject.name);
            HudScript hudScript = Methods.getHud();

            Constants.NEW_UNIT_NAME = "Enemy Boss Tank";

            hudScript.onNewUnitSpawn();       
        }
    }

    private void lvlComplete()
    {
        hud.player.hideGuns();
        hud.resetPowers();
        hud.lvlComplete();
        
    }
    /// <summary>
    /// Empty override: the boss adds nothing when it starts firing.
    /// </summary>
    public override void OnStartingFire()
    {
    }
    public override void playDeathAnimation() {
        base.playDeathAnimation();
		Constants.total_kill ++; 
		if(PreferenceManager.getGameTutorialShowin ())
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Level" + PreferenceManager.getLevelNumber ().ToString()+ ":Enemy" +  Constants.total_kill.ToString());
		}
        Methods.playParticles(particles, true);
        model.SetActive(false);
        blastAnimObject.SetActive(true);
        Constants.killBonus += Methods.getRandomNumber(26, 29);
        GameAnalytics.NewDesignEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":BossKiled");
        // The 5 s delay lets the blast play before lvlComplete hides the guns, resets powers and
        // shows the level-complete screen.
        Invoke("lvlComplete", 5.0f);
        
    }
    	
}
