/*
 * Plays recoil on gun models: each public call tweens an object's local Z to a kick position and,
 * on completion, back to a fixed rest Z (0, 1.9 or -0.07119), so the object is expected to sit at
 * that rest position before a call.
 */
using UnityEngine;
public class GunAnimScript : MonoBehaviour
{
    public GameObject Gun1Parent;
    public GameObject Gun2Parent;

    void Start()
    {
        

    }

    void Update() {
     
    }


    public void Gun1Call()
    {
        LeanTween.moveLocalZ(Gun1Parent, -0.0377f, 0.35f).setOnComplete(Gun1Done); 
    }

    void Gun1Done()
    {
       LeanTween.moveLocalZ(Gun1Parent, 0f, 0.15f);
    }

    public void Gun2Call()
    {
        LeanTween.moveLocalZ(Gun2Parent, 1.85f, 0.13f).setOnComplete(Gun2Done);
    }

    void Gun2Done()
    {
       LeanTween.moveLocalZ(Gun2Parent, 1.9f, 0.15f);
    }

    public void Gun4Call()
    {
        LeanTween.moveLocalZ(gameObject, -0.07259f, 0.35f).setOnComplete(Gun4Done);
    }

    void Gun4Done()
    {
        LeanTween.moveLocalZ(gameObject, -0.07119f, 0.15f);
    }

}
