using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mines power: deployMines lays one pooled mine at each of minePoints, resetPower takes
/// every mine still lying back to the pool.
/// </summary>
public class PowerMineScript : MonoBehaviour {

    public MineItemScript minePrefab;
    public Transform[] minePoints;

    private List<MineItemScript> deployedMines = new List<MineItemScript>();

    void Start()
    {
        ObjectPool.CreatePool<MineItemScript>(minePrefab, minePoints.Length);
    }

    public void deployMines()
    {
        setPowerDetails();
        for (int i = 0; i < minePoints.Length; i++)
        {
            MineItemScript mine = ObjectPool.Spawn<MineItemScript>(minePrefab, minePoints[i].position);
            mine.onSpawn(Constants.MINE_DAMAGE);
            deployedMines.Add(mine);
        }
    }

    public void resetPower()
    {
        for (int i = 0; i < deployedMines.Count; i++)
        {
            if (deployedMines[i].gameObject.activeSelf)
            {
                deployedMines[i].Recycle();
            }
        }
        deployedMines.Clear();
    }

    /// <summary>
    /// The mines' level is the one HudScript prices them by (the cash booster level): 12 or above
    /// gives MINES_LV3_DAMAGE, 6 to 11 MINES_LV2_DAMAGE, lower MINES_LV1_DAMAGE.
    /// </summary>
    void setPowerDetails()
    {
        int level = PreferenceManager.getCashBoosterLevel();

        if (level >= STATCONSTANTS.LV_POWER_ADVANCED)
        {
            Constants.MINE_DAMAGE = STATCONSTANTS.MINES_LV3_DAMAGE;
        }
        else if (level >= STATCONSTANTS.LV_POWER_INTERMEDIATE)
        {
            Constants.MINE_DAMAGE = STATCONSTANTS.MINES_LV2_DAMAGE;
        }
        else
        {
            Constants.MINE_DAMAGE = STATCONSTANTS.MINES_LV1_DAMAGE;
        }
    }
}
