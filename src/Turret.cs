/*
 * Turns a turret toward the mouse cursor on a horizontal plane through the turret, and spawns a
 * pooled bullet from the gun on each left click.
 */
using UnityEngine;

public class Turret : MonoBehaviour {

	public Bullet bulletPrefab;
	public Transform gun;

	void Start () {
		bulletPrefab.CreatePool();
		bulletPrefab.explosionPrefab.CreatePool();
	}
	
	void Update () {

		//Point the turret towards the cursor.
		Plane plane = new Plane(Vector3.up, transform.position);
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float hit = 0f;

		if (plane.Raycast(ray, out hit)) {

			Vector3 p = Vector3.Normalize(ray.GetPoint(hit) - transform.position);
			Quaternion quaternion = Quaternion.LookRotation(p);
			// A factor of 10 * deltaTime closes about a sixth of the remaining angle per frame at
			// 60 fps.
			transform.rotation = Quaternion.Lerp(transform.rotation, quaternion, 10 * Time.deltaTime);

			if (Input.GetMouseButtonDown(0)) {
				//Shoot a bullet.
				
				bulletPrefab.Spawn(gun.position, gun.rotation);
				
			}
			
		}
		
	}
}
