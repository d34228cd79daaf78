/*
 * Starts an ad-tracking session in landscape orientation and connects callbacks from two Android
 * ad controllers to local handlers. If an AppTrackerAndroid module fails without caching, a
 * display ad is requested through AdControllerAndroid instead. That controller's loaded event sets
 * Constants.isShowingLeadbolt, and its closed, clicked and failed events clear it. The other
 * module callbacks only log.
 */
using UnityEngine;
using Apprentice.AppFireworks;

public class Ad : MonoBehaviour {

	private float xCentre= Screen.width/2;
	private float yCentre= Screen.height/2;

	// Use this for initialization
	void Start () {

		Screen.orientation = ScreenOrientation.Landscape;

		AppTrackerAndroid.startSession("YOUR_APPTRACKER_API_KEY");
        
        
		//init the event - refer to the documentation for different callbacks you can listen to
		AppTrackerAndroid.onModuleClosedEvent += onModuleClosedEvent;
		AppTrackerAndroid.onModuleFailedEvent += onModuleFailedEvent;
		AppTrackerAndroid.onModuleLoadedEvent += onModuleLoadedEvent;
		AppTrackerAndroid.onModuleCachedEvent += onModuleCachedEvent;

		//Register event listners
		AdControllerAndroid.onAdLoadedEvent += onAddShow;
		// Closed, clicked and failed all go to the same handler, so any of them marks the ad as no
		// longer showing.
		AdControllerAndroid.onAdClosedEvent += onAddClose;
		AdControllerAndroid.onAdClickedEvent += onAddClose;
		AdControllerAndroid.onAdFailedEvent += onAddClose;
	}

	private void onModuleFailedEvent (string placement ,string error , bool cache){

		Debug.Log("ModuleFailed - going to load Appfireworks:" + placement  + "," + error + "," +cache);
		


		// on fail create a new banner and show it
		if(cache == false){
			AdControllerAndroid.createAdWithSectionId("YOUR_SECTION_ID", AdControllerAndroid.TYPE_DISPLAY );
			AdControllerAndroid.loadAd();
   
		}
	}
	private void onAddShow()
	{
		Constants.isShowingLeadbolt = true;
		Debug.Log ("LEADBOLT:ADDSHOW");
	}
	private void onAddClose()
	{
		Constants.isShowingLeadbolt = false;
		Debug.Log ("LEADBOLT:ADDCLOSE");
	}

	private void onModuleLoadedEvent(string placement) {
		
		Debug.Log("ModuleShow - going to load Appfireworks:" + placement);
		
	}

	private void onModuleCachedEvent (string placement )
	{
		Debug.Log("ModuleCached - going to load Appfireworks:" + placement);
		

	}
	

	private void onModuleClosedEvent(string placement) {
		
		Debug.Log("ModuleClosed - going to load Appfireworks:" + placement);
		

		
	}

    


}
