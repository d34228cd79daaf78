// Stand-in for the blur image effect: a component the game switches off; nothing draws.
using UnityEngine;

public class BlurEffect : MonoBehaviour { }
