/*
 * Holds game-balance constants for enemy generation and levels, plus two global enemy counters.
 * Unit ids appear both as int constants and as the UnitId enum with the same values, so code can
 * cast between them; Constants aliases the int ids as TROOPER_1 and the rest. Constants.reset
 * clears g_enemiesKilled but leaves g_enemyUnitsRemaining unchanged.
 */
using UnityEngine;

public class LMC  {

    // To get time
    public const float TIME_INTERVAL_CONSTANT = 0.01f;

    // Complete Level time
    public const float LEVEL_TOTAL_TIME = 60f;


    // Enemy Generation Time Constants
    public const int ENEMY_INTERVAL_MIN = 300;
    public const int ENEMY_INTERVAL_MAX = 550;

    public const float LEVEL_COMPLETION_DELAY = 0.5f;



    public const int BASE_ENEMY_UNITS_T1    = 13;
    public const float BASE_HEALTH_ENEMY_T1 = 10f;
    public const int SQUAD_BASE_SIZE_T1     = 5;

    public const int BASE_ENEMY_UNITS_T4    = 3;
    public const float BASE_HEALTH_ENEMY_T4 = 20f;
    public const int SQUAD_BASE_SIZE_T4     = 1;
    public const int BASE_LEVEL_ENEMY_T4    = 2;

    public const int BASE_ENEMY_UNITS_T3    = 1;
    public const float BASE_HEALTH_ENEMY_T3 = 60f;
    public const int SQUAD_BASE_SIZE_T3     = 1;
    public const int BASE_LEVEL_ENEMY_T3    = 4;

    public const int BASE_ENEMY_UNITS_T2    = 1;
    public const float BASE_HEALTH_ENEMY_T2 = 100f;
    public const int SQUAD_BASE_SIZE_T2     = 1;
    public const int BASE_LEVEL_ENEMY_T2    = 7;


    

    public const int ENEMY_UNIT_ROTATION        = 4;
    public const int ENEMY_COMPLETE_CYCLE       = 100;
    public const int ENEMY_SQUAD_CYCLE          = 20;
    public const float RANDOM_SPACE             = 1000.0f;

    // Boss Size
    public const float BASE_HEALTH_ENEMY_BOSS   = 400f;

    /// <summary>
    /// Cleared to 0 by Constants.reset at the start of each game.
    /// </summary>
    public static int g_enemiesKilled = 0;


    // Integer Ids
    public const int SOLDIER = 0;
    public const int ROCKET = 1;
    public const int MG_JEEP = 2;
    public const int ROCKET_JEEP = 3;
    public const int COPTER = 4;
    public const int TANK = 5;
    public const int PLANE = 6;
    public const int BOSS = 7;
    /// <summary>
    /// The squad id is -1, outside the 0 to 7 range of single units, so it cannot collide with a
    /// unit id.
    /// </summary>
    public const int SQUAD = -1;

    /// <summary>
    /// Not cleared by Constants.reset; it keeps its value until some other code sets it.
    /// </summary>
    public static int g_enemyUnitsRemaining = 0;


    public enum UnitId {
        SOLDIER = 0,
        ROCKET = 1,
        MG_JEEP = 2,
        ROCKET_JEEP = 3,
        COPTER = 4,
        TANK = 5,
        PLANE = 6,
        BOSS = 7,
        SQUAD = -1
    }
}
