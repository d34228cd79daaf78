/*
 * Runs the top bar of the menus: it shows cash, gems, level, XP and energy, and handles back
 * navigation between panels by reading and writing the shared Constants.Current_Scene and
 * Constants.prevScene. OnEnable subscribes to the purchase and ad events and OnDisable removes
 * those handlers. The buy buttons and the direct offers open the cash/coin panel or start a
 * purchase. Each offer installs one cancel handler that reopens the panel. tweenPlay consumes
 * energy and animates the bar, and only when that tween ends does storeScript start the level.
 */
using UnityEngine;
public class TopBarScript : MonoBehaviour
{
	public  GameObject btnBack;
	public GameObject energyBar;
	public GameObject xpBar;
	
	
	public TextMesh txtCashCount;
	public TextMesh txtGemCount;
	public TextMesh txtLevelCount;
	public GameObject MainMenu;
	public GameObject Store;
	public GameObject LevelSelect;
	public GameObject CashCoinsPanel;
	public GameObject levelComplete;
	public GameObject StoreMain;
	public GameObject StoreGunUpgrade;
	public GameObject StoreShipUpgrade;
	public GameObject StoreSpecialUpgrade;
	
	bool isCash = false;
	bool isGem = false;
	
	
	public static event System.Action onBackPressed;
	public InAppScreenHandler inAppScreen;
	// The last offer's cancel handler: an offer replaces it, and it goes with the top bar.
	System.Action inAppCanceled;
	
	/// <summary>
	/// Moves the piece to the mirror of its local x (10 becomes -10) over 0.3 s, then hides it, so
	/// each call slides it to the opposite side.
	/// </summary>
	void tweenWhitePiece()
	{
		whitePiece.SetActive(true);
		LeanTween.moveLocalX(whitePiece,-whitePiece.transform.localPosition.x,0.3f).setOnComplete(()=>{whitePiece.SetActive(false);});
	}
	
	void Awake()
	{
	}
	
		
	/// <summary>
	/// The purchase and ad handlers stay attached only while the bar is enabled, because OnDisable
	/// removes them again.
	/// </summary>
	void OnEnable()
	{
		 if(UICamera!=null){
			UICamera.SetActive(true);
		}
		
		updateBars();
		gameObject.GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(0);
		InAppHandler.CashPurchased+=OnCashGemsBought;
		InAppHandler.AdStatusRecieved += AdStatus;
		updateCashAndGems();
		updateXp();
		// The stored XP level is zero-based, so level 0 is shown as 1; the label animates from 0
		// and its text is also set directly to the final value.
		int shownLevel = PreferenceManager.getXpLevel()+1;
		Methods.AnimateTextRealTime(this,txtLevelCount,0,shownLevel,0.2f);
		txtLevelCount.text = shownLevel.ToString();
	}

    /// <summary>
    /// While true, Update rescales the energy bar every frame; it is set only through
    /// energyBarUpdate.
    /// </summary>
    bool isEnergyBarUpdating;
    public StoreScript storeScript;
    public GameObject UICamera;
    public GameObject whitePiece;
	void Update ()
	{
		if(isEnergyBarUpdating){
			UpdateEnergy();
		}
	}
	
	void OnDisable()
	{
		InAppHandler.CashPurchased-=OnCashGemsBought;
		InAppHandler.AdStatusRecieved -= AdStatus;
	}
	void OnDestroy()
	{
		// The cancel handler is removed on destroy, not on disable, so it stays attached while the
		// bar is hidden.
		InAppHandler.InAppCanceled-=inAppCanceled;
	}
	void OnCashGemsBought(int c)
	{
		print("Coins bought"+c);
		updateCashAndGems();
	}
	
	void AdStatus(bool status)
	{
		print ("Ad Status = "+status);
		// Only a true status is written; false leaves AdsRemoved unchanged.
		if(status == true)
		{
			PreferenceManager.AdsRemoved = true;
		}
	}
	
	
	public void OnBuyCoinsCashClicked()
	{
		// Ignored during the energy tween started by tweenPlay, which also blocks OnBackClicked.
		if(Constants.isEnergyBarTweening)
			return;
		
		// Ignored while the panel is open, so prevScene is not overwritten with
		// CASHCOINPANEL.
		if(CashCoinsPanel.activeSelf) {
				return;
			}
			
		btnBack.gameObject.SetActive(true);
		// The CASHCOINPANEL case in OnBackClicked restores this saved scene.
		Constants.prevScene = Constants.Current_Scene;
		Constants.Current_Scene = Constants.Android_Scene.CASHCOINPANEL;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore");
		Debug.Log(Constants.Current_Scene);
			CashCoinsPanel.SetActive(true);
	}
	void HideTapdaq()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
	}
	
	public void OnBuyCashClicked()
	{
		HideTapdaq();
		Constants.CashSelected=true;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddCash");

		// prevScene is saved only when the panel is closed, so switching between the cash and coin
		// tabs keeps the scene the back button returns to.
		if(CashCoinsPanel.activeSelf == false)
		{
			Constants.prevScene = Constants.Current_Scene;
		}
		
		Constants.Current_Scene = Constants.Android_Scene.CASHCOINPANEL;
		// Turning the panel off and on makes its components run OnDisable and OnEnable again, now
		// with the new CashSelected value.
		CashCoinsPanel.SetActive(false);
		CashCoinsPanel.SetActive(true);
		btnBack.SetActive(true);
		
		
	}
	/// <summary>
	/// Same steps as OnBuyCashClicked, with CashSelected false so the coin view is chosen.
	/// </summary>
	public void OnBuyCoinClicked()
	{
		HideTapdaq();
		Constants.CashSelected=false;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddCoins");
		
		if(CashCoinsPanel.activeSelf == false)
	{
		Constants.prevScene = Constants.Current_Scene;
	}
	
		Constants.Current_Scene = Constants.Android_Scene.CASHCOINPANEL;
		CashCoinsPanel.SetActive(false);
		CashCoinsPanel.SetActive(true);
		btnBack.SetActive(true);
		
	}
	
	public void showGemsDirect(int gems)
	{
		showGemsOffer(gems);
	}
	public void showCashDirect(int cash)
	{
		CashOffer(cash);
	}
	
	/// <summary>
	/// Picks the smallest coin pack that would lift the player's coins strictly above Reqgems. With
	/// 10 coins and 30 needed, 10+15=25 fails and 10+30=40 passes, so pack 1 is bought. If even
	/// coins+700 is not above the need, no purchase starts, but the cancel handler is still
	/// replaced.
	/// </summary>
	void showGemsOffer(int Reqgems)
	{
		int playercoins = PreferenceManager.getPlayerCoins();
		if(playercoins+15 > Reqgems)
		{
			InAppHandler.Purchase_Coin0();
			// The pack size goes into the store event string, which the cancel handler logs with a
			// "Fail" suffix.
			Constants.EventStringStore+="Coins"+15+":";
		}else if(playercoins+30 >Reqgems)
		{
			InAppHandler.Purchase_Coins1();
			Constants.EventStringStore+="Coins"+30+":";
			
		}else if(playercoins+75 >Reqgems)
		{
			InAppHandler.Purchase_Coins2();
			Constants.EventStringStore+="Coins"+75+":";
			
		}else if(playercoins+175 >Reqgems)
		{
			InAppHandler.Purchase_Coins3();
			Constants.EventStringStore+="Coins"+175+":";
			
		}else if(playercoins+300 >Reqgems)
		{
			InAppHandler.Purchase_Coins4();
			Constants.EventStringStore+="Coins"+300+":";
			
		}else if(playercoins+700 >Reqgems)
		{
			InAppHandler.Purchase_Coins5();
			Constants.EventStringStore+="Coins"+700+":";
			
		}
		
		// Without this removal, each earlier lambda would stay subscribed and run again on every
		// cancel.
		InAppHandler.InAppCanceled-=inAppCanceled;
		// On cancel, this handler reopens the coin view and logs the failed pack. It then resets
		// the event string to the current level prefix.
		inAppCanceled=()=>{
			btnBack.gameObject.SetActive(true);
			Constants.CashSelected=false;
			CashCoinsPanel.SetActive(true);
			inAppScreen.OnBuyCoinClicked();
			SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringStore+"Fail");
			Constants.EventStringStore = "Level"+PreferenceManager.getLevelNumber()+":Store:";
		};
		InAppHandler.InAppCanceled+=inAppCanceled;
		
	}
	
	/// <summary>
	/// Uses the same strict-threshold scheme as showGemsOffer, but with cash packs. With 5000 cash
	/// and 40000 needed, 26000 fails and 50000 passes, so Purchase_Cash2 runs. Needs above
	/// cash+850000 start no purchase.
	/// </summary>
	void CashOffer(int ReqCash)
	{
		
		int playercash = PreferenceManager.getPlayerCash();

		
		if(playercash+21000 > ReqCash)
		{
			InAppHandler.Purchase_Cash1();
			Constants.EventStringStore+="Cash"+21000+":";
			
		}else if(playercash+45000 > ReqCash)
		{
			InAppHandler.Purchase_Cash2();
			Constants.EventStringStore+="Cash"+45000+":";
			
		}else if(playercash+120000 > ReqCash)
		{
			InAppHandler.Purchase_Cash3();
			Constants.EventStringStore+="Cash"+120000+":";
			
		}else if(playercash+250000 > ReqCash)
		{
			InAppHandler.Purchase_Cash4();
			Constants.EventStringStore+="Cash"+250000+":";
			
		}else if(playercash+550000 > ReqCash)
		{
			InAppHandler.Purchase_Cash5();
			Constants.EventStringStore+="Cash"+550000+":";
			
		}else if(playercash+850000 > ReqCash)
		{
			InAppHandler.Purchase_Cash6();
			Constants.EventStringStore+="Cash"+850000+":";
			
		}
		
		InAppHandler.InAppCanceled-=inAppCanceled;
		inAppCanceled=()=>{
			btnBack.gameObject.SetActive(true);
			Constants.CashSelected=false;
			CashCoinsPanel.SetActive(true);
			inAppScreen.OnBuyCashClicked();
			SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringStore+"Fail");
			Constants.EventStringStore = "Level"+PreferenceManager.getLevelNumber()+":Store:";
		};
		InAppHandler.InAppCanceled+=inAppCanceled;
		
	}
	
	
	
	/// <summary>
	/// Chooses the step back from Current_Scene. On LEVELSELECT it does nothing unless level select
	/// was opened from the menu, and on MENU it quits the application.
	/// </summary>
	void OnBackClicked()
	{
		if(Constants.isEnergyBarTweening)
			return;
		
		if(Constants.Current_Scene == Constants.Android_Scene.LEVELSELECT)
			if(Constants.LevelSwitchFromMenu == false)
			return;

		Debug.Log("Back");
		switch(Constants.Current_Scene)
		{
			
			case Constants.Android_Scene.MENU:
				
				Application.Quit();
				break;
				
				
			// Returns to the scene saved when the panel opened. The back button is hidden when
			// that scene is MENU or SPLASH and a MainMenu exists, or when the level-complete
			// screen is showing.
			case Constants.Android_Scene.CASHCOINPANEL:
				Debug.Log("Cash Panel");
				if(MainMenu!=null)
				{
					Debug.Log("PrevScne"+Constants.prevScene);

				if(Constants.prevScene == Constants.Android_Scene.MENU)
				
				{
					btnBack.gameObject.SetActive(false);
				}else if(Constants.prevScene == Constants.Android_Scene.SPLASH)
					{
						btnBack.gameObject.SetActive(false);
					}
				}
				
				if(levelComplete!=null&&levelComplete.activeSelf==true)
				{
					btnBack.gameObject.SetActive(false);
				}
				
				Constants.Current_Scene = Constants.prevScene;
				CashCoinsPanel.SetActive(false);
				break;
				
			// A set levelComplete means an in-game scene, so the Menus scene is reloaded.
			// Otherwise the panels are swapped in place, unless the store tutorial has not been
			// shown, in which case Menus is also reloaded.
			case Constants.Android_Scene.STORE:
				if(levelComplete!=null)
				{
					Constants.Current_Scene = Constants.Android_Scene.MENU;
					Methods.LoadScene("Menus");
					
				}else if(PreferenceManager.getStoreTutorialShown()){
					Store.gameObject.SetActive(false);
					MainMenu.gameObject.SetActive(true);
					btnBack.SetActive(false);
					Constants.Current_Scene = Constants.Android_Scene.MENU;
				}else{
					Constants.Current_Scene = Constants.Android_Scene.MENU;
					Methods.LoadScene("Menus");
					
				}
				Debug.Log("3");
				break;
				
	
				
			case Constants.Android_Scene.LEVELSELECT:
				
				// In the menu scene this returns to the main menu; in-game it returns to the
				// level-complete screen.
				if(MainMenu!=null)
				{
		
					MainMenu.gameObject.SetActive(true);
					LevelSelect.SetActive(false);
					btnBack.SetActive(false);
					Constants.Current_Scene = Constants.Android_Scene.MENU;
					
				}else if(levelComplete != null){
					
					levelComplete.SetActive(true);
					LevelSelect.SetActive(false);
					btnBack.SetActive(false);
					Constants.Current_Scene = Constants.Android_Scene.LEVELFAILCOMPLETE;
				
				}

				break;
			
		}
	}
	public void updateCashAndGems()
	{
		
		// Counts up from the number now displayed, so both labels must hold plain integers or
		// Convert.ToInt32 throws. Afterwards the text is set straight to the stored totals.
		Methods.AnimateText(this,txtCashCount,System.Convert.ToInt32(txtCashCount.text),PreferenceManager.getPlayerCash(),1);
		Methods.AnimateText(this,txtGemCount,System.Convert.ToInt32(txtGemCount.text),PreferenceManager.getPlayerCoins(),1);
		
		
		txtCashCount.text = PreferenceManager.getPlayerCash().ToString();
		txtGemCount.text = PreferenceManager.getPlayerCoins().ToString();
	}
	public void updateBars()
	{
		updateXp();
		UpdateEnergy();
	}

	public void UpdateEnergy()
	{
		// The bar's x scale is the remaining energy fraction; y and z are reset to 1.
		energyBar.transform.localScale = new Vector3(EnergyHandler.GetInstance().getEnergyInPercent(),1,1);
	}
	
	public void energyBarUpdate(bool flag)
	{
		
		isEnergyBarUpdating = flag;
	}
	
	void updateXp()
	{
		int levelXp = PreferenceManager.getPlayerXP() - STATCONSTANTS.getPrevMaxXp();
		int levelXpRange = STATCONSTANTS.getCurrentMaxXp() - STATCONSTANTS.getPrevMaxXp();
		float percent=0;
		
		// XP progress within the current level: (XP - previous max) / (current max - previous
		// max). With XP 150 and bounds 100..300, 50/200 gives a scale of 0.25. If levelXp is zero
		// the division is skipped.
		if(levelXp!=0)
		percent = ((float)levelXp/levelXpRange);
		
		Vector3 v = xpBar.transform.localScale;
		// Only x changes, so the bar keeps its set height and depth.
		xpBar.transform.localScale = new Vector3(percent,v.y,v.z);
	}
	/// <summary>
	/// Starts a level. It sets the mission type and starts the HUD mission, then sets
	/// isEnergyBarTweening, which blocks the buy and back buttons during the animation. Energy is
	/// consumed before the tween so the bar shrinks to the reduced value.
	/// </summary>
	public void tweenPlay()
	{
		Constants.currentMissionType = Constants.getMissionType();
		Constants.getHud().missionStartFunctionality();
		tweenWhitePiece();
		
		Debug.Log("TweenPplay");
		
		Debug.Log("Energy Tween Started");
		Constants.isEnergyBarTweening = true;
		
		EnergyHandler.Instance.consumeEnergyForLevel();

		// Scales from the current width to the energy fraction left after consuming; the level
		// code starts only when the tween completes. Estimated time keeps it running while
		// timeScale is 0.
		LeanTween.scaleX(energyBar,EnergyHandler.GetInstance().getEnergyInPercent(),0.5f).setOnComplete(reduceEnergyBar).setUseEstimatedTime(true);
		
		Debug.Log("tween startedbar");
	}
	
	
	
	/// <summary>
	/// Completion callback of the energy tween; the level code starts only here.
	/// </summary>
	void reduceEnergyBar()
	{
		Debug.Log("reduce energy bar");
		storeScript.startLevelCode();
	}
}
