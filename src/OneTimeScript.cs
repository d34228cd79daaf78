using UnityEngine;

public class OneTimeScript : MonoBehaviour {
	
	//<summary>
	//Stat Constants
	//</summary>
	private const int DISCOUNT_PERCENTAGE=75;
	private const float tweenScale=1.2f;
	private const float tweenTime=0.25f;

	//<summary>
	//reference of GAMEOBJECTS that are populated in 
	//inspector 
	//</summary>
	[SerializeField]private GameObject[] Guns;
	[SerializeField]private TextMesh txtDamage;
	[SerializeField]private TextMesh txtDiscountPercent;
	[SerializeField]private TextMesh txtOriginalPrice;
	[SerializeField]private TextMesh txtDiscountedPrice;
	[SerializeField]private GameObject boughtDialog;
	[SerializeField]private GameObject warningDialog;
	[SerializeField]private GameObject CoinBuyPanel;

	//<summary>
	//Private member variable to hold current offer price
	//</summary>
	private int discountPrice;

	//<summary>
	//Saving current seen, for coming back to that scene 
	//incase of expiration of the one time offfer
	//</summary>
	private Constants.Android_Scene Prev_Scene;

	//<summary>
	//topbar refrence to update the available cash if 
	//the player buys the one time offer.
	//</summary>
	public TopBarScript topBar;

	#region UnityBehaviourFunctions
	//<summary>
	//OnEnable acts as OnSceneSwitched function.
	//</summary>
	void OnEnable(){
		// The scene is saved on every enable so that closing the offer can return to it.
		Prev_Scene=Constants.Current_Scene;
		Constants.Current_Scene=Constants.Android_Scene.ONETIMEOFFER;
	}

	//<summary>
	//Setingup of first class scene elements. Sets the offer details.
	//</summary>
	void Start () {
		// Start runs only once per object, so the details and the "Promo" event are not repeated
		// on later enables.
		setDetails();
		// This resets the promo analytics path; later actions append to it.
		Constants.promoString="Promo";
		GAManager.Instance.LogDesignEvent (Constants.promoString);
	}
	#endregion
	//<summary>
	//method to set initial details of the offer scene
	//also makes the text values updated with the current pricing 
	//and other specifications.
	//</summary>
	private void setDetails()
	{
		Constants.isOneTimeShowing=true;
		for(int i=0;i<Guns.Length;i++)
		{
			Guns[i].SetActive (false);
		}

		// Only the gun at index 2 is shown. The buy path uses number 3 for unlock and selection,
		// and Locks[2] for the store lock.
		Guns[2].SetActive(true);
		// 0.25 is the price left after the 75% discount, rounded down. For example, a price of
		// 1000 gives 250 and a price of 999 gives 249.
		discountPrice=Mathf.FloorToInt(STATCONSTANTS.gunCoinPrice[2] * 0.25f);

		txtDamage.text="DAMAGE : "+STATCONSTANTS.gunAttack[2];
		txtDiscountPercent.text=DISCOUNT_PERCENTAGE+"% OFF";
		txtOriginalPrice.text=STATCONSTANTS.gunCoinPrice[2].ToString();
		txtDiscountedPrice.text=discountPrice.ToString();
		applyTweens();
	}

	#region GUI Buttons Actions
	//<summary>
	//Called on Buy button Pressed. Validatation for cash available or not.
	//If available, unlocks the gun and updates the top bar.
	//</summary>
	private void OnBuy(){
		// Unlocking and selecting happen before the coins are taken; the top bar refreshes after
		// the deduction.
		if(PreferenceManager.getPlayerCoins() >= discountPrice){
			Constants.promoString+=":BuyGun";
			GAManager.Instance.LogDesignEvent (Constants.promoString);
			PreferenceManager.setIsGunUnLocked(3,true);
			PreferenceManager.setSelectedGun(3);
			PreferenceManager.decrementPlayerCoins(discountPrice);
			PlayServicesManager.AllGunsUnlockedAchievementCheck();
			boughtDialog.SetActive(true);
			topBar.updateCashAndGems();
			topBar.storeScript.selectedGun(3);
			topBar.storeScript.Locks[2].SetActive(false);
		}
		else{
			Constants.CashSelected=false;
			Constants.isoneTimeOffer=true;
			CoinBuyPanel.SetActive(true);
			// This is the shortfall used to pick a coin pack. For example, a price of 250 with 100
			// coins leaves 150.
			int remainingCash=discountPrice-PreferenceManager.getPlayerCoins();
			AdManager.showClosestOffer(true,remainingCash);
		}
	}

	//<summary>
	//OnClose button Pressed. Shows the warning dialog asking confirmation from 
	//player.
	//</summary>
	private void OnClose(){
		//closing coin offer
		if (CoinBuyPanel.activeSelf) {
			// The first close only dismisses the coin panel; the offer stays open.
			CoinBuyPanel.SetActive(false);
		}
		//otherwise
		else {
			warningDialog.SetActive(true);
			Constants.promoString+=":CloseConfirmDialogue";
			GAManager.Instance.LogDesignEvent (Constants.promoString);
		}
	}

	//<summary>
	//Handles canceling of Closing Action, shows the offer again.
	//</summary>
	private void OnCloseYes(){
		warningDialog.SetActive(false);
		Constants.promoString+=":CloseCancel";
		GAManager.Instance.LogDesignEvent (Constants.promoString);
	}

	//<summary>
	//Confirmation of Closing the Offer. Switches back to the stored Prev_Scene.
	//</summary>
	private void OnCloseNo(){
		Constants.isOneTimeShowing=false;
		warningDialog.SetActive(false);
		this.gameObject.SetActive(false);
		// This goes back to the scene saved in OnEnable.
		Constants.Current_Scene=Prev_Scene;
		Constants.promoString+=":CloseConfirm";
		GAManager.Instance.LogDesignEvent (Constants.promoString);
	}

	//<summary>
	//Called on clicking OK, on success of Buying Process.
	//Closes the offer and switches back to the stored Prev_Scene.
	//</summary>
	private void OnContinue(){
		Constants.isOneTimeShowing=false;
		warningDialog.SetActive(false);
		this.gameObject.SetActive(false);
		Constants.Current_Scene=Prev_Scene;
	}
	#endregion

	#region UI_Effects
	//<summary>
	//applies the juice to offer scene.
	//Scales the texts up and down.
	//</summary>
	private void applyTweens(){
		upDownTween(txtDiscountedPrice.gameObject);
		upDownTween (txtDiscountPercent.gameObject);
	}

	//<summary>
	//Locally helper function for tweening.
	//</summary>
	private void upDownTween(GameObject go){
		LeanTween.scale(go,new Vector3(tweenScale,tweenScale,tweenScale),tweenTime).setLoopPingPong();
	}
	#endregion
}
