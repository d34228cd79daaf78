/*
 * Moves an enemy rocket that either flies straight at where the player was at launch or keeps
 * turning toward the player every frame. Both fire methods store the damage, restore the visuals
 * through reset and cache the player before starting a movement coroutine. That coroutine
 * schedules explode after ten seconds in case nothing triggers it sooner. explodeRoutine hides the
 * mesh, plays the blast for blastTime seconds, cancels any pending timed explode and recycles the
 * rocket.
 */
using System.Collections;
using UnityEngine;

public class EnemyRocketScript : MonoBehaviour {

	private const float RECYCLE_TIME = 10f;
	
	protected GameObject player;
	
	public float rotationSpeed;
	public float movementSpeed;
	public float blastTime;
	
	public MeshRenderer meshRenderer;
	public ParticleSystem blast;
	public ParticleSystem thrust;
	
	private float damage;
	
	/// <summary>
	/// Undoes what explodeRoutine changed, so a recycled rocket shows its mesh and thrust again.
	/// </summary>
	void reset() {
		
		thrust.Play();
		blast.Stop();
		meshRenderer.enabled = true;
		blast.gameObject.SetActive(false);
	}

	public float getDamage() {
		
		return damage;
	}

	public void followFire(float pDamage) {
		
		damage = pDamage;
		reset();
		
		if (player == null) {
			
		player = Methods.getPlayer();
		} 

		StartCoroutine("followFireRoutine");
	}


	public void straightFire(float pDamage) {

		damage = pDamage;
		reset();

		if(player == null) {
			
			player = Methods.getPlayer();
		}

		StartCoroutine("straightFireRoutine");
	}

	IEnumerator explodeRoutine() {

		StopCoroutine("followFireRoutine");

		meshRenderer.enabled = false;
		blast.gameObject.SetActive(true);
		
		blast.Play();
		thrust.Stop();
		
		yield return new WaitForSeconds(blastTime);
		
		blast.Stop();

		CancelInvoke("explode");
		this.Recycle();
	}

	public void explode() {

		Methods.playSound(audio);
		StartCoroutine("explodeRoutine");
	}

	IEnumerator straightFireRoutine() {

		// The aim is set once here, so this rocket does not follow the player afterwards.
		transform.LookAt(player.transform.position);
		Invoke("explode", RECYCLE_TIME);

		while(true) {
			
			yield return new WaitForEndOfFrame();
			transform.position += transform.forward * movementSpeed * Time.deltaTime;
			yield return Methods._sync(this);
		}
		
	}

	void recycleSelf() {

		this.Recycle();
	}

	IEnumerator followFireRoutine() {
		
		Invoke("explode", RECYCLE_TIME);

		while(true) {
			
			yield return new WaitForEndOfFrame();
			Vector3 targetPos = player.transform.position;
			Vector3 newRotation = Quaternion.LookRotation(targetPos - transform.position).eulerAngles;
			// The step is rotationSpeed * deltaTime. For example, rotationSpeed 2 at 60 fps covers
			// about 3% of the remaining angle each frame.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(newRotation), rotationSpeed * Time.deltaTime);
			transform.position += transform.forward * movementSpeed * Time.deltaTime;

			if (Vector3.Distance(transform.position, targetPos) <= 2f) {

				explode();
			}

			yield return Methods._sync(this);
		}

	}
}
