/*
 * Holds one breakable barricade chunk. Awake records its local pose. throwPiece launches the chunk
 * with a random physics push and hides it a second later through recycle. reset puts it back in
 * the recorded pose and shows it again.
 */
using UnityEngine;

public class BarricadePiece : MonoBehaviour {

    private const float RECYCLE_TIME = 1.0f;
    Vector3 StartingPosition, StartingRotation;
    bool isAnimating;

    void Awake()
    {
        StartingPosition = transform.localPosition;
        StartingRotation = transform.localEulerAngles;
    }

    public void reset()
    {
        transform.localPosition = StartingPosition;
        transform.localEulerAngles = StartingRotation;
        isAnimating = false;

        gameObject.SetActive(true);
    }

    public bool Animating
    {
        get { return isAnimating; }
    }

    public void throwPiece()
    {
       
        isAnimating = true;
        
        rigidbody.isKinematic = false;

        // Random.Range with int arguments excludes its upper bound. The x and y forces therefore
        // fall in -200..180 and z in 100..180, in steps of 20.
        float xForce = UnityEngine.Random.Range(-10, 10) * 20;
        float yForce = UnityEngine.Random.Range(-10, 10) * 20;
        float zForce = UnityEngine.Random.Range(5, 10) * 20;

        Vector3 fV = new Vector3(xForce, yForce, zForce);

        rigidbody.AddForce(fV);


        Invoke("recycle", RECYCLE_TIME);
    }

    public void recycle()
    {
        rigidbody.isKinematic = true;
        gameObject.SetActive(false);
    }
}
