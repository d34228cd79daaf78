using UnityEngine;

/// <summary>
/// The rate-us popup on the result screen. Rating marks the game as rated so the popup is not
/// offered again; either answer closes it.
/// </summary>
public class RateUsScript : MonoBehaviour
{
	void OnEnable()
	{
		AdManager.isRateUsShowing = true;
	}

	void OnYes()
	{
		PreferenceManager.HasRatedUs = true;
		Debug.Log("Rate us: open the store page");
		close();
	}

	void OnNo()
	{
		close();
	}

	private void close()
	{
		AdManager.isRateUsShowing = false;
		gameObject.SetActive(false);
	}
}
