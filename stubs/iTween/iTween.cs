// Stand-in for the iTween tweening asset: MoveTo with a Hash of arguments, run by a component on the moved object, and Stop.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Every ease runs linear here.
	public enum EaseType { linear }

	static readonly List<iTween> running = new List<iTween>();

	Vector3 from, to;
	float time, passed;
	bool isLocal, stopped;
	string onComplete;
	GameObject onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// Keys read: position, time, islocal, oncomplete, oncompletetarget (the moved object if absent).
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.time = args.Contains("time") ? (float)args["time"] : 1f;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		running.Add(tween);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in running.ToArray()) {
			if (tween == null || tween.gameObject == target) tween.End();
		}
	}

	void Update()
	{
		if (stopped) return;
		passed += Time.deltaTime;
		float ratio = time > 0f && passed < time ? passed / time : 1f;
		Vector3 v = from + (to - from) * ratio;
		if (isLocal) transform.localPosition = v; else transform.position = v;
		if (ratio < 1f) return;
		End();
		if (onComplete != null) onCompleteTarget.SendMessage(onComplete);
	}

	void End()
	{
		stopped = true;
		running.Remove(this);
		if (this != null) Destroy(this);
	}
}
