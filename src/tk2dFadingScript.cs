/*
 * Fades a full-screen sprite out through one coroutine started by name: each call first returns it
 * to full opacity, then the alpha falls linearly, e.g. 0.75 after 0.25 s of a 1 s fadeTime.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen overlay: enableOverlay covers the screen, startFading shows it and fades it out
/// over fadeTime, then hides it.
/// </summary>
public class tk2dFadingScript : MonoBehaviour {

    public static tk2dFadingScript Instance { get; private set; }

    public tk2dSprite overlay;
    public float fadeTime = 1f;

    void Awake()
    {
        Instance = this;
    }

    public void enableOverlay()
    {
        // Stopping by the same string name ends any running fade, so it cannot hide the overlay
        // just shown.
        StopCoroutine("fadeRoutine");
        setAlpha(1);
        overlay.gameObject.SetActive(true);
    }

    public void startFading()
    {
        enableOverlay();
        StartCoroutine("fadeRoutine");
    }

    IEnumerator fadeRoutine()
    {
        float timer = 0;
        while (timer < fadeTime)
        {
            timer += Time.deltaTime;
            setAlpha(Mathf.Lerp(1, 0, timer / fadeTime));
            yield return null;
        }
        overlay.gameObject.SetActive(false);
    }

    void setAlpha(float pAlpha)
    {
        Color c = overlay.color;
        overlay.color = new Color(c.r, c.g, c.b, pAlpha);
    }
}
