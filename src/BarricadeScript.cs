/*
 * Turns a remaining-health fraction into one thrown barricade piece, and resets every piece when
 * the barrier is rebuilt.
 */
using UnityEngine;

public class BarricadeScript : MonoBehaviour {

    public BarricadePiece[] pieces;

	void Awake()
    {

    }
    /// <summary>
    /// Each 0.2 band below 0.8 picks one piece, with higher indices for lower values. For example,
    /// 0.5 picks index 1 and 0 or less picks 4, while 0.8 and above throws nothing. pieces needs at
    /// least five entries.
    /// </summary>
    public void breakPiece(float percentage)
    {
        if (percentage <= 0)
        {
            disablePiece(4);
        }
        else if(percentage < 0.2f)
        {
            disablePiece(3);
        }
        else if (percentage < 0.4f)
        {
            disablePiece(2);
        }
        else if (percentage < 0.6f)
        {
            disablePiece(1);
        }
        else if (percentage < 0.8f)
        {
            disablePiece(0);
        }
    }

    void disablePiece(int id)
    {
        if (!pieces[id].Animating)
        {
            pieces[id].throwPiece();
        }
    }

    public void resetBarrier()
    {
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i].reset();
        }
    }
}
