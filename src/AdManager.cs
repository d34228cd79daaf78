/*
 * Holds the game's ad and promotion settings and the static helpers that screens call to load and
 * show ads, log analytics events and offer in-app packs. The load and show calls use the shared
 * MoPubManager.INTERSTITIAL_AD_STATE. A load request goes out only when that state is neither
 * Loading nor Loaded, and it then sets Loading. A show happens only when the state is Loaded, and
 * it then sets Shown. Nothing here sets Loaded, so a show has an effect only after other code has
 * moved the state there. Placement content goes to a component found by tag each time, and the
 * offer helper maps a needed amount to a pack ID.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using GameAnalyticsSDK;


public class AdManager 
{

    /// <summary>
    /// PlayerPrefs key behind AD_COUNT, so that count persists between launches, while
    /// AD_COUNT_SESSION is a plain static that starts at 0 each run.
    /// </summary>
    public const string AD_COUNT_PREFERENCE = "AD_COUNT_PREFERENCE";
	public static  int AD_COUNT_SESSION=0;
	public const int SKIP_AD_TILL = 0;

  
	/// <summary>
	/// Reads and writes PlayerPrefs on every access with no caching, and returns 0 when the key has
	/// never been set.
	/// </summary>
	public static int AD_COUNT
    {
        get { return PlayerPrefs.GetInt(AD_COUNT_PREFERENCE, 0); }
        set { PlayerPrefs.SetInt(AD_COUNT_PREFERENCE, value); }
    }


    public const string PACKAGE_NAME = "com.mountain.sniper.shooting.commandoe";
	public const string TAPJOY_APP_SECRET_KEY = "YOUR_TAPJOY_APP_SECRET_KEY";
    public const string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";

    
	//PROMOTION STUFFS
	public const string FB_LIKE = "https://www.facebook.com";
	
	//ADD CHARTBOOST STUFF
	public const string CB_APPID = "YOUR_CHARTBOOST_APP_ID";
	public const string CB_APPSIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";

	public const string AFW_API_KEY = "YOUR_AFW_API_KEY";

    public const string LB_INTERSTITIAL_ID = "YOUR_LEADBOLT_INTERSTITIAL_ID";

	#region MoPub 
    public const string PH_GAMELAUNCH     = "game_launch";
    public const string PH_GAMERESUME     = "game_resume";
    public const string PH_LEVELCOMPLETE  = "level_complete";
    public const string PH_STOREOPEN      = "store_open";
    public const string PH_MAINMENU       = "main_menu";
    #endregion

    #region Admob

    public const string AdMob_BannerAd = "YOUR_ADMOB_BANNER_ID";
    public const string AdMob_AllInterstitial = "YOUR_ADMOB_INTERSTITIAL_ID";
    #endregion
    private static BannerView bannerView;
    private static InterstitialAd interstitial;
    #region admob ids (default admob ids)

    #endregion

    public static bool Islaunched = false;
    public static bool isRateUsShowing = false;
	
	#region admob store ids
	#endregion
    #region admob ad's ids (App ids)

    #endregion
	
    #region admob platform ids
    public const int P_ANDROID = 0;
    public const int P_AMAZON = 1;
    #endregion

	#region RevMob ids
    public const int PLATFORM = 0;
    #endregion
	
	#region MoPub ids
    
	public const string MP_AllInterstitial = "YOUR_MOPUB_INTERSTITIAL_ID";
    public const string MP_VIDEO           = "YOUR_MOPUB_VIDEO_ID";

	#endregion
	
	
	#region Temp
	public static bool TAPJOY_INIT;
	public static bool areAdsInit;
    public static bool isBannerLoaded;
    public static bool isAdmobCalled;
    public static bool areAdsInitialized;
	
	#endregion
	
	
    public static bool isExitPressed;

    public static bool showInterstatialWhenLoaded = false;

    /// <summary>
    /// The connect request is made only while ads are not removed, so with ads removed nothing is
    /// initialised.
    /// </summary>
    public static void initTapJoy()
    {
        if (!PreferenceManager.AdsRemoved)
        {
            TapjoyPlugin.RequestTapjoyConnect(TAPJOY_APP_ID, TAPJOY_APP_SECRET_KEY);
        }
    }

    public static string GA_GameplayTutorial_String = string.Empty;
	
	/// <summary>
	/// Takes a placement tag such as PH_LEVELCOMPLETE or PH_MAINMENU and hands it to the component
	/// returned by upSightAdmanager.
	/// </summary>
	public static void ShowPHContent(string tag)
	{
		upSightAdmanager.ShowContent(tag);
	}

	/// <summary>
	/// Searches the scene on every access rather than caching. It needs an active object tagged
	/// UpsightManager that carries an UpsightAdmanager component, otherwise the GetComponent call
	/// on the null result throws.
	/// </summary>
	public static UpsightAdmanager upSightAdmanager
	{
		get
		{
			return GameObject.FindGameObjectWithTag("UpsightManager").GetComponent<UpsightAdmanager>();
		}
	}

    /// <summary>
    /// Guards against duplicate requests: a request already Loading or Loaded is left alone, and
    /// only the log line runs.
    /// </summary>
    private static void LoadMopubInterstitial()
    {
        Debug.Log("AD_LOG: ADManager.LoadMopubInterstitial");
        if (MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.Loading && MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.Loaded)
        {
            Debug.Log("AD_LOG: Loading Interstitial. Ad State: "+ MoPubManager.INTERSTITIAL_AD_STATE);
            MoPubAndroid.requestInterstitialAd(AdManager.MP_AllInterstitial,string.Empty);
            // Set immediately after the request, so a second call before the result arrives sees
            // Loading and is ignored.
            MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.Loading;
        }
        else
        {
            Debug.Log("AD_LOG: Interstitial is already laoded. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
        }
    }

    /// <summary>
    /// Shares the interstitial state with LoadMopubInterstitial, so a pending or loaded
    /// interstitial also blocks this request, and the other way round.
    /// </summary>
    private static void LoadMopubVideo()
    {
        Debug.Log("AD_LOG: ADManager.LoadMopubVideo");
        if (MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.Loading && MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.Loaded)
        {
            Debug.Log("AD_LOG: Loading Interstitial. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
            MoPubAndroid.requestInterstitialAd(AdManager.MP_VIDEO, string.Empty);
            MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.Loading;
        }
        else
        {
            Debug.Log("AD_LOG: Interstitial is already laoded. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
        }
    }

    /// <summary>
    /// After showing, the state moves to Shown, which lets the next LoadMopub call request again.
    /// In any state other than Loaded, only the log line runs.
    /// </summary>
    private static void ShowMopubContent()
    {
        Debug.Log("AD_LOG: ADManager.ShowMopubContent");
        if (MoPubManager.INTERSTITIAL_AD_STATE == MoPubManager.INTERSTITIAL_STATES.Loaded)
        {
            MoPubAndroid.showInterstitialAd(AdManager.MP_AllInterstitial);
            MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.Shown;
        }
        else
        {
            Debug.Log("AD_LOG: Ad is not ready. Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);            
        }
    }

    /// <summary>
    /// Public entry point used by the results and retry screens. LoadMopub has to have run, and the
    /// state has to have reached Loaded, for this to display anything.
    /// </summary>
    public static void ShowMopub()
    {
        Debug.Log("AD_LOG: ADManager.ShowMopub");
        ShowMopubContent();
    }

    public static void LoadMopub()
    {
        Debug.Log("AD_LOG: ADManager.LoadMopub -> LoadMopubInterstitial");
        LoadMopubInterstitial();
    }

    public static void showLeadBolt()
    {
        
    }

    public static void loadLeadBolt()
    {

    }

    public static void closeLeadBolt()
    {

    }

    #region admob_banner
    /// <summary>
    /// Banner event handlers. Each one only logs, and the failure handler adds the message supplied
    /// with the event.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
		Debug.Log("HandleAdLoaded event received.");	
    }
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
		Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);	
    }
    public void HandleAdOpened(object sender, EventArgs args)
    {
		Debug.Log("HandleAdOpened event received");	
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
		Debug.Log("HandleAdClosing event received");	
    }
    public void HandleAdClosed(object sender, EventArgs args)
    {
		Debug.Log("HandleAdClosed event received");	
    }
    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
		Debug.Log("HandleAdLeftApplication event received");	
    }
    #endregion

    #region admob_interstitial
    /// <summary>
    /// Interstitial event handlers. Like the banner ones, they log and change no state.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
		Debug.Log("HandleInterstitialLoaded event received.");	
    }
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
		Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);	
    }
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
		Debug.Log("HandleInterstitialOpened event received");	
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
		Debug.Log("HandleInterstitialClosing event received");	
    }
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
		Debug.Log("HandleInterstitialClosed event received");	
    }
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
		Debug.Log("HandleInterstitialLeftApplication event received");	
    }
    #endregion




    #region Offers
    /// <summary>
    /// Sends the event straight to GameAnalytics, unlike the other callers, which go through the
    /// GAManager singleton.
    /// </summary>
    public static void LogGAEvent(string eventString)
    {
            GameAnalytics.NewDesignEvent(eventString);
    }

	/// <summary>
	/// Picks the first pack whose quantity covers pNeeded, or the last pack if none does. With
	/// quantities {100, 500, 1000}, a need of 300 gives 500 and a need of 5000 gives 1000. The
	/// quantity and in-app ID arrays must share indices, and an empty array leaves packIndex at -1.
	/// </summary>
	public static void showClosestOffer(bool isCoin,int pNeeded)
	{
		// -1 means no pack has matched yet. The fallback after each scan replaces it with the last
		// index.
		int packIndex = -1;
		if(isCoin)
		{
			// Linear scan in array order, so if the quantities were not ascending, the first
			// sufficient pack in order would win rather than the smallest.
			for(int pack=0;pack<InAppHandler.CoinsQuantityArray.Length;pack++)
			{
				int quantity = InAppHandler.CoinsQuantityArray[pack];
				if(quantity>=pNeeded)
				{
					packIndex = pack;
					break;
				}
				
			}
			if(packIndex==-1)
			{
				packIndex = InAppHandler.CoinsQuantityArray.Length - 1; 
			}
		Debug.Log("Showing Coin Offer "+ InAppHandler.CoinsQuantityArray[packIndex]+"\t Required Were "+ pNeeded);
		InAppHandler.showCustomInApp(InAppHandler.CoinsInAppIDArray[packIndex]);
        // Only the coin branch extends promoString and logs it. Choosing the 500 pack appends
        // ":BuyCoins500" to the existing chain.
        Constants.promoString = Constants.promoString + ":BuyCoins" + InAppHandler.CoinsQuantityArray[packIndex].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.promoString);

		// Ends the coin path so it never falls through into the cash search below.
		return;
		}
		
		// The cash path repeats the coin search over CashQuantityArray and CashInAppIDArray, but
		// it adds nothing to promoString and logs no analytics event.
		for(int pack=0;pack<InAppHandler.CashQuantityArray.Length;pack++)
		{
			int quantity = InAppHandler.CashQuantityArray[pack];
			if(quantity>=pNeeded)
			{
				packIndex = pack;
				break;
			}
			
		}
		if(packIndex==-1)
			{
				packIndex = InAppHandler.CashQuantityArray.Length - 1; 
			}
		Debug.Log("Showing Cash Offer "+ InAppHandler.CashQuantityArray[packIndex]+"\t Required Were "+pNeeded);
		InAppHandler.showCustomInApp(InAppHandler.CashInAppIDArray[packIndex]);
	}

	#endregion
}
