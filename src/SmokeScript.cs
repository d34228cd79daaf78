/*
 * Stops a smoke effect's child emitter after timeOut seconds and lets its animator remove the
 * particles once they fade. The object itself is not destroyed here.
 */
using UnityEngine;

public class SmokeScript : MonoBehaviour {

    public float timeOut = 0.5f;

    void Start() {

        Invoke("KillObject", timeOut);		
	}
	
	public void KillObject () {

        var emitter = gameObject.GetComponentInChildren<ParticleEmitter>();

        if (emitter != null) {
            
            emitter.emit = false;
        }

        var particleAnimator = gameObject.GetComponentInChildren<ParticleAnimator>();

        if (particleAnimator != null) {

            particleAnimator.autodestruct = true;
        }

    }
}
