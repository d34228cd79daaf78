/*
 * Integer animation-state ids for soldier units; only running, fire and death have constants.
 */
using UnityEngine;

public class ANIMSTATES {

    //0 - Idle
    //1 - Run
    //2 - Fire
    //3 - Death
    //4 - Taunt

    public static class SOLDIER {

        public const int RUNNING     = 1;
        public const int FIRE        = 2;
        public const int DEATH       = 3;

    }


}
