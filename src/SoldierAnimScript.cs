using UnityEngine;

/// <summary>
/// Drives a soldier's Animator through its integer "State" parameter. The values follow the
/// soldiers' own calls (EnemySoldierScript sets 1 to fire, 2 on death and 4 after a shot, where
/// EnemyCommandoScript sets FIREIN, DIE and IDLE), not the numbering listed in ANIMSTATES.
/// </summary>
public class SoldierAnimScript : MonoBehaviour {

    public enum SoldierStates {
        FIREIN  = 1,
        DIE     = 2,
        IDLE    = 4
    }

    public Animator animator;

    public void setAnimState(SoldierStates pState)
    {
        setAnimState((int)pState);
    }

    public void setAnimState(int pState)
    {
        animator.SetInteger("State", pState);
    }
}
