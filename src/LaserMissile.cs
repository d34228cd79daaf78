/*
 * Runs a homing player missile. fire resets its effects, recomputes the shared laser damage from
 * the attack booster level and picks a target tagged enemy, then fireRoutine steers toward that
 * target each frame. If the target goes inactive a new one is picked. When none is left, or when
 * the missile comes within 2 units, explodeRoutine enables the collider for blastTime seconds,
 * sets the time scale back to 1 and recycles the missile.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class LaserMissile : MonoBehaviour {
	
	protected GameObject target;
	
	public float rotationSpeed;
	public float movementSpeed;
	public float blastTime;
	public MeshRenderer meshRenderer;
	public BoxCollider collider;
	public GameObject cam;
	public ParticleSystem blast;
	public ParticleSystem Thrust;
	
	private int mLaserLevel;
	private EnemyScript enemyScript;
	private float tempBlastTime;
	
	void OnEnable() {

		blast.Stop();
		Thrust.Play();
	}
	
	public void fire() {
		
		blast.Stop();
		tempBlastTime = blastTime;
		
		Thrust.Play();
		
		cam.SetActive(false);
		meshRenderer.enabled = true;
		setValueDetails();
		
		target = getTarget();
		
		if (target != null && target.activeSelf) {

			enemyScript = target.GetComponent<EnemyScript>();	
			StartCoroutine("fireRoutine");

		} else {

			// With no target the missile blows up in place, as fireRoutine does when none is left.
			explode();
		}
		
	}

	GameObject getTarget() {

		// Sorting by name keeps the index order, and so the choice below, the same between calls.
		var enemies = GameObject.FindGameObjectsWithTag("enemy").OrderBy(go => go.name).ToArray();

		foreach(var x in enemies) {

			Debug.Log("Name:::" + x.name);
		}
		
		if(enemies.Length == 0) {

			return null;	
		}

		// Before the game tutorial has been shown, prefers the first enemy, and otherwise takes
		// the second without checking that it is visible; a lone enemy is taken in any case.
		if (! PreferenceManager.getGameTutorialShowin()) {

			if(enemies.Length == 1 || enemies[0].GetComponent<HealthScript>().renderObject.renderer.isVisible) {

				return enemies[0];
			}
			
			return enemies[1];
		} else {
		
		return getTargetVisible(enemies);

		}
	}

	GameObject getTargetVisible(GameObject[] enemies) {

		// Scans backward, so the visible enemy with the highest sorted name is chosen. If none is
		// visible, the first by name is returned.
		for (int i = enemies.Length - 1; i > -1; i--) {

			if (enemies[i].GetComponent<HealthScript>().renderObject.renderer.isVisible) {

				return enemies[i];
			}
		}

		return enemies[0];
	}
	
	void setValueDetails() {
		
			mLaserLevel = PreferenceManager.getAttackBoosterLevel();
			// Damage grows linearly with level: level 3 gives the base plus three upgrade steps.
			// The result goes into a shared static, not into this missile.
			Constants.LASER_DAMAGE = Constants.LASER_ATTACK_BASE_DAMAGE + mLaserLevel * Constants.SPECIAL_POWER_DAMAGE_UPGRADE;

			Debug.Log("LASER_DAMAGE" + Constants.LASER_DAMAGE);
		
	}
	
	IEnumerator explodeRoutine() {

		Methods.playSound(audio);
		StopCoroutine("fireRoutine");
		meshRenderer.enabled = false;
		collider.enabled = true;
		Thrust.Stop();
		blast.Play();
		
		yield return new WaitForSeconds(blastTime);
		
		collider.enabled = false;
		
		Time.timeScale = 1f;
		// Restores the value that fire saved, so the next launch starts from the same blast
		// length.
		blastTime = tempBlastTime;
		
		cam.SetActive(false);
		this.Recycle();
		
	}

	public void explode() {
		
		StartCoroutine("explodeRoutine");
	}

	IEnumerator fireRoutine() {
		
		while(true) {
			
			yield return new WaitForEndOfFrame();

			if(target == null) {

				explode();
				yield break;
			}


			if(! target.activeSelf) {

				target = getTarget();

				if (target == null) {

					explode();
					yield break;
				}

			}

			Vector3 targetPos = target.transform.position;
			Vector3 newRotation = Quaternion.LookRotation(targetPos - transform.position).eulerAngles;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(newRotation), rotationSpeed * Time.deltaTime);
			transform.position += transform.forward * movementSpeed * Time.deltaTime;

			if (Vector3.Distance(transform.position, targetPos) <= 2f) {

				explode();
			}

			yield return Methods._sync(this);
		}
	}
}
