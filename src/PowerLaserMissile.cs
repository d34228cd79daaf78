/*
 * Creates a pool of ten laser missiles in Awake, and on each fireMissile call spawns one at
 * missileTransform and launches it.
 */
using UnityEngine;

public class PowerLaserMissile : MonoBehaviour {

	public Transform missileTransform;
	public LaserMissile misslesPrefab;
	
	void Awake() {
		ObjectPool.CreatePool<LaserMissile>(misslesPrefab, 10);
	}
	
	public void fireMissile() {
				
		LaserMissile missle = ObjectPool.Spawn<LaserMissile>(misslesPrefab, missileTransform.position);
		missle.fire();		
	}
}
