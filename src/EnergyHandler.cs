/*
 * Tracks energy that refills from empty to MAX_ENERGY over 3000 seconds, both while the game runs
 * and while it is away. On Awake or resume, the seconds since the saved clock stamp add energy to
 * the stored value, capped at MAX_ENERGY. Update then adds each frame's real-time delta. Pause and
 * quit write the clock stamp and the current energy back to preferences.
 */
using UnityEngine;
using System;

public class EnergyHandler : MonoBehaviour {

	public const float MAX_ENERGY=100f;
	public const float ENERGY_PER_LEVEL=10;
	public const float TIME_PER_ONE_ENERGY= 30f;//Seconds

	//Vars
	private DateTime currentDate;
	private DateTime oldDate;
	private float prevSecElapsed;
	private float dtEstimated;
	private float previousRealTime;
	private float currentEnergy;
	/// <summary>
	/// 60*50 = 3000 seconds for a full refill, which is 30 seconds per energy point, matching
	/// TIME_PER_ONE_ENERGY.
	/// </summary>
	private float MAX_SEC_TO_REFILL_ENERGY=60*50;
	public static float REMAINING_TIME_IN_SECONDS=0;


	public static EnergyHandler Instance { get; private set; }
	
	void Awake()
	{
		Instance=this;
		// Loads the saved energy plus the time spent away at start, through the same path a resume
		// takes.
		OnApplicationPause(false);
	}

	public static EnergyHandler GetInstance(){
		if (Instance == null) {
			// AddComponent runs Awake at once, which already sets Instance, so the returned object
			// is the new one.
			Instance=new GameObject("EnergyHandler").AddComponent<EnergyHandler>();
		}
		return Instance;
	}

	void OnApplicationQuit(){
		saveTime ();
		saveEnergy ();
	}

	void OnApplicationPause(bool flag){
		if (flag) {
			saveTime ();
			saveEnergy ();
		} 
		else {
			readStartingTime();
			setStartingEnergy();
			// The time away is now in the saved energy: the saved time moves to now so that a
			// second call adds nothing again, and the real-time clock that ran during the pause
			// is not counted again by Update.
			saveTime();
			previousRealTime = Time.realtimeSinceStartup;
		}
	}

	void Update(){
		dtEstimated = Time.realtimeSinceStartup - previousRealTime;
		previousRealTime = Time.realtimeSinceStartup;
		// Real time is used, so refilling goes on while the time scale is zero. Example: a 0.5 s
		// frame adds 0.5/3000*100, about 0.0167 energy.
		currentEnergy = currentEnergy + ( (dtEstimated)/(MAX_SEC_TO_REFILL_ENERGY) ) * MAX_ENERGY;
		currentEnergy = (currentEnergy>=MAX_ENERGY)?MAX_ENERGY:currentEnergy;
		// Remaining seconds are the missing energy times 30; at 90 energy this gives 300.
		REMAINING_TIME_IN_SECONDS=(MAX_ENERGY-currentEnergy)*TIME_PER_ONE_ENERGY;
	}

	void setStartingEnergy(){
		float addedByTime=0;
		if (prevSecElapsed >= MAX_SEC_TO_REFILL_ENERGY) {
			addedByTime=MAX_ENERGY;
		}
		else{
			// Example: 600 seconds away adds 600/3000*100 = 20 energy.
			addedByTime=( prevSecElapsed/(MAX_SEC_TO_REFILL_ENERGY) ) * MAX_ENERGY ;
		}
		float energyTotal=PreferenceManager.getEnergy()+ addedByTime;
		energyTotal=(energyTotal>=MAX_ENERGY)?MAX_ENERGY:energyTotal;
		PreferenceManager.setEnergy(energyTotal);
		currentEnergy=energyTotal;
	}

	public void fillFullEnergy(){
		currentEnergy=MAX_ENERGY;
		PreferenceManager.setEnergy (currentEnergy);
	}

	public void saveEnergy(){
		PreferenceManager.setEnergy (currentEnergy);
	}

	public void consumeEnergyForLevel(){
		currentEnergy=currentEnergy-ENERGY_PER_LEVEL;
		PreferenceManager.setEnergy (currentEnergy);
	}

	public bool isEnergyAvailable(){
		return (currentEnergy >= ENERGY_PER_LEVEL);
	}

	public float getEnergyInPercent(){
		return (currentEnergy/MAX_ENERGY);
	}

	private void readStartingTime(){
		currentDate=System.DateTime.Now;
		// With no stamp saved, the default is now, so the elapsed time comes out near zero.
		long savedTime = Convert.ToInt64(PlayerPrefs.GetString("sysString",System.DateTime.Now.ToBinary().ToString()));
		DateTime OldDate = DateTime.FromBinary (savedTime);
		TimeSpan difference = currentDate.Subtract (OldDate);
		prevSecElapsed = (float) difference.TotalSeconds;
	}

	private void saveTime(){
		PlayerPrefs.SetString("sysString",System.DateTime.Now.ToBinary().ToString());
	}


}
