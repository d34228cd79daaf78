/*
 * Bridges to an Android Java class to schedule or stop a notification service based on the game's
 * energy timer. On pause or quit, it passes the remaining energy time in milliseconds to appExit,
 * or a fixed negative value when 5 seconds or less remain. On resume, it calls StopService
 * instead. Only one tagged handler is kept alive across scene loads.
 */
using UnityEngine;

public class FuelPushServiceHandler : MonoBehaviour
{
	public static AndroidJavaObject fuelPushServiceApi;
	
	// Use this for initialization
	void Start()
	{
		// Only the first handler kept across scenes should survive; extra copies destroy
		// themselves and do nothing more.
		if (GameObject.FindGameObjectsWithTag("FuelServiceManager").Length > 1)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		// Attaches the current thread to the JVM before the first Java call in Start.
		AndroidJNI.AttachCurrentThread();
		
		AppExit(-5000);
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void AppExit(int timeToNotify)
	{
        // Each call opens its Java handles in using blocks, so they are disposed before the method
        // returns and nothing is held between calls.
        using (AndroidJavaClass playerActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject playerActivity = playerActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaClass fuelPushApi = new AndroidJavaClass("com.velmevo.fuelPushManager.MainActivity"))
        {
                fuelPushApi.CallStatic("appExit",timeToNotify,86400);
        }
	}
	
	public void AppResume()
	{
        using (AndroidJavaClass playerActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject playerActivity = playerActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaClass fuelPushApi = new AndroidJavaClass("com.velmevo.fuelPushManager.MainActivity"))
        {
                fuelPushApi.CallStatic("StopService");
        }
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			Debug.Log("EnergyTime"+ EnergyHandler.REMAINING_TIME_IN_SECONDS);
			if (EnergyHandler.REMAINING_TIME_IN_SECONDS > 5)
			{
				print("OnApplicationPAUSE.... Timer"+EnergyHandler.REMAINING_TIME_IN_SECONDS);
				// Seconds become milliseconds, so 12.5 seconds left sends 12500.
				AppExit( (int) (EnergyHandler.REMAINING_TIME_IN_SECONDS*1000) );
			}
			else
				AppExit(-2000);
		}
		else
		{
			print("OnApplicationRESUME.... Timer"+EnergyHandler.REMAINING_TIME_IN_SECONDS);
			print("OnApplicationResume");
			AppResume();
		}
	}
	
	void OnApplicationQuit()
	{
		AppExit((int) (EnergyHandler.REMAINING_TIME_IN_SECONDS*1000));
	}
}
