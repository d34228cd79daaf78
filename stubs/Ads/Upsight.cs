// Stand-in for the Upsight ads manager component: the type the game looks up; it does nothing.
using UnityEngine;

public class UpsightAdmanager : MonoBehaviour { }
