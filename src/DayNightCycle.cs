using UnityEngine;

public class DayNightCycle : MonoBehaviour {
	public Color[] colors;
	private int colorIndex=0;
	// Use this for initialization
	void Start () {
		changeTime();
	}

	public int changeTime() {

		// Picks the tint from the spawn preference.
		RenderSettings.skybox.SetColor ("_Tint", colors[PreferenceManager.getSpawn() %colors.Length]);
		// The cycling counter is returned but does not choose the tint.
		return colorIndex=++colorIndex%colors.Length;
	}
}
