using UnityEngine;

/// <summary>
/// Drives a soldier's Animator through its integer "State" parameter. The values follow the
/// soldiers' own calls (FIREIN 1 to fire, DIE 2 on death, IDLE 4 after a shot), not the numbering
/// listed in ANIMSTATES.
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
        animator.SetInteger("State", (int)pState);
    }
}
