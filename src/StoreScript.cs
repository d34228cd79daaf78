/*
 * Drives an in-game store screen with three tabs, for guns, armor and specials, where the player
 * selects, buys and upgrades items. Tapping an item runs its handler. The handler records the
 * choice in SelectedGun, SelectedArmor or SelectedValue, fills the detail texts and price through
 * setTitleAndDetail, setPriceAndImage and setCurrentAndNext, and saves gun or armor selection
 * through PreferenceManager. OnBuy and OnUpdate later read those fields to charge coins or cash
 * and apply the unlock or upgrade. Most handlers append a segment to the shared
 * Constants.eventRegistrationString and log the whole string, and static events let tutorial code
 * react while the store tutorial is unfinished.
 */
using System;
using UnityEngine;

public class StoreScript : MonoBehaviour
{
	/// <summary>
	/// Raised by startLevelCode, and by OnBack when the store was opened from the menu. In both
	/// cases the store object has already been deactivated, so subscribers see it closed.
	/// </summary>
	public static event Action OnStoreClosed;
	/// <summary>
	/// Set by the gun and armor handlers and read by OnBuy to decide whether SelectedGun or
	/// SelectedArmor is being purchased. While it is still None, OnBuy does nothing.
	/// </summary>
	public enum ToBuy
	{
		None,
		Gun,
		Armor,
	}
	/// <summary>
	/// Values for the coinItem argument of setPriceAndImage: CASH (false) shows the cash icon and
	/// COIN (true) the coin icon. Guns are bought with coins but upgraded with cash. Health
	/// upgrades use cash and the other specials use coins.
	/// </summary>
	public const bool CASH = false;
	public const bool COIN = true;
	/// <summary>
	/// Each selector list shows a window of three buttons; the scroll code below moves that
	/// window.
	/// </summary>
	public const int GUNS_IN_VIEW = 3;
	public const int POWERS_IN_VIEW = 3;
	public const int ARMOR_IN_VIEW = 3;

	/// <summary>
	/// The open tab. setTitleAndDetail and setBtnStates switch on it to decide which button list
	/// and which tab sprites to restyle.
	/// </summary>
	public enum StorePanels
	{
		Gun,
		Power,
		Armor
	}
	
	
	/// <summary>
	/// Keeps its value while the object is disabled, so OnEnable restores the last open tab. It
	/// starts as Gun, the enum's default value.
	/// </summary>
	private StorePanels currentActivePanel;

	/// <summary>
	/// Sprite ids for the three tab selector sprites in their selected and normal states, applied
	/// by setBtnStates.
	/// </summary>
	protected const int GPS_SELECTED = 30;
	protected const int GPS_NORMAL = 31;
	protected const int ARMOR_SELECTED = 27;
	protected const int ARMOR_NORMAL = 15;
	//Powers
	protected const int SPECIAL_SELECTED = 6;
	protected const int SPECIAL_NORMAL = 29;

	/// <summary>
	/// Tween targets that OnNext and OnPrevious move between entries of their position arrays as
	/// CurrentScreen changes.
	/// </summary>
	public AnimateTweenUsingPositionArray GunSection,HealthAndPower, SpecialPowerSection;

	public TextMesh Title;
	private Vector3 OrignalGunSection,OrignalHealthSection,OrignalSpecialPower;
	

	/// <summary>
	/// Step counter for OnNext and OnPrevious. OnNext raises it up to 4 and OnPrevious lowers it
	/// down to 0. reset forces it to 2 and then steps back to 1.
	/// </summary>
	private int CurrentScreen = 1;
	public tk2dButton UpdateBtn;
	public TextMesh Current,Next;
	private String CurrentGun;
	/// <summary>
	/// SelectedGun and SelectedArmor hold 1-based ids, with -1 meaning nothing is selected.
	/// SelectedValue picks the special that OnUpdate acts on: 2 airstrike, 3 XP booster, 4 cash
	/// booster, 5 health, 6 med kit, 7 attack booster, and -1 after disableDetails.
	/// </summary>
	private int SelectedGun = -1,SelectedValue,SelectedArmor = -1;

	public TextMesh txtCoin, txtCash;

	/// <summary>
	/// reqValue keeps the cost computed in the current OnUpdate branch, so the shortfall shown on
	/// failure uses the same figure that was compared against the balance.
	/// </summary>
	private int reqValue,reqCoins;

	public GameObject ImagePricePanel,imgCoin,imgCash;
	public TextMesh txtPrice;
	public GameObject CurrentTitle,NextTitle;

	public TextMesh txtTitle, txtItemDetail;
	public GameObject btnBuy,BtnPlay1, BtnPlay2, BtnNext,BtnPrev,BtnBack;
	/// <summary>
	/// Both arrays are indexed by gun id minus one. Locks shows which guns are still locked, and
	/// Selected marks the gun saved as the player's choice.
	/// </summary>
	public GameObject[] Locks, Selected;

	public GameObject tutorial;
	public StoreTutorial tutScript;

	public GameObject btnRight,btnLeft, GPanel1, GPanel2;

	public TopBarScript topBar;

	public GameObject EnergyWarningDialog;
	public GameObject oneTimeDialog;
	public MainMenu menuScript;

	/// <summary>
	/// The 1-based id of the button last given sprite 44 in each list, or -1 before any.
	/// setTitleAndDetail and setBtnStates reset that button to sprite 13 before styling another.
	/// </summary>
	private int _lastGunId = -1, _lastArmorId = -1, _lastPowerId = -1;

	// sprite views
	public GameObject[] GunButtons;
	public GameObject[] viewPanelGuns;
	int gunPanelCounter = 0;
	/// <summary>
	/// The three gun buttons currently inside the visible window. Slot 0 is the top row and slot 2
	/// the bottom row; the scroll code hides one of these two when the window moves.
	/// </summary>
	private GameObject[] activeGunButtons;
	public GameObject gunSection, armorSection, specialSection;

	//Power ====
	public GameObject[] PowerButtons;
	public GameObject[] viewPanelPowers;
	int powerPanelCounter = 0;
	private GameObject[] activePowerButtons;
	/// <summary>
	/// Local Y positions of the three visible rows, top to bottom. The gun, power and armor scroll
	/// code all place their buttons with these values.
	/// </summary>
	public static readonly int[] gunPanelY = new [] { -13, -121, -230 };
	/// <summary>
	/// The 1-based index into PowerButtons and viewPanelPowers, set by the special handlers: 1
	/// health, 2 med kit, 3 airstrike, 4 XP, 5 cash, 6 attack booster.
	/// </summary>
	private int SelectedPower;

	public GameObject btnPowerLeft,btnPowerRight;

	public GameObject[] ArmorButtons;
	public GameObject[] viewPanelArmor;

	public GameObject btnArmorLeft, btnArmorRight;
	int armorPanelCounter = 0 ;
	private GameObject[] activeAmorButtons;

	public GameObject[] ArmorLocks;
	public GameObject[] ArmorSelected;

	public GameObject txtBought;
	/// <summary>
	/// Counts btnShowGuns calls. The ":Guns" and ":Gun1" segments are logged only once this exceeds
	/// 1.
	/// </summary>
	private int countGunInfoTapped = 0;
	private ToBuy toBuy;

	public tk2dUIScrollableArea gunScrollArea;
	public tk2dUIScrollableArea armorScrollArea;
	/// <summary>
	/// Tutorial hooks. Each one is raised only when PreferenceManager reports the store tutorial as
	/// not yet shown and a subscriber exists.
	/// </summary>
	public static event Action OnGun1Pressed;
	public static event Action OnGun1UpgradePressed;
	public static event Action OnSpecialsPressed;
	public static event Action OnAirstrikePressed;
	public static event Action OnAirstrikeUpgraded;
	/// <summary>
	/// nextTapCount counts OnNext taps while the store tutorial is unfinished, and the second tap
	/// raises OnSpecialsPressed. canSwitch turns true when CurrentScreen reaches 4 and is cleared
	/// by OnPrevious.
	/// </summary>
	int nextTapCount = 0;
	private bool canSwitch = false;

	public tk2dSprite gunPanelSelectSprite, armorPanelSelectSprite, specialsPanelSelectSprite;

	/// <summary>
	/// Fills each visible window with the first three buttons of its list, to match scroll counters
	/// that start at 0. Each list must hold at least three buttons.
	/// </summary>
	void Start()
	{
		//Gun
		activeGunButtons = new GameObject[GUNS_IN_VIEW];
		
		activePowerButtons = new GameObject[POWERS_IN_VIEW];
		activeAmorButtons = new GameObject[ARMOR_IN_VIEW];
		
		for (int i = 0; i < GUNS_IN_VIEW; i++)
		{
			activeGunButtons[i] = GunButtons[i];
		}

		for (int i = 0; i < POWERS_IN_VIEW; i++)
		{
			activePowerButtons[i] = PowerButtons[i];
		}

		for (int i = 0; i < ARMOR_IN_VIEW; i++)
		{
			activeAmorButtons[i] = ArmorButtons[i];
		}
	}

	/// <summary>
	/// Scrolls the gun and armor lists to the positions stored for the saved gun and saved armor.
	/// </summary>
	private void setScrollPositions()
	{
		// gun
		int currentGunId = PreferenceManager.getSelectedGun() - 1;
		gunScrollArea.ScrollY = Constants.GunScrollPosition[currentGunId];

		int currentArmorId = PreferenceManager.getSelectedArmor() - 1;
		armorScrollArea.ScrollY = Constants.ArmorScrollPosition[currentArmorId];
	}

	void OnEnable()
	{
		// Until the game tutorial flag is set, the store deactivates itself at once and skips
		// everything below, including the OTO counter increment.
		if (!PreferenceManager.getGameTutorialShowin())
		{
			gameObject.SetActive(false);
			return;
		}

		// Puts the panel at local x 403 and tweens it to -403 over half a second. Estimated time
		// keeps the slide independent of Time.timeScale.
		var gLoc = gameObject.transform.localPosition;
		topBar.btnBack.SetActive(true);
		gameObject.transform.localPosition = new Vector3(403f, gLoc.y, gLoc.z);
		LeanTween.moveLocalX(gameObject, -403f, 0.5f).setUseEstimatedTime(true);

		setScrollPositions();

		// Lock icons for every gun and armor are rebuilt from saved unlock state on each open,
		// before the remembered tab is restored.
		checkGunsUnlocked();
		checkArmorUnlocked();
		// Restores the tab that was open when the store was last disabled. For guns and armor it
		// re-marks and re-selects the saved item, so its details and price show.
		if (currentActivePanel == StorePanels.Gun)
		{
			checkGunSelected();
			selectedGun(PreferenceManager.getSelectedGun());
			btnShowGuns();
		}
		else if (currentActivePanel == StorePanels.Armor)
		{
			checkArmorSelected();
			selectedArmor(PreferenceManager.getSelectedArmor());
			btnShowArmor();
		}
		else if (currentActivePanel == StorePanels.Power)
		{
			btnShowSpecial();
		}

		topBar.gameObject.SetActive(true);
		updateBars();

		AdManager.ShowPHContent("store_open");

		// With the store tutorial finished, the overlay is hidden and the visit is logged. The six
		// scroll arrows then pulse up to scale 1.2 in a 0.25-second ping-pong loop. Otherwise the
		// tutorial overlay is shown.
		if (PreferenceManager.getStoreTutorialShown())
		{
			tutorial.SetActive(false);
			tutScript.enableDisableCollider();
			Constants.eventRegistrationString += ":Store";
			GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
			GAManager.Instance.LogDesignEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store");
			LeanTween.scale(btnRight, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setLoopPingPong();
			LeanTween.scale(btnLeft, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setLoopPingPong();
			
			LeanTween.scale(btnPowerLeft, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setLoopPingPong();
			LeanTween.scale(btnPowerRight, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setLoopPingPong();
			
			
			LeanTween.scale(btnArmorLeft, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setLoopPingPong();
			LeanTween.scale(btnArmorRight, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setLoopPingPong();
		}
		else
		{
			tutorial.SetActive(true);
		}

		// When the store was reached from a level rather than the menu, the previous and back
		// buttons are hidden.
		if (!Constants.StoreFromMenu)
		{
			BtnPrev.gameObject.SetActive(false);
			BtnBack.SetActive(false);
		}

		Constants.IsFirstTime = true;
		
		// Runs after the tab restore above, so the buy button is hidden at this point even if the
		// restored item is locked. Only a later item handler can show it again.
		btnBuy.SetActive(false);
		
		updateCashCoin();

		// One-time offer. On the first open at level 3, the offer is marked as used. If gun 3 is
		// still locked, oneTimeDialog appears one second later. The flag is set even when gun 3 is
		// already owned, so later opens never show the dialog.
		var lvl = PreferenceManager.getLevelNumber();
		if (!PreferenceManager.getOTOAvailed() && lvl == 3)
		{
			PreferenceManager.setOTOAvailed();
			if (!PreferenceManager.getIsGunUnLocked(3))
			{
				StartCoroutine("oneTimeRoutine");
			}
		}

		// Counts every open of the store that gets past the game tutorial check at the top.
		PreferenceManager.OTOCounter++;

		// Once the store tutorial is done, every open ends on the gun tab, replacing whichever tab
		// was restored above.
		if (PreferenceManager.getStoreTutorialShown())
		{
			showGunOnStart();
		}
	}

	/// <summary>
	/// Started by name from OnEnable. WaitForSeconds counts scaled game time before the dialog is
	/// shown.
	/// </summary>
	private System.Collections.IEnumerator oneTimeRoutine()
	{
		yield return new WaitForSeconds(1.0f);
		oneTimeDialog.SetActive(true);
	}

	/// <summary>
	/// Sets CurrentScreen to 2 so OnPrevious drops it to 1, which also clears the detail area. The
	/// saved gun is re-selected only after the store tutorial.
	/// </summary>
	void reset()
	{
		CurrentScreen = 2;
		NextTitle.gameObject.SetActive(false);
		CurrentTitle.gameObject.SetActive(false);
		OnPrevious();
		
		if (PreferenceManager.getStoreTutorialShown())
		{
			selectedGun(PreferenceManager.getSelectedGun());
		}
	}

	public void updateBars()
	{
		topBar.updateBars();
	}

	void UpdateEnergy()
	{
		topBar.UpdateEnergy();
	}

	/// <summary>
	/// Closes the store and hands over to gameplay. It clears the energy tween flag and turns off
	/// the UI camera if one is assigned. It then hides the store and top bar, clears the detail
	/// area, raises OnStoreClosed and sets the current scene to gameplay.
	/// </summary>
	public void startLevelCode()
	{
		Constants.isEnergyBarTweening = false;
		if(topBar.UICamera != null)
			topBar.UICamera.SetActive(false);
		gameObject.SetActive(false);
		topBar.gameObject.SetActive(false);
		disableDetails();
		if (OnStoreClosed != null)
		{
			OnStoreClosed();
		}
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
	}

	/// <summary>
	/// When the store was opened from the menu, back closes it like startLevelCode, but without
	/// touching the top bar or camera, and returns the scene to the menu. When it was opened from a
	/// level, back acts as play. With energy available it starts the top bar's play tween unless
	/// one is already running; without energy it shows the warning dialog.
	/// </summary>
	public void OnBack()
	{
		if (Constants.StoreFromMenu)
		{
			gameObject.SetActive(false);
			disableDetails();
			if (OnStoreClosed != null)
			{
				OnStoreClosed();
			}
			Constants.Current_Scene = Constants.Android_Scene.MENU;
		}
		else
		{
			if (PreferenceManager.getGameTutorialShowin())
			{
				Constants.eventRegistrationString += ":Play";
				GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
			}

			if (EnergyHandler.Instance.isEnergyAvailable())
			{
				if (!Constants.isEnergyBarTweening)
				{
					topBar.tweenPlay();
				}
			}
			else
			{
				Debug.Log("EnergyNotAvailable");
				EnergyWarningDialog.SetActive(true);
			}
		}
	}

	/// <summary>
	/// With at least REFILL_COST_GEM coins, refills energy fully, charges the coins and refreshes
	/// the bars. Otherwise it opens the gem purchase flow for the shortfall: a cost of 10 with 4
	/// coins asks for 6. The dialog closes in both cases.
	/// </summary>
	void EnergyWarningDialogYesButtonCallback()
	{
		if (PreferenceManager.getPlayerCoins() >= Constants.REFILL_COST_GEM)
		{
			EnergyHandler.Instance.fillFullEnergy();
			PreferenceManager.decrementPlayerCoins(Constants.REFILL_COST_GEM);
			UpdateEnergy();
			updateCashCoin();
		}
		else
		{
			Constants.CashSelected = false;
			int gemsRequired = Constants.REFILL_COST_GEM - PreferenceManager.getPlayerCoins();
			topBar.showGemsDirect(gemsRequired);
		}

		EnergyWarningDialog.SetActive(false);
	}

	void EnergyWarningDialogCancelButtonCallback()
	{
		EnergyWarningDialog.SetActive(false);
	}

	/// <summary>
	/// Applies the upgrade for whatever the detail area shows. The SelectedValue chain handles
	/// specials. Each branch recomputes the cost and charges coins (cash for health) only if the
	/// balance covers it. It then refreshes the price, balances and current/next texts from the new
	/// saved level. A short balance opens the top bar purchase flow for the difference, with
	/// CashSelected set to match the currency. The SelectedGun block below is a separate check, not
	/// part of that chain.
	/// </summary>
	public void OnUpdate()
	{
		if (SelectedValue == 1)
		{
			PreferenceManager.upgradeAirGunAttack(CurrentGun, 10);
			Current.text = (PreferenceManager.getAirGunAttack(CurrentGun)).ToString();
			Next.text = (PreferenceManager.getAirGunAttack(CurrentGun) + 10).ToString();

			if (PreferenceManager.getStoreTutorialShown())
			{
				Constants.eventRegistrationString += ":Upgrade";
				GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
			}
		}
		else if (SelectedValue == 2)
		{
			// The airstrike price is flat, so the shown price stays the same after buying. The
			// count is countable, so only the new total is shown. During the store tutorial,
			// OnAirstrikeUpgraded fires after a successful purchase.
			reqValue = getAirstrikeCost();
			if (PreferenceManager.getPlayerCoins() >= reqValue)
			{
				if (PreferenceManager.getStoreTutorialShown())
				{
					Constants.eventRegistrationString += ":Upgrade";
					GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
				}
				PreferenceManager.increaseAirstrike();
				PreferenceManager.decrementPlayerCoins(reqValue);
				setPriceAndImage(COIN, getAirstrikeCost());
				updateCashCoin();
				setCurrentAndNext(PreferenceManager.GetAirstrikeCount(), 1, true);

				if (!PreferenceManager.getStoreTutorialShown() && OnAirstrikeUpgraded != null)
				{
					OnAirstrikeUpgraded();
				}
			}
			else
			{
				Constants.CashSelected = false;
				int gemsRequired = reqValue - PreferenceManager.getPlayerCoins();
				topBar.showGemsDirect(gemsRequired);
			}
		}
		else if (SelectedValue == 3)
		{
			// The XP booster costs its base plus 2 per level. Each one-level upgrade therefore
			// raises the next price by 2.
			reqValue = getXpBoosterCost();
			if (PreferenceManager.getPlayerCoins() >= reqValue)
			{
				PreferenceManager.upgradeXpBoosterLevel(1);
				PreferenceManager.decrementPlayerCoins(reqValue);
				setPriceAndImage(COIN, getXpBoosterCost());
				updateCashCoin();
				setCurrentAndNext(PreferenceManager.getXpBoosterLevel(), 1, false);
				if (PreferenceManager.getStoreTutorialShown())
				{
					Constants.eventRegistrationString += ":Upgrade";
					GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
				}
			}
			else
			{
				Constants.CashSelected = false;
				int gemsRequired = reqValue - PreferenceManager.getPlayerCoins();
				topBar.showGemsDirect(gemsRequired);
			}
		}
		
		else if (SelectedValue == 4)
		{
			// Same pricing as the XP booster: each one-level upgrade adds 2 to the next price.
			reqValue = getCashBoosterCost();
			if (PreferenceManager.getPlayerCoins() >= reqValue)
			{
				if (PreferenceManager.getStoreTutorialShown())
				{
					Constants.eventRegistrationString += ":Upgrade";
					GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
				}
				PreferenceManager.upgradeCashBoosterLevel(1);
				PreferenceManager.decrementPlayerCoins(reqValue);
				setPriceAndImage(COIN, getCashBoosterCost());
				updateCashCoin();
				setCurrentAndNext(PreferenceManager.getCashBoosterLevel(), 1, false);
			}
			else
			{
				Constants.CashSelected = false;
				int gemsRequired = reqValue - PreferenceManager.getPlayerCoins();
				topBar.showGemsDirect(gemsRequired);
			}
		}

		else if (SelectedValue == 5)
		{
			// Health is the only special paid in cash. Health rises by HEALTH_STEP, and
			// getHealthCost recomputes the next price from the new value.
			reqValue = getHealthCost();
			if (PreferenceManager.getPlayerCash() >= reqValue)
			{
				if (PreferenceManager.getStoreTutorialShown())
				{
					Constants.eventRegistrationString += ":Upgrade";
					GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
				}
				PreferenceManager.UpdatePlayerHealth(SC.HEALTH_STEP);
				PreferenceManager.decrementPlayerCash(reqValue);
				setPriceAndImage(CASH, getHealthCost());
				updateCashCoin();
				setCurrentAndNext(PreferenceManager.getPlayeHealth(), SC.HEALTH_STEP, false);
			}
			else
			{
				Constants.CashSelected = true;
				int cashRequired = reqValue - PreferenceManager.getPlayerCash();
				topBar.showCashDirect(cashRequired);
			}
		}
		else if (SelectedValue == 6)
		{
			// Med kits use a flat coin price. isCountable is true, so only the current count is
			// shown and the +2 preview stays hidden.
			reqValue = getMedKitCost();
			if (PreferenceManager.getPlayerCoins() >= reqValue)
			{
				if (PreferenceManager.getStoreTutorialShown())
				{
					Constants.eventRegistrationString += ":Upgrade";
					GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
				}
				PreferenceManager.increaseMedKits();
				PreferenceManager.decrementPlayerCoins(reqValue);
				setPriceAndImage(COIN, getMedKitCost());
				updateCashCoin();
				setCurrentAndNext(PreferenceManager.GetMedKitCount(), 2, true);
			}
			else
			{
				Constants.CashSelected = false;
				int gemsRequired = reqValue - PreferenceManager.getPlayerCoins();
				topBar.showGemsDirect(gemsRequired);
			}
		}
		else if (SelectedValue == 7)
		{
			// The attack booster level rises by 2 per purchase, and its cost is 1 plus 2 times the
			// level. From level 0 the prices run 1, 5, 9 as the level goes 0, 2, 4.
			reqValue = getAttackBoosterCost();
			if (PreferenceManager.getPlayerCoins() >= reqValue)
			{
				PreferenceManager.upgradeAttackBoosterLevel(2);
				PreferenceManager.decrementPlayerCoins(reqValue);
				if (PreferenceManager.getStoreTutorialShown())
				{
					Constants.eventRegistrationString += ":Upgrade";
					GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
				}
				setPriceAndImage(COIN, getAttackBoosterCost());
				updateCashCoin();
				setCurrentAndNext(PreferenceManager.getAttackBoosterLevel(), 2, false);
			}
			else
			{
				Constants.CashSelected = false;
				int gemsRequired = reqValue - PreferenceManager.getPlayerCoins();
				topBar.showGemsDirect(gemsRequired);
			}
		}
		// Gun upgrades are paid in cash and raise the gun's rate by that gun's GunLevelStep entry.
		// The price is read from getGunUpgradePrice before and after, so it rises with the new
		// rate. Guns 2 to 11 are skipped here while locked; they are bought through OnBuy.
		if (SelectedGun != -1)
		{
			int upgradePrice = 0;
			// Gun 1 has no unlock check. During the store tutorial, a successful upgrade raises
			// OnGun1UpgradePressed and sets SelectedGun to -1, so the next OnUpdate skips this
			// block.
			if (SelectedGun == 1)
			{
				btnBuy.SetActive(false);
				upgradePrice = getGunUpgradePrice(SelectedGun);
				if (PreferenceManager.getPlayerCash() >= upgradePrice)
				{
					PreferenceManager.decrementPlayerCash(upgradePrice);
					PreferenceManager.upgradeAirGunRate1(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
					if (PreferenceManager.getStoreTutorialShown())
					{
						Constants.eventRegistrationString += ":Upgrade";
						GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
					}
					setCurrentAndNext(PreferenceManager.getAirGunRate1(), 1, false);
					updateCashCoin();
					setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					if(!PreferenceManager.getStoreTutorialShown() && OnGun1UpgradePressed != null)
					{
						OnGun1UpgradePressed();
						SelectedGun = -1;
					}
				}
				else
				{
					Constants.CashSelected = true;
					int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
					topBar.showCashDirect(cashRequired);
				}
			}
			else if (SelectedGun == 2)
			{
				// Guns 2 to 11 repeat the same steps once the gun is unlocked, each with its own
				// rate getter and upgrade call.
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate2(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate2(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 3)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate3(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate3(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 4)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate4(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate4(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 5)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate5(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate5(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 6)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate6(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate6(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 7)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate7(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate7(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 8)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate8(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate8(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 9)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate9(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate9(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 10)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate10(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate10(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
			else if (SelectedGun == 11)
			{
				if (PreferenceManager.getIsGunUnLocked(SelectedGun))
				{
					upgradePrice = getGunUpgradePrice(SelectedGun);
					if (PreferenceManager.getPlayerCash() >= upgradePrice)
					{
						btnBuy.SetActive(false);
						PreferenceManager.decrementPlayerCash(upgradePrice);
						PreferenceManager.upgradeAirGunRate11(STATCONSTANTS.GunLevelStep[SelectedGun - 1]);
						if (PreferenceManager.getStoreTutorialShown())
						{
							Constants.eventRegistrationString += ":Upgrade";
							GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
						}
						setCurrentAndNext(PreferenceManager.getAirGunRate11(), 1, false);
						updateCashCoin();
						setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
					}
					else
					{
						Constants.CashSelected = true;
						int cashRequired = upgradePrice - PreferenceManager.getPlayerCash();
						topBar.showCashDirect(cashRequired);
					}
				}
			}
		}
	}

	// buy scripts ----
	public void OnBuy()
	{
		// Buys the item last tapped, choosing gun or armor by toBuy. An item already unlocked is
		// ignored. Both are paid in coins, from price tables indexed by id minus one.
		if (toBuy == ToBuy.Gun)
		{
			if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
			{
				// On success, the gun is unlocked and its lock icon hidden before the coins are
				// deducted. onGunBoughtUIChanges then re-runs the gun's handler, which now takes
				// its unlocked branch and saves the gun as selected.
				if (PreferenceManager.getPlayerCoins() >= STATCONSTANTS.gunCoinPrice[SelectedGun - 1])
				{
					btnBuy.SetActive(false);
					PreferenceManager.setIsGunUnLocked(SelectedGun, true);
					Locks[SelectedGun - 1].SetActive(false);
					onGunBoughtUIChanges();

					PreferenceManager.decrementPlayerCoins(STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
					Debug.Log("&&&& SELECTED GUN ID : " + (SelectedGun - 1));
					Constants.eventRegistrationString += ":Buy";
					GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
					updateCashCoin();
					// Checked after every gun purchase: the achievement is unlocked once guns 2
					// through 10 are all unlocked.
					if (PreferenceManager.getIsGunUnLocked(2) &&
					    PreferenceManager.getIsGunUnLocked(3) &&
					    PreferenceManager.getIsGunUnLocked(4) &&
					    PreferenceManager.getIsGunUnLocked(5) &&
					    PreferenceManager.getIsGunUnLocked(6) &&
					    PreferenceManager.getIsGunUnLocked(7) &&
					    PreferenceManager.getIsGunUnLocked(8) &&
					    PreferenceManager.getIsGunUnLocked(9) &&
					    PreferenceManager.getIsGunUnLocked(10))
					{
						PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
					}
				}
				else
				{
					// Not enough coins: opens the gem purchase flow for the difference. A price of
					// 50 with 20 coins asks for 30.
					Constants.CashSelected = false;
					int gemsRequired = STATCONSTANTS.gunCoinPrice[SelectedGun - 1] - PreferenceManager.getPlayerCoins();
					topBar.showGemsDirect(gemsRequired);
				}
			}
		}
		else if (toBuy == ToBuy.Armor)
		{
			// The same flow for armor. onArmorBoughtUIChanges re-runs the armor handler, which
			// saves the armor as selected and shows the bought label.
			if (!PreferenceManager.getIsArmorUnLocked(SelectedArmor))
			{
				if (PreferenceManager.getPlayerCoins() >= STATCONSTANTS.armorCoinPrice[SelectedArmor - 1])
				{
					btnBuy.SetActive(false);
					PreferenceManager.setIsArmorUnLocked(SelectedArmor, true);
					ArmorLocks[SelectedArmor - 1].SetActive(false);
					onArmorBoughtUIChanges();

					PreferenceManager.decrementPlayerCoins(STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
					if (PreferenceManager.getStoreTutorialShown())
					{
						Constants.eventRegistrationString += ":Upgrade";
						GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
					}
					updateCashCoin();
				}
				else
				{
					Constants.CashSelected = false;
					int gemsRequired = STATCONSTANTS.armorCoinPrice[SelectedArmor - 1] - PreferenceManager.getPlayerCoins();
					topBar.showGemsDirect(gemsRequired);
				}
			}
		}
	}

	/// <summary>
	/// Steps CurrentScreen forward, capped at 4, and clears SelectedGun so OnUpdate skips the gun
	/// block. Reaching 4 sets canSwitch. From then on, when the store came from the menu and
	/// menuScript is assigned, each OnNext starts play through the menu and hides the store.
	/// Screens 2 and 3 slide the section tweens and clear the detail area.
	/// </summary>
	public void OnNext()
	{
		if (!PreferenceManager.getStoreTutorialShown())
		{
			nextTapCount++;
			if (nextTapCount == 2 && OnSpecialsPressed != null)
			{
				OnSpecialsPressed();
			}
		}
		SelectedGun = -1;
		if (CurrentScreen < 4)
		{
			CurrentScreen++;
		}

		if (CurrentScreen == 4)
		{
			canSwitch = true;
		}
		if (!Constants.StoreFromMenu)
		{
			switch (CurrentScreen)
			{
				case 1:
					break;
				case 2:
					break;
				case 3:
					break;
			}
		}
		else
		{
			if(canSwitch && menuScript != null)
			{
				menuScript.OnPlayButtonPressed();
				gameObject.SetActive(false);
			}
		}
		switch (CurrentScreen)
		{
			case 2:
				GunSection.MoveToPostion(1);
				HealthAndPower.MoveToPostion(0);
				disableDetails();
				btnBuy.SetActive(false);
				break;
			case 3:
				HealthAndPower.MoveToPostion(1);
				SpecialPowerSection.MoveToPostion(0);
				disableDetails();
				btnBuy.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Steps CurrentScreen back, not below 0, and clears canSwitch and SelectedGun. Screen 1 only
	/// clears the details. Screen 2 slides the specials section out and the health section back in.
	/// </summary>
	public void OnPrevious()
	{
		canSwitch = false;
		SelectedGun = -1;
		if (CurrentScreen > 0)
		{
			CurrentScreen--;
		}
		if (!Constants.StoreFromMenu)
		{ 
			switch (CurrentScreen)
			{
				case 1:
					break;
				case 2:
					break;
				case 3:
					break;
			}
		}
		switch (CurrentScreen)
		{
			case 1:
				disableDetails();
				break;
			case 2:
				HealthAndPower.MoveToPostion(0);
				SpecialPowerSection.MoveToPostion(1);
				disableDetails();
				break;
		}
	}

	// selection changes
	public void OnGun1()
	{
		// Gun 1 has no lock check, so it is always saved as the selected gun. It shows its cash
		// upgrade price, with the current rate and rate + 1. During the store tutorial,
		// OnGun1Pressed fires first.
		toBuy = ToBuy.Gun;
		if (!PreferenceManager.getStoreTutorialShown() && OnGun1Pressed != null)
		{
			OnGun1Pressed();
		}

		// Logged only after btnShowGuns has run more than once. The selection made when the gun
		// tab first opens therefore does not log this segment.
		if (countGunInfoTapped > 1)
		{
			Constants.eventRegistrationString += ":Gun1";
			GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		}
		SelectedGun = 1;
		setTitleAndDetail("Pitsol", "Upgrade Gun!", false);
		setGunSelected(SelectedGun);
		btnBuy.SetActive(false);
		setPriceAndImage(CASH, getGunUpgradePrice(1));
		setCurrentAndNext(PreferenceManager.getAirGunRate1(), 1, false);
		UpdateBtn.gameObject.SetActive(true);
		btnBuy.SetActive(false);
	}

	public void OnGun2()
	{
		// The pattern for guns 2 to 11: set toBuy and SelectedGun, log the gun, then branch on its
		// unlock state. A locked gun shows its coin price and the buy button, with "-" for the
		// rates, and leaves the saved gun unchanged. An unlocked gun is saved as selected and
		// shows its cash upgrade price, with current rate and rate + 1.
		toBuy = ToBuy.Gun;
		SelectedGun = 2;
		Constants.eventRegistrationString += ":Gun2";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		// The title set here is replaced by one of the two calls below in either branch.
		setTitleAndDetail("Gun 2", "Upgrade Gun!", false);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Assault Rfile", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate2(), 1, false);
			// Only an unlocked gun is written as the saved selection. Tapping a locked gun never
			// changes the gun used in play.
			setGunSelected(SelectedGun);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setTitleAndDetail("Assault Rfile", "Upgrade Gun!", false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun3()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 3;
		setTitleAndDetail("GUN 3", string.Empty, false);
		Constants.eventRegistrationString += ":Gun3";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Machine Gun", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate3(), 1, false);
			setGunSelected(SelectedGun);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setTitleAndDetail("Machine Gun", "Upgrade Gun!", false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun4()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 4;
		setTitleAndDetail("GUN 4", string.Empty, false);
		Constants.eventRegistrationString += ":Gun4";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Shot Gun", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate4(), 1, false);
			setGunSelected(SelectedGun);
			setTitleAndDetail("Big Shot Gun", "Upgrade Gun!", false);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun5()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 5;
		setTitleAndDetail("GUN 5", string.Empty, false);
		Constants.eventRegistrationString += ":Gun5";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Big Shot Gun", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate5(), 1, false);
			setGunSelected(SelectedGun);
			setTitleAndDetail("Big Shot Gun", "Upgrade Gun!", false);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun6()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 6;
		setTitleAndDetail("GUN 6", string.Empty, false);
		Constants.eventRegistrationString += ":Gun6";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Twin FallOut Machine", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate6(), 1, false);
			setGunSelected(SelectedGun);
			setTitleAndDetail("Twin FallOut Machine", "Upgrade Gun!", false);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);

			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun7()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 7;
		setTitleAndDetail("GUN 7", string.Empty, false);
		Constants.eventRegistrationString += ":Gun7";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Double Barrel Ultimate", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate7(), 1, false);
			setGunSelected(SelectedGun);
			setTitleAndDetail("Double Barrel Ultimate", "Upgrade Gun!", false);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun8()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 8;
		setTitleAndDetail("GUN 8", string.Empty, false);
		Constants.eventRegistrationString += ":Gun8";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Ultimate Mg", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate8(), 1, false);
			setGunSelected(SelectedGun);
			setTitleAndDetail("Ultimate Mg", "Upgrade Gun!", false);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun9()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 9;
		setTitleAndDetail("GUN 9", string.Empty, false);
		Constants.eventRegistrationString += ":Gun9";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Vicker M2", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate9(), 1, false);
			setGunSelected(SelectedGun);
			setTitleAndDetail("Vicker M2", "Upgrade Gun!", false);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun10()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 10;
		setTitleAndDetail("GUN 10", string.Empty, false);
		Constants.eventRegistrationString += ":Gun10";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Heavy MG", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate10(), 1, false);
			setGunSelected(SelectedGun);
			setTitleAndDetail("Heavy MG", "Upgrade Gun!", false);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	public void OnGun11()
	{
		toBuy = ToBuy.Gun;
		SelectedGun = 11;
		setTitleAndDetail("GUN 11", string.Empty, false);
		Constants.eventRegistrationString += ":Gun11";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsGunUnLocked(SelectedGun))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Modern MG", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.gunCoinPrice[SelectedGun - 1]);
			Current.text = Next.text = "-";
		}
		else
		{
			setCurrentAndNext(PreferenceManager.getAirGunRate11(), 1, false);
			setGunSelected(SelectedGun);
			setTitleAndDetail("Modern MG", "Upgrade Gun!", false);
			UpdateBtn.gameObject.SetActive(true);
			btnBuy.SetActive(false);
			setPriceAndImage(CASH, getGunUpgradePrice(SelectedGun));
		}
	}

	/// <summary>
	/// The pattern for the special handlers: set SelectedGun to -1 so OnUpdate skips the gun block,
	/// set SelectedPower for button styling and SelectedValue for OnUpdate, then show price and
	/// current/next. SelectedPower must be set before setTitleAndDetail, which styles the power
	/// button from it.
	/// </summary>
	public void OnAirStrike()
	{
		SelectedGun = -1;
		SelectedPower = 3;
		
		setPriceAndImage(COIN, getAirstrikeCost());
		setTitleAndDetail("AIRSTRIKE", "Deploy Bombs", true);
		Constants.eventRegistrationString += ":Special3";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		UpdateBtn.gameObject.SetActive(true);
		btnBuy.SetActive(false);
		// The airstrike is countable, so setCurrentAndNext shows only the owned count and hides
		// the next value.
		setCurrentAndNext(PreferenceManager.GetAirstrikeCount(), 1, true);
		SelectedValue = 2;

		if (!PreferenceManager.getStoreTutorialShown() && OnAirstrikePressed != null)
		{
			OnAirstrikePressed();
		}
	}

	public void OnXpBooster()
	{
		SelectedGun = -1;
		SelectedPower = 4;
		
		setPriceAndImage(COIN, getXpBoosterCost());
		setTitleAndDetail("Xp Boost", "Increases Xp", false);
		Constants.eventRegistrationString += ":Special4";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		UpdateBtn.gameObject.SetActive(true);
		btnBuy.SetActive(false);
		// Non-countable: shows the current level and level + 1.
		setCurrentAndNext(PreferenceManager.getXpBoosterLevel(), 1, false);
		SelectedValue = 3;
	}

	public void OnCashBooster()
	{
		SelectedGun = -1;
		
		SelectedPower = 5;
		
		setPriceAndImage(COIN, getCashBoosterCost());
		setTitleAndDetail("Cash Boost", "Increases cash", false);
		Constants.eventRegistrationString += ":Special5";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		UpdateBtn.gameObject.SetActive(true);
		btnBuy.SetActive(false);
		setCurrentAndNext(PreferenceManager.getCashBoosterLevel(), 1, false);
		SelectedValue = 4;
	}

	public void OnAttackBooster()
	{
		SelectedGun = -1;
		
		SelectedPower = 6;
		setPriceAndImage(COIN, getAttackBoosterCost());
		setTitleAndDetail("Attack Boost", "Boosts fire", false);
		Constants.eventRegistrationString += ":Special6";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		UpdateBtn.gameObject.SetActive(true);
		btnBuy.SetActive(false);
		// The preview adds 2, matching the two levels each attack booster purchase grants.
		setCurrentAndNext(PreferenceManager.getAttackBoosterLevel(), 2, false);
		SelectedValue = 7;
	}

	public void OnHealth() // health
	{
		SelectedPower = 1;
		SelectedGun = -1;

		Constants.eventRegistrationString += ":Special1";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		setPriceAndImage(CASH, getHealthCost());
		setTitleAndDetail("Player Health", "Increase health", false);
		UpdateBtn.gameObject.SetActive(true);
		btnBuy.SetActive(false);
		// The preview adds HEALTH_STEP, the amount each health purchase grants.
		setCurrentAndNext(PreferenceManager.getPlayeHealth(), SC.HEALTH_STEP, false);
		SelectedValue = 5;
	}

	public void OnMedKit() // MEDkit
	{
		Constants.eventRegistrationString += ":Special2";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		SelectedGun = -1;
		SelectedPower = 2;
		
		setPriceAndImage(COIN, getMedKitCost());
		setTitleAndDetail("Med Kit", "Refill's Health!!", true);
		UpdateBtn.gameObject.SetActive(true);
		btnBuy.SetActive(false);
		setCurrentAndNext(PreferenceManager.GetMedKitCount(), 2, true);
		SelectedValue = 6;
	}

	//coin == true | cash == false;
	public void updateCashCoin()
	{
		// The balances are drawn by the top bar. Every successful purchase calls this after
		// changing them.
		topBar.updateCashAndGems();
	}

	// local functions

	public void setPriceAndImage(bool coinItem, int price)
	{
		// Shows the price panel with exactly one currency icon: the coin icon when coinItem is
		// true, the cash icon otherwise.
		ImagePricePanel.SetActive(true);
		imgCoin.SetActive(coinItem);
		imgCash.SetActive(!coinItem);
		txtPrice.text = price.ToString();
	}

	public void onGunBoughtUIChanges()
	{
		// Hides buy and price after a gun purchase, then re-runs the handler for SelectedGun. Its
		// unlocked branch shows the price panel again, now with the cash upgrade price.
		btnBuy.SetActive(false);
		ImagePricePanel.SetActive(false);
		imgCoin.SetActive(false);
		selectedGun(SelectedGun);
	}

	public void onArmorBoughtUIChanges()
	{
		// For armor, the handler's owned branch ends in armorBoughtStuff, which keeps the price
		// panel hidden and shows the bought label.
		btnBuy.SetActive(false);
		ImagePricePanel.SetActive(false);
		imgCoin.SetActive(false);
		Debug.Log("############ SelectedArmor ############## : " + SelectedArmor);
		selectedArmor(SelectedArmor);
	}

	/// <summary>
	/// Sends a 1-based gun id to its handler. Ids outside 1 to 11 do nothing.
	/// </summary>
	public void selectedGun(int gun)
	{
		switch (gun)
		{
			case 1:
				OnGun1();
				break;
			case 2:
				OnGun2();
				break;
			case 3:
				OnGun3();
				break;
			case 4:
				OnGun4();
				break;
			case 5:
				OnGun5();
				break;
			case 6:
				OnGun6();
				break;
			case 7:
				OnGun7();
				break;
			case 8:
				OnGun8();
				break;
			case 9:
				OnGun9();
				break;
			case 10:
				OnGun10();
				break;
			case 11:
				OnGun11();
				break;
		}
	}

	// for Armor
	public void selectedArmor(int armorId)
	{
		// Sends a 1-based armor id to its handler. Ids outside 1 to 9 do nothing.
		switch (armorId)
		{
			case 1:
				OnArmor1();
				break;
			case 2:
				OnArmor2();
				break;
			case 3:
				OnArmor3();
				break;
			case 4:
				OnArmor4();
				break;
			case 5:
				OnArmor5();
				break;
			case 6:
				OnArmor6();
				break;
			case 7:
				OnArmor7();
				break;
			case 8:
				OnArmor8();
				break;
			case 9:
				OnArmor9();
				break;
		}
	}

	// upgrade costs
	public int getHealthCost()
	{
		// Base cost plus one step cost for each full HEALTH_STEP gained above INITIAL_HEALTH;
		// integer division drops partial steps. Example: base 100, step 10, step cost 50, and
		// health 25 above initial give 2 steps and a cost of 200.
		return SC.HEALTH_BASE_COST + ((PreferenceManager.getPlayeHealth() - SC.INITIAL_HEALTH) / SC.HEALTH_STEP) * SC.HEALTH_STEP_COST;
	}

	public int getMedKitCost()
	{
		return SC.MEDKIT_COST;
	}

	public int getAirstrikeCost()
	{
		return SC.BASE_PRICE_AIRSTRIKE;
	}

	public int getCashBoosterCost()
	{
		// Adds 2 coins per cash booster level, so level 3 costs the base plus 6.
		return SC.BASE_PRICE_CASHBOOSTER + (2 * PreferenceManager.getCashBoosterLevel());
	}

	public int getAttackBoosterCost()
	{
		// No base constant: level 0 costs 1 and level 2 costs 5.
		return 1 + 2 * PreferenceManager.getAttackBoosterLevel();
	}

	public int getXpBoosterCost()
	{
		// Adds 2 coins per XP booster level on top of BASE_PRICE_XPBOOSTER.
		return SC.BASE_PRICE_XPBOOSTER + 2 * PreferenceManager.getXpBoosterLevel();
	}

	/// <summary>
	/// Besides filling the texts, restyles the open tab's list. It resets the last styled button to
	/// sprite 13 and hides all of that list's view panels. It then shows the current selection's
	/// view panel, sets its button to sprite 44 and remembers its id. currentActivePanel must
	/// already name the right tab, and the selected id must be positive, or only the reset happens.
	/// countBased hides the current label and value, but setCurrentAndNext, which the handlers call
	/// afterwards, shows them again.
	/// </summary>
	public void setTitleAndDetail(String title, String detail, bool countBased)
	{
		txtTitle.gameObject.SetActive(true);
		txtItemDetail.gameObject.SetActive(true);
		txtTitle.text = title;
		txtItemDetail.text = detail;
		CurrentTitle.gameObject.SetActive(!countBased);
		Current.gameObject.SetActive(!countBased);
		// Hidden on every call. The owned-armor path shows it again through armorBoughtStuff after
		// this call.
		txtBought.SetActive(false);

		switch (currentActivePanel)
		{
			case StorePanels.Gun:
				if (_lastGunId > 0)
				{
					GunButtons[_lastGunId - 1].GetComponent<tk2dSprite>().spriteId = 13;
				}
				// for viewpanel selection
				isActive(viewPanelGuns, false);

				if (SelectedGun > 0)
				{
					viewPanelGuns[SelectedGun - 1].SetActive(true);
					GunButtons[SelectedGun - 1].GetComponent<tk2dSprite>().spriteId = 44;
					_lastGunId = SelectedGun;
				}
				break;

			case StorePanels.Power:
				if (_lastPowerId > 0)
				{
					Debug.Log("Last Pid" + _lastPowerId);
					PowerButtons[_lastPowerId - 1].GetComponent<tk2dSprite>().spriteId = 13;
				}

				isActive(viewPanelPowers, false);
				if (SelectedPower > 0)
				{
					Debug.Log("SP" + SelectedPower);
					viewPanelPowers[SelectedPower - 1].SetActive(true);
					PowerButtons[SelectedPower - 1].GetComponent<tk2dSprite>().spriteId = 44;
					_lastPowerId = SelectedPower;
				}

				break;

			case StorePanels.Armor:
				if (_lastArmorId > 0)
				{
					ArmorButtons[_lastArmorId - 1].GetComponent<tk2dSprite>().spriteId = 13;
				}
				// for viewpanel selection
				isActive(viewPanelArmor, false);

				if (SelectedArmor > 0)
				{
					viewPanelArmor[SelectedArmor - 1].SetActive(true);
					ArmorButtons[SelectedArmor - 1].GetComponent<tk2dSprite>().spriteId = 44;
					_lastArmorId = SelectedArmor;
				}
				break;
		}

	}

	/// <summary>
	/// Sets every element of the array active or inactive.
	/// </summary>
	void isActive(GameObject[] array, bool flag)
	{
		for (int i = 0; i < array.Length; i++)
		{
			array[i].SetActive(flag);
		}
	}

	/// <summary>
	/// Blanks the detail area and sets SelectedValue to -1, so OnUpdate does no special upgrade
	/// until a special is tapped again. SelectedGun is left as it is.
	/// </summary>
	void disableDetails()
	{
		UpdateBtn.gameObject.SetActive(false);
		btnBuy.gameObject.SetActive(false);
		ImagePricePanel.SetActive(false);
		SelectedValue = -1;
		Current.text = Next.text = "-";
		Current.gameObject.SetActive(false);
		Next.gameObject.SetActive(false);
		
		txtTitle.gameObject.SetActive(false);
		txtItemDetail.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows current and current + next: 4 and 1 give "4" and "5". Countable items hide the next
	/// label and value, so only the count remains.
	/// </summary>
	void setCurrentAndNext(int current, int next, bool isCountable)
	{
		NextTitle.gameObject.SetActive(!isCountable);
		
		CurrentTitle.gameObject.SetActive(true);
		Current.gameObject.SetActive(true);
		
		Next.gameObject.SetActive(!isCountable);

		Current.text = current.ToString();
		Next.text = (current + next).ToString();
	}

	/// <summary>
	/// Picks a price step by tier. The highest threshold is tested first, so a level at or above
	/// P_LEVEL_3 gets the advanced step even though it also passes P_LEVEL_2.
	/// </summary>
	int getPowerCoinStep(int powerLevel)
	{
		if (powerLevel >= SC.P_LEVEL_3)
		{
			return SC.PRICE_STEPPING_POWER_ADVANCED;
		}
		else if (powerLevel >= SC.P_LEVEL_2)
		{
			return SC.PRICE_STEPPING_POWER_INTERMEDIATE;
		}
		return SC.PRICE_STEPPING_POWER_PRIMARY;
	}

	/// <summary>
	/// For gun ids 1 to TOTAL_GUNS, shows each lock icon while that gun is still locked. Locks must
	/// hold at least TOTAL_GUNS entries.
	/// </summary>
	public void checkGunsUnlocked()
	{
		for (int i = 0; i < STATCONSTANTS.TOTAL_GUNS; i++)
		{
			Locks[i].SetActive(!PreferenceManager.getIsGunUnLocked(i + 1));
		}
	}

	/// <summary>
	/// Turns on only the saved gun's Selected icon and turns off the rest. The saved id is read
	/// again on each iteration.
	/// </summary>
	public void checkGunSelected()
	{
		for (int i = 0; i < STATCONSTANTS.TOTAL_GUNS; i++)
		{
			if (PreferenceManager.getSelectedGun() == (i + 1))
			{
				Selected[i].SetActive(true);
			}
			else
			{
				Selected[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Saves the id first, so checkGunSelected reads the new value.
	/// </summary>
	public void setGunSelected(int id)
	{
		PreferenceManager.setSelectedGun(id);
		checkGunSelected();
	}

// armor
	public void setArmorSelected(int id)
	{
		// Saves first for the same reason, then refreshes the armor Selected icons.
		PreferenceManager.setSelectedArmor(id);
		checkArmorSelected();
	}

	/// <summary>
	/// The price grows linearly with how far the gun's rate has risen above its base rate: base
	/// price plus the rate difference times that gun's price step, truncated to int. Example: rate
	/// 12, base rate 10, base price 100 and step 5.5 give 100 + 11 = 111.
	/// </summary>
	public int getGunUpgradePrice(int id)
	{
		int diff = getAirgunRate(id) - (int) STATCONSTANTS.GunBaseRate[id - 1];
		int price = (int) STATCONSTANTS.GunRateBasePrice[id - 1] + (int) (diff * STATCONSTANTS.GunRatePriceStep[id - 1]);
		return price;
	}

	/// <summary>
	/// Maps a 1-based gun id to its saved rate getter. Any other id yields -1.
	/// </summary>
	public int getAirgunRate(int id)
	{
		if (id == 1)
		{ 
			return PreferenceManager.getAirGunRate1();
		}
		else if (id == 2)
		{ 
			return PreferenceManager.getAirGunRate2();
		}
		else if (id == 3)
		{ 
			return PreferenceManager.getAirGunRate3();
		}
		else if (id == 4)
		{ 
			return PreferenceManager.getAirGunRate4();
		}
		else if (id == 5)
		{ 
			return PreferenceManager.getAirGunRate5();
		}
		else if (id == 6)
		{ 
			return PreferenceManager.getAirGunRate6();
		}
		else if (id == 7)
		{ 
			return PreferenceManager.getAirGunRate7();
		}
		else if (id == 8)
		{ 
			return PreferenceManager.getAirGunRate8();
		}
		else if (id == 9)
		{ 
			return PreferenceManager.getAirGunRate9();
		}
		else if (id == 10)
		{ 
			return PreferenceManager.getAirGunRate10();
		}
		else if (id == 11)
		{ 
			return PreferenceManager.getAirGunRate11();
		}
		return -1;
	}


	/// <summary>
	/// In all three lists, right moves the window one button further down the list and left moves
	/// it one button back.
	/// </summary>
	void OnGunsRight()
	{
		updateGunSelectPanel(true);
	}
	void OnGunsLeft()
	{
		updateGunSelectPanel(false);
	}
	void OnPowerLeft()
	{
		updatePowerPanel(false);
	}

	void OnPowerRight()
	{
		updatePowerPanel(true);
	}

	void OnArmorLeft()
	{
		updateArmorPanel(false);
	}
	
	void OnArmorRight()
	{
		updateArmorPanel(true);
	}

	/// <summary>
	/// Applies the tab sprites for currentActivePanel and resets each list's last styled button to
	/// sprite 13. It then rewrites the saved gun and armor selection, which also refreshes their
	/// Selected marks, and shows only their view panels. The saved gun and armor ids must be at
	/// least 1, since id minus one indexes the view panel arrays.
	/// </summary>
	void setBtnStates()
	{
		switch (currentActivePanel)
		{
			case StorePanels.Gun:
				gunPanelSelectSprite.spriteId = GPS_SELECTED;
				armorPanelSelectSprite.spriteId = ARMOR_NORMAL;
				specialsPanelSelectSprite.spriteId = SPECIAL_NORMAL;
				break;
			case StorePanels.Armor:
				gunPanelSelectSprite.spriteId = GPS_NORMAL;
				armorPanelSelectSprite.spriteId = ARMOR_SELECTED;
				specialsPanelSelectSprite.spriteId = SPECIAL_NORMAL;
				break;
			case StorePanels.Power:
				gunPanelSelectSprite.spriteId = GPS_NORMAL;
				armorPanelSelectSprite.spriteId = ARMOR_NORMAL;
				specialsPanelSelectSprite.spriteId = SPECIAL_SELECTED;
				break;
		}

		// de select all Weapons,Armor,Power selection
		if (_lastGunId != -1)
		{
			GunButtons[_lastGunId - 1].GetComponent<tk2dSprite>().spriteId = 13;
		}
		if (_lastArmorId != -1)
		{
			ArmorButtons[_lastArmorId - 1].GetComponent<tk2dSprite>().spriteId = 13;
		}
		if (_lastPowerId != -1)
		{
			PowerButtons[_lastPowerId - 1].GetComponent<tk2dSprite>().spriteId = 13;
		}
		setGunSelected(PreferenceManager.getSelectedGun());
		setArmorSelected(PreferenceManager.getSelectedArmor());
		// show the view panels of the selected gun and armor
		isActive(viewPanelGuns, false);
		isActive(viewPanelArmor, false);
		viewPanelGuns[PreferenceManager.getSelectedGun() - 1].SetActive(true);
		viewPanelArmor[PreferenceManager.getSelectedArmor() - 1].SetActive(true);

	}

	/// <summary>
	/// selectedGun runs twice. The first call runs while currentActivePanel may still name another
	/// tab, and setBtnStates then resets the gun button sprite. The second call, with the panel
	/// already set to Gun, restyles the gun button and refills the details that disableDetails
	/// cleared.
	/// </summary>
	void showGunOnStart()
	{
		BtnNext.SetActive(true);
		BtnPlay1.SetActive(false);
		gunSection.SetActive(true);
		armorSection.SetActive(false);
		specialSection.SetActive(false);
		selectedGun(PreferenceManager.getSelectedGun());
		disableDetails();
		currentActivePanel = StorePanels.Gun;
		setBtnStates();
		selectedGun(PreferenceManager.getSelectedGun());
	}

	void btnShowGuns()
	{
		// Each call counts, so the ":Guns" segment and the ":Gun1" segment from OnGun1 are logged
		// only from the second time on.
		countGunInfoTapped++;
		if (countGunInfoTapped > 1)
		{
			Constants.eventRegistrationString += ":Guns";
			GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		}

		gunSection.SetActive(true);
		armorSection.SetActive(false);
		specialSection.SetActive(false);
		selectedGun(PreferenceManager.getSelectedGun());
		disableDetails();
		currentActivePanel = StorePanels.Gun;
		setBtnStates();
		selectedGun(PreferenceManager.getSelectedGun());
	}

	void btnShowArmor()
	{
		// The panel is set before setBtnStates and the armor handler, so setTitleAndDetail styles
		// the armor list rather than the previous tab's.
		BtnNext.SetActive(true);
		BtnPlay1.SetActive(false);
		armorSection.SetActive(true);
		specialSection.SetActive(false);
		gunSection.SetActive(false);
		Constants.eventRegistrationString += ":Armor";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		disableDetails();
		currentActivePanel = StorePanels.Armor;
		setBtnStates();
		selectedArmor(PreferenceManager.getSelectedArmor());
	}

	/// <summary>
	/// Specials is the last tab OnNextPressed reaches, and here the next button is swapped for the
	/// first play button. No special is preselected, so the detail area stays blank until one is
	/// tapped.
	/// </summary>
	void btnShowSpecial()
	{
		BtnNext.SetActive(false);
		BtnPlay1.SetActive(true);
		specialSection.SetActive(true);
		armorSection.SetActive(false);
		gunSection.SetActive(false);
		disableDetails();
		currentActivePanel = StorePanels.Power;

		if (!PreferenceManager.getStoreTutorialShown() && OnSpecialsPressed != null)
		{
			OnSpecialsPressed();
		}

		Constants.eventRegistrationString += ":Special";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		txtBought.SetActive(false);
		setBtnStates();
	}

	/// <summary>
	/// Moving down hides the top visible button, advances gunPanelCounter and places buttons
	/// counter to counter+2 on rows 0 to 2. From counter 0 it hides button 0 and shows buttons 1, 2
	/// and 3 at Y -13, -121 and -230. The right arrow hides once the last button is shown, which
	/// keeps counter+2 inside the list. Moving up mirrors this: from counter 1 it hides button 3
	/// and refills rows 2, 1 and 0 with buttons 2, 1 and 0.
	/// </summary>
	void updateGunSelectPanel(bool isDown)
	{
		int k = 0;
		if (isDown)
		{
			activeGunButtons[0].SetActive(false);
			gunPanelCounter++;
			for (int i = gunPanelCounter; i < gunPanelCounter + GUNS_IN_VIEW; i++)
			{
				GunButtons[i].SetActive(true);
				activeGunButtons[k] = GunButtons[i];
				Vector3 tempPos = GunButtons[i].transform.localPosition;
				GunButtons[i].transform.localPosition = new Vector3(tempPos.x, gunPanelY[k++], tempPos.z);
			}
			// Checked after the loop, because the last button only becomes active once the window
			// reaches the end of the list.
			if (GunButtons[GunButtons.Length - 1].activeSelf)
			{
				btnRight.SetActive(false);
			}
			btnLeft.SetActive(true);
		}
		else
		{
			// Fills from the bottom row upward: k starts at 2 and counts down while i walks from
			// the window's last index to its first.
			k = 2;
			activeGunButtons[2].SetActive(false);
			gunPanelCounter--;
			for (int i = gunPanelCounter + GUNS_IN_VIEW - 1; i >= gunPanelCounter; i--)
			{
				GunButtons[i].SetActive(true);
				activeGunButtons[k] = GunButtons[i];
				Vector3 tempPos = GunButtons[i].transform.localPosition;
				GunButtons[i].transform.localPosition = new Vector3(tempPos.x, gunPanelY[k--], tempPos.z);
			}
			// The left arrow hides once the first button is visible again, which keeps the counter
			// from going below 0.
			if (GunButtons[0].activeSelf)
			{
				btnLeft.SetActive(false);
			}
			btnRight.SetActive(true);
		}
	}

	/// <summary>
	/// The same window logic for PowerButtons, reusing the gun row positions and the power arrows.
	/// </summary>
	void updatePowerPanel(bool isDown)
	{
		int k = 0;
		if (isDown)
		{
			activePowerButtons[0].SetActive(false);
			powerPanelCounter++;
			for (int i = powerPanelCounter; i < powerPanelCounter + POWERS_IN_VIEW; i++)
			{
				PowerButtons[i].SetActive(true);
				activePowerButtons[k] = PowerButtons[i];
				Vector3 tempPos = PowerButtons[i].transform.localPosition;
				PowerButtons[i].transform.localPosition = new Vector3(tempPos.x, gunPanelY[k++], tempPos.z);
			}

			if (PowerButtons[PowerButtons.Length - 1].activeSelf)
			{
				btnPowerRight.SetActive(false);
			}
			btnPowerLeft.SetActive(true);
		}
		else
		{
			k = 2;
			activePowerButtons[2].SetActive(false);
			powerPanelCounter--;
			for (int i = powerPanelCounter + POWERS_IN_VIEW - 1; i >= powerPanelCounter; i--)
			{
				PowerButtons[i].SetActive(true);
				activePowerButtons[k] = PowerButtons[i];
				Vector3 tempPos = PowerButtons[i].transform.localPosition;
				PowerButtons[i].transform.localPosition = new Vector3(tempPos.x, gunPanelY[k--], tempPos.z);
			}
			if (PowerButtons[0].activeSelf)
			{
				btnPowerLeft.SetActive(false);
			}
			btnPowerRight.SetActive(true);
		}
	}

	/// <summary>
	/// The same window logic for ArmorButtons, with the armor arrows and the shared row positions.
	/// </summary>
	void updateArmorPanel(bool isDown)
	{
		int k = 0;
		if (isDown)
		{
			activeAmorButtons[0].SetActive(false);
			armorPanelCounter++;
			for (int i = armorPanelCounter; i < armorPanelCounter + ARMOR_IN_VIEW; i++)
			{
				ArmorButtons[i].SetActive(true);
				activeAmorButtons[k] = ArmorButtons[i];
				Vector3 tempPos = ArmorButtons[i].transform.localPosition;
				ArmorButtons[i].transform.localPosition = new Vector3(tempPos.x, gunPanelY[k++], tempPos.z);
			}
			if (ArmorButtons[ArmorButtons.Length - 1].activeSelf)
			{
				btnArmorRight.SetActive(false);
			}
			btnArmorLeft.SetActive(true);
		}
		else
		{
			k = 2;
			activeAmorButtons[2].SetActive(false);
			armorPanelCounter--;
			for (int i = armorPanelCounter + ARMOR_IN_VIEW - 1; i >= armorPanelCounter; i--)
			{
				ArmorButtons[i].SetActive(true);
				activeAmorButtons[k] = ArmorButtons[i];
				Vector3 tempPos = ArmorButtons[i].transform.localPosition;
				ArmorButtons[i].transform.localPosition = new Vector3(tempPos.x, gunPanelY[k--], tempPos.z);
			}
			if (ArmorButtons[0].activeSelf)
			{
				btnArmorLeft.SetActive(false);
			}
			btnArmorRight.SetActive(true);
		}
	}


	/// <summary>
	/// For armor ids 1 to TOTAL_ARMOR, shows each lock icon while that armor is still locked.
	/// ArmorLocks must hold at least TOTAL_ARMOR entries.
	/// </summary>
	public void checkArmorUnlocked()
	{
		for (int i = 0; i < STATCONSTANTS.TOTAL_ARMOR; i++)
		{
			ArmorLocks[i].SetActive(!PreferenceManager.getIsArmorUnLocked(i + 1));
		}
	}

	/// <summary>
	/// Turns on only the saved armor's icon in ArmorSelected and turns off the rest.
	/// </summary>
	public void checkArmorSelected()
	{
		for (int i = 0; i < STATCONSTANTS.TOTAL_ARMOR; i++)
		{
			if (PreferenceManager.getSelectedArmor() == (i + 1))
			{
				ArmorSelected[i].SetActive(true);
			}
			else
			{
				ArmorSelected[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Armor has no upgrades, so an owned armor shows only the bought label. Buy, price, labels and
	/// the update button are hidden, and SelectedGun is set to -1 so OnUpdate's gun block stays
	/// idle.
	/// </summary>
	void armorBoughtStuff()
	{
		btnBuy.SetActive(false);
		ImagePricePanel.SetActive(false);
		CurrentTitle.gameObject.SetActive(false);
		NextTitle.gameObject.SetActive(false);
		
		UpdateBtn.gameObject.SetActive(false);
		SelectedGun = -1;
		txtBought.SetActive(true);
	}

	public void OnArmor1()
	{
		// The pattern for all nine armor handlers: set toBuy and SelectedArmor, show a first title
		// and log the armor, then branch. A locked armor shows its coin price and the buy button,
		// with blank current/next and the current label hidden. An owned armor is saved as the
		// selected armor and shown as bought.
		toBuy = ToBuy.Armor;
		SelectedArmor = 1;
		setTitleAndDetail("Armor 1", "Basic Armor", false);
		Constants.eventRegistrationString += ":Armor1";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);

		if (!PreferenceManager.getIsArmorUnLocked(SelectedArmor))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 1", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(SelectedArmor);
			setTitleAndDetail("Armor 1", "Basic Armor", false);

			armorBoughtStuff();
		}
	}

	public void OnArmor2()
	{
		toBuy = ToBuy.Armor;
		SelectedArmor = 2;
		setTitleAndDetail("Armor 2", "Light Armor", false);
		Constants.eventRegistrationString += ":Armor2";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsArmorUnLocked(SelectedArmor))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 2", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(SelectedArmor);
			setTitleAndDetail("Armor 2", "Light Armor", false);
			armorBoughtStuff();
		}
	}

	public void OnArmor3()
	{
		toBuy = ToBuy.Armor;
		SelectedArmor = 3;
		setTitleAndDetail("Armor 3", "Medium Armor", false);
		Constants.eventRegistrationString += ":Armor3";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsArmorUnLocked(SelectedArmor))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 3", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(SelectedArmor);
			setTitleAndDetail("Armor 3", "Medium Armor", false);
			armorBoughtStuff();
		}
	}

	public void OnArmor4()
	{
		toBuy = ToBuy.Armor;
		SelectedArmor = 4;
		setTitleAndDetail("Armor 4", "Heavy Armor", false);
		Constants.eventRegistrationString += ":Armor4";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsArmorUnLocked(SelectedArmor))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 4", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(SelectedArmor);
			setTitleAndDetail("Armor 4", "Heavy Armor", false);
			armorBoughtStuff();
		}
	}

	public void OnArmor5()
	{
		toBuy = ToBuy.Armor;
		SelectedArmor = 5;
		setTitleAndDetail("Armor 5", "Ultra-Heavy Armor", false);
		Constants.eventRegistrationString += ":Armor5";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		// Armors 5 to 9 check and save with their literal id, which equals SelectedArmor here.
		if (!PreferenceManager.getIsArmorUnLocked(5))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 5", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(5);
			setTitleAndDetail("Armor 5", "Heavy Armor", false);
			armorBoughtStuff();
		}
	}

	public void OnArmor6()
	{
		toBuy = ToBuy.Armor;
		SelectedArmor = 6;
		setTitleAndDetail("Armor 6", "Armor King", false);
		Constants.eventRegistrationString += ":Armor6";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsArmorUnLocked(6))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 6", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(6);
			setTitleAndDetail("Armor 6", "Armor King", false);
			armorBoughtStuff();
		}
	}

	public void OnArmor7()
	{
		toBuy = ToBuy.Armor;
		SelectedArmor = 7;
		setTitleAndDetail("Armor 7", "Armor Ace", false);
		Constants.eventRegistrationString += ":Armor7";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsArmorUnLocked(7))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 7", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(7);
			setTitleAndDetail("Armor 7", "Armor Ace", false);
			armorBoughtStuff();
		}
	}

	public void OnArmor8()
	{
		toBuy = ToBuy.Armor;
		SelectedArmor = 8;
		setTitleAndDetail("Armor 8", "Beast Armor", false);
		Constants.eventRegistrationString += ":Armor8";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsArmorUnLocked(8))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 8", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(8);
			setTitleAndDetail("Armor 8", "Beast Armor", false);
			armorBoughtStuff();
		}
	}

	public void OnArmor9()
	{
		toBuy = ToBuy.Armor;
		SelectedArmor = 9;
		setTitleAndDetail("Armor 9", "Legendary Armor", false);
		Constants.eventRegistrationString += ":Armor9";
		GAManager.Instance.LogDesignEvent(Constants.eventRegistrationString);
		if (!PreferenceManager.getIsArmorUnLocked(9))
		{
			btnBuy.SetActive(true);
			setTitleAndDetail("Armor 9", "Buy to Use", false);
			UpdateBtn.gameObject.SetActive(false);
			setPriceAndImage(COIN, STATCONSTANTS.armorCoinPrice[SelectedArmor - 1]);
			Next.text = Current.text = string.Empty;
			CurrentTitle.SetActive(false);
		}
		else
		{
			setArmorSelected(9);
			setTitleAndDetail("Armor 9", "Legendary Armor", false);
			armorBoughtStuff();
		}
	}

	// for temporary swipe to next
	void OnNextPressed()
	{
		// Advances tabs in the order guns, armor, specials. On specials it stays where it is.
		Debug.Log("CurrentState" + currentActivePanel);
		switch (currentActivePanel)
		{
			case StorePanels.Gun:
				btnShowArmor();
				break;

			case StorePanels.Armor:
				btnShowSpecial();
				break;

			case StorePanels.Power:
				// do nothing here
				break;
		}
	}
}
