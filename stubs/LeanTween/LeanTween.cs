// Stand-in for the LeanTween tweening asset (LeanTween, LTDescr, LeanTweenType): the tweens the game starts, run over frames by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

// Every ease runs linear here.
public enum LeanTweenType { linear, easeInOutSine, easeOutBack }

public class LTDescr
{
	internal enum Prop { Position, LocalPosition, Euler, LocalEuler, Scale }

	internal GameObject target;
	internal Prop prop;
	internal int axis = -1; // -1: the whole vector, else the one component tweened
	internal Vector3 from, to;
	internal float time, passed, delay;
	internal bool started, unscaled, pingPong;
	internal int loops; // 0: play once, -1: forever
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType easeType) { return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setLoopPingPong() { pingPong = true; loops = -1; return this; }
	public LTDescr setRepeat(int repeat) { loops = repeat; return this; }
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) { unscaled = useEstimatedTime; return this; }

	// Moves the tween on by dt seconds; false once it has ended.
	internal bool Advance(float dt)
	{
		if (delay > 0f) {
			delay -= dt;
			if (delay > 0f) return true;
			dt = -delay;
			delay = 0f;
		}
		if (!started) Begin();
		passed += dt;
		if (passed < time) {
			Apply(passed / time);
			return true;
		}
		Apply(1f);
		if (loops != 0) {
			if (loops > 0) loops--;
			passed = time > 0f ? passed % time : 0f;
			if (pingPong) { Vector3 t = from; from = to; to = t; }
			return true;
		}
		if (onComplete != null) onComplete();
		return false;
	}

	// The start value is read when the tween starts (after its delay).
	void Begin()
	{
		started = true;
		Vector3 cur = Get();
		if (axis >= 0) to = With(cur, axis, Comp(to, axis));
		from = cur;
		if (prop == Prop.LocalEuler) {
			from.x = to.x - Wrap(to.x - from.x);
			from.y = to.y - Wrap(to.y - from.y);
			from.z = to.z - Wrap(to.z - from.z);
		}
	}

	void Apply(float ratio)
	{
		Vector3 v = from + (to - from) * ratio;
		// One axis of a position or scale: the other axes stay as they are now.
		if (axis >= 0 && prop != Prop.Euler) v = With(Get(), axis, Comp(v, axis));
		Transform t = target.transform;
		switch (prop) {
		case Prop.Position: t.position = v; break;
		case Prop.LocalPosition: t.localPosition = v; break;
		case Prop.Euler: t.eulerAngles = v; break;
		case Prop.LocalEuler: t.localEulerAngles = v; break;
		default: t.localScale = v; break;
		}
	}

	Vector3 Get()
	{
		Transform t = target.transform;
		switch (prop) {
		case Prop.Position: return t.position;
		case Prop.LocalPosition: return t.localPosition;
		case Prop.Euler: return t.eulerAngles;
		case Prop.LocalEuler: return t.localEulerAngles;
		default: return t.localScale;
		}
	}

	static float Wrap(float d)
	{
		d %= 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static float Comp(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

	static Vector3 With(Vector3 v, int i, float f)
	{
		if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f;
		return v;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Prop.Position, -1, to, time); }
	public static LTDescr moveX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Prop.Position, 0, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Prop.Position, 1, new Vector3(0f, to, 0f), time); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Prop.LocalPosition, -1, to, time); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Prop.LocalPosition, 0, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Prop.LocalPosition, 1, new Vector3(0f, to, 0f), time); }
	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Prop.LocalPosition, 2, new Vector3(0f, 0f, to), time); }
	public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Prop.Euler, 1, new Vector3(0f, to, 0f), time); }
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Prop.Euler, 2, new Vector3(0f, 0f, to), time); }
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Prop.LocalEuler, -1, to, time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Prop.Scale, -1, to, time); }
	public static LTDescr scaleX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Prop.Scale, 0, new Vector3(to, 0f, 0f), time); }

	static LTDescr Add(GameObject gameObject, LTDescr.Prop prop, int axis, Vector3 to, float time)
	{
		// Engine.Reset or a destroy takes the runner away: make a new one.
		if (runner == null) {
			GameObject go = new GameObject("LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		LTDescr d = new LTDescr { target = gameObject, prop = prop, axis = axis, to = to, time = time };
		tweens.Add(d);
		return d;
	}

	internal static void Update()
	{
		foreach (LTDescr d in tweens.ToArray()) {
			// A tween whose object was destroyed is dropped.
			if (d.target == null || !d.Advance(d.unscaled ? Time.unscaledDeltaTime : Time.deltaTime))
				tweens.Remove(d);
		}
	}
}

class LeanTweenRunner : MonoBehaviour
{
	void Update() { LeanTween.Update(); }
}
