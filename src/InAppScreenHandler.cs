using UnityEngine;

/// <summary>
/// The currency shop panel: shows the coin packs or the cash packs. On each enable it shows the
/// list that Constants.CashSelected asks for; the two tab buttons switch between them.
/// </summary>
public class InAppScreenHandler : MonoBehaviour
{
	public GameObject coinPacks;
	public GameObject cashPacks;

	void OnEnable()
	{
		showPacks(Constants.CashSelected);
	}

	public void OnBuyCoinClicked()
	{
		Constants.CashSelected = false;
		showPacks(false);
	}

	public void OnBuyCashClicked()
	{
		Constants.CashSelected = true;
		showPacks(true);
	}

	private void showPacks(bool cash)
	{
		coinPacks.SetActive(!cash);
		cashPacks.SetActive(cash);
	}
}
