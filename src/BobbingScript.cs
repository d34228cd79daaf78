/*
 * While enabled through bob(true), moves the object up and down at height units per second, taking
 * the direction from a sine wave that sweeps 0 to 180 degrees and wraps.
 */
using UnityEngine;

public class BobbingScript : MonoBehaviour {
	
	public float height;
	
	[Range(1,4)]
	public float speed;
	
	private float counter;
	private float movementSign;
	private float prevVal;
	private float curVal;
	
	private bool isBobbing;
	
	// Update is called once per frame
	void Update () {
		
		if( isBobbing ) {
			// counter advances speed times 90 degrees per second, so at speed 2 a half cycle of
			// 180 degrees takes one second.
			counter += speed * 90.0f * Time.deltaTime;
			
			counter = Mathf.Repeat(counter, 180.0f);
			
			curVal = Mathf.Sin(counter * Mathf.Deg2Rad);
			
			// Sine rises from 0 to 90 degrees and falls after, so the object moves up then down;
			// Mathf.Sign gives 1 when the values are equal, which counts as up.
			movementSign = Mathf.Sign(curVal - prevVal);
			
			prevVal = curVal;
			
			transform.Translate(0, movementSign * height * Time.deltaTime, 0);
		}
	}
	
	public void bob( bool flag ) {
		isBobbing = flag;
	}
	
	
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(Vector3.zero, 0.5f);
	}
}
