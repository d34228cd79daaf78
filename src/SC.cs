using UnityEngine;

public class SC {


    // Health
    public const int INITIAL_HEALTH 		= 100;
    public const int HEALTH_STEP 			= 10;
    public const int HEALTH_BASE_COST 		= 50;
    public const int HEALTH_STEP_COST 		= 50;


    // Power
    public const int INITIAL_POWER 			= 100;
    public const int POWER_STEP 			= 2;
    public const int POWER_BASE_COST 		= 10;
    public const int POWER_STEP_COST 		= 10;

    public const int MEDKIT_COST 		    = 5;
    


    // Cash / Coins Accquisition Booster
    public const int BASE_PRICE_AIRSTRIKE 	= 7; //price of Airsrike bomb to buy
    public const int BASE_PRICE_CASHBOOSTER	= 2;
	
	
	// XPBooster
    public const int BASE_PRICE_XPBOOSTER	= 1;
    public const int BASE_ATTACK_BOOSTER    = 1; // attack rate base lv = 1
    

	//Weapon And Attack Power For Guns
     public const int PRICE_STEPPING_POWER_PRIMARY  = 2; // Basic power gun price for every Lv.
     public const int PRICE_STEPPING_POWER_INTERMEDIATE  = 3; // Basic power gun price for every Lv.
     public const int PRICE_STEPPING_POWER_ADVANCED  = 4; // Basic power gun price for every Lv.


    // Special Power
    public const int P_LEVEL_1  = 1;
    public const int P_LEVEL_2  = 6;
    public const int P_LEVEL_3  = 12;

    public const int SPECIAL_POWER_STEP     = 1;
}
