// Stand-in for the FingerGestures touch asset (FingerGestures, DragRecognizer, DragGesture): the types the game names; no gestures are recognised.
using UnityEngine;

public class FingerGestures
{
	public enum SwipeDirection { }
}

public class DragRecognizer : MonoBehaviour { }

public class DragGesture
{
	public Vector2 DeltaMove;
}
