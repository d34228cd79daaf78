// Stand-in for the Unity engine's MonoBehaviour (coroutines, Invoke) and its yield instructions; the engine loop runs them.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, isOn;

		internal override void EnabledChanged() { Engine.Refresh(this); }

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutine(this, methodName, value); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
	}

	public class YieldInstruction { }

	// Resumes once this many seconds of scaled time have passed.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string name;
		internal bool done;
		internal object wait;   // what the routine last yielded
		internal int frame;     // the first frame it may resume in
		internal double until;  // for WaitForSeconds
	}

	// A scene load in progress (Application.LoadLevelAsync).
	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal int frames;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}
