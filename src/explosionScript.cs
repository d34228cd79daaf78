/*
 * Destroys its object timeOut seconds after Awake, first detaching its children when
 * detachChildren is set so that they survive.
 */
using UnityEngine;

public class explosionScript : MonoBehaviour {

	void Awake () {
		Invoke ("DestroyNow", timeOut);
	}

	private void DestroyNow () {
		if (detachChildren) {
			transform.DetachChildren ();
		}
		DestroyObject (gameObject);
	}

	public bool detachChildren = false;
	public float timeOut = 1f;
}
