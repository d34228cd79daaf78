using UnityEngine;
using System.Collections;

public class AirStrikeBomb : MonoBehaviour {
	
	private float playerY;
	private float diff;
	private float speed = 30f;
	public ParticleEmitter particles;
	
	private const float RECYCLE_TIME 	= 1.5f;
	
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void onSpawn(){
		this.renderer.enabled		= true;
		particles.emit				= false;
		particles.collider.enabled 	= false;
	}
	
	/// <summary>
	/// Shows the bomb and hides its particle collider before the fall, so a pooled bomb left in its
	/// exploded state is reset.
	/// </summary>
	public void dropBomb(float pY ){
		onSpawn();
		playerY  = pY;
		this.StartCoroutine("drop");
		
	}
	
	IEnumerator drop(){
		while(true){
			yield return new WaitForEndOfFrame();
			diff = this.transform.position.y - playerY;
			this.transform.Translate(0,-(speed* Time.deltaTime)  , 0 );
			
			// The bomb explodes on the first frame it is within 0.5 units above the player's height
			// or already below it, so a long frame's step cannot carry it past.
			if(diff <= 0.5f){
				this.StopCoroutine("drop");
				playExplosion();
				
				
			}
			
			yield return Methods._sync(this);
		}
		
	}
	
	void KillEnemies(){
		
		GameObject[] enemies		= GameObject.FindGameObjectsWithTag(Constants.T_ENEMY);
		int len						= enemies.Length;
		
		Debug.Log("SIZE::::::::::::::" + len );
		
		for(int i = 0; i < len; i++){
			EnemyScript enemyScript			= enemies[i].GetComponent<EnemyScript>();
			// Invulnerable is cleared first so that the 1000 damage is applied.
			enemyScript.Invulnerable		= false;
			enemyScript.setDamage(1000);
			
		}
		
	}
	
	void playExplosion(){
		
		// During the tutorial the bomb explodes and plays its sound, but no enemy is damaged.
		if( !PreferenceManager.getGameTutorialShowin() ){
			KillEnemies();
		}
		
		Methods.playSound(this.audio);
		
		this.renderer.enabled		= false;
		particles.collider.enabled 	= true;
		particles.emit				= true;
		
		this.StartCoroutine("recycleBomb");
		
	
		
	}
	
	
	/// <summary>
	/// Waits RECYCLE_TIME so the explosion particles can play before the bomb goes back to the
	/// pool.
	/// </summary>
	IEnumerator recycleBomb(){
		yield return new WaitForSeconds(RECYCLE_TIME);
		
		this.Recycle();
		
	}
}
