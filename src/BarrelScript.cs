/*
 * Shows a barrel explosion using a mesh renderer and a particle emitter. reset shows the mesh and
 * turns off the particle collider and emission. playExplosion hides the mesh, turns on the
 * particles and their collider, plays the sound, and deactivates the object after RECYCLE_TIME.
 */
using UnityEngine;
using System.Collections;

public class BarrelScript : MonoBehaviour {

    private const float RECYCLE_TIME = 1.4f;


    public ParticleEmitter particles;
    private float playerY;
    private float diff;
    private float speed = 30f;

    void Awake()
    {







    }

    public void reset() {
        this.renderer.enabled = true;
        particles.collider.enabled = false;
        particles.emit = false;
    }


    public void playExplosion()
    {



        // The explosion only plays while getGameTutorialShowin returns true; otherwise the call
        // leaves the barrel unchanged.
        if(!PreferenceManager.getGameTutorialShowin()) {
            return;
        }

        Methods.playSound(this.audio);

        this.renderer.enabled = false;
        particles.collider.enabled = true;
        particles.emit = true;

        this.StartCoroutine("recycleBomb");



    }


    IEnumerator recycleBomb()
    {
        yield return new WaitForSeconds(RECYCLE_TIME);

        // Deactivates the object instead of recycling it through a pool.
        this.gameObject.SetActive(false);

    }
}
