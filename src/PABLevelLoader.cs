/*
 * Reads route points for soldier, vehicle and air units from a child hierarchy. Awake loads level
 * 1. load finds the Level_N child, its PlayerPosition and its Soldier, Vehicle and Copter groups,
 * and turns each group into a list of PABDO start and end pairs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One route, given as a start and end position, serialisable so Unity can store it.
/// </summary>
[System.Serializable]
public class PABDO {
    [SerializeField]
    public Vector3 startPos;
    [SerializeField]
    public Vector3 endPos;

    public PABDO(Vector3 pStartPos, Vector3 pEndPos)
    {
        startPos = pStartPos;
        endPos = pEndPos;

    }
    public void printData()
    {
        Debug.LogError("Start : " + startPos);
        Debug.LogError("End : " + endPos);
    }
}

public class PABLevelLoader : MonoBehaviour
{
    private List<PABDO> SoldierPoints, VehiclePoints, AirPoints;
    private Transform currentPlayerPosition;

    void Awake()
    {
        load(1);
    }

	public void load(int levelPosition)
    {
        Transform levelPoints =  transform.FindChild("Level_" + levelPosition);

        currentPlayerPosition = levelPoints.Find("PlayerPosition");

        Transform soldier = levelPoints.FindChild("Soldier");
        Transform vehicle = levelPoints.FindChild("Vehicle");
        Transform air =     levelPoints.FindChild("Copter");

        savePoints(soldier, ref SoldierPoints);
        savePoints(vehicle, ref VehiclePoints);
        savePoints(air, ref AirPoints);

    }

    private void savePoints(Transform type, ref List<PABDO> list)
    {
        Transform start = type.FindChild("Start");
        Transform end = type.FindChild("End");

        // The point count comes from Start's children. Start/pN is paired with End/pN, so both
        // groups need matching p1..pN names.
        int count = start.childCount;

        list = new List<PABDO>();

        for (int i = 0; i < count; i++)
        {
            Vector3 startPoint = start.FindChild("p" + (i + 1)).position;
            Vector3 endPoint = end.FindChild("p" + (i + 1)).position;

            PABDO pDO = new PABDO(startPoint, endPoint);

            list.Add(pDO);
        }
    }
}
