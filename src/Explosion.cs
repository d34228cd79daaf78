/*
 * Each time the object is enabled it restarts at full scale and shrinks to 1 minus the curve value
 * over duration seconds, e.g. a curve value of 0.25 halfway gives 0.75, then hands itself to
 * Recycle.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

    public AnimationCurve animationCurve;

    public float duration;

    void OnEnable()
    {
        StartCoroutine(Shrink());
    }
    IEnumerator Shrink()
    {
        transform.localScale = Vector3.one;
        var elapsed = 0.0f;
        while (elapsed < duration)
        {
            var scale = 1f - animationCurve.Evaluate(elapsed / duration);
            transform.localScale = new Vector3(scale, scale, scale);
            elapsed += Time.deltaTime;
            yield return 0;
        }
        this.Recycle();
    }
	
}
