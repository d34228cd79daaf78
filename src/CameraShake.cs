using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;
    // How long the object should shake for.
    public float shake;
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;


    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
            
        }
    }

    void OnEnable()
    {
        // The rest position is captured on enable. Every frame without shake puts the camera back
        // there.
        originalPos = camTransform.localPosition;

    }

    // Update is called once per frame
    void Update()
    {

        if (shake > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            // Each second of play removes decreaseFactor from shake, so shake 0.5 with factor 1
            // lasts about half a second.
            shake -= Time.deltaTime * decreaseFactor;

        }
        else
        {
            // Clamps a negative remainder to zero and snaps the camera back to rest.
            shake = 0f;
            camTransform.localPosition = originalPos;
        }
    }

}
