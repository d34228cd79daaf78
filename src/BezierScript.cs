/*
 * Draws a quadratic Bezier curve from three scene objects with a LineRenderer, recomputing every
 * point each frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BezierScript : MonoBehaviour {
	
	public GameObject start;
	public GameObject middle;
	public GameObject end;

	public float width = 0.2f;
	
	public int numberOfPoints = 20;
	
	public Color color;
	
	private LineRenderer lineRenderer;
	
	// Use this for initialization
	void Start () {
	   lineRenderer = GetComponent<LineRenderer>();
		
		if( null == lineRenderer ) {
			gameObject.AddComponent<LineRenderer>();
		}
		
		// Fetched again because the result of AddComponent is not kept, so the field is set
		// whichever branch ran.
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.useWorldSpace = true;
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		
	}
	
	// Update is called once per frame
	void Update () {

		lineRenderer.SetColors(color,color);
		lineRenderer.SetWidth(width,width);
		
		if( 0 < numberOfPoints ) {
			lineRenderer.SetVertexCount(numberOfPoints);
		}
		
		Vector3 p0 = start.transform.position;
		Vector3 p1 = middle.transform.position;
		Vector3 p2 = end.transform.position;
		
		float t;
		Vector3 position;
		
		for(int i = 0; i < numberOfPoints; i++) {
		
			// t runs from 0 to 1 inclusive; with 20 points, i = 10 gives t = 10/19, about 0.526.
			t = i / (numberOfPoints - 1.0f);
			// At t = 0 this is p0 and at t = 1 it is p2; the middle object only pulls the curve
			// toward it and usually lies off the line.
			position = (1.0f - t) * (1.0f - t) * p0 + 2.0f * (1.0f - t) * t * p1 + t * t * p2;
			lineRenderer.SetPosition(i, position);
		}
	}
}
