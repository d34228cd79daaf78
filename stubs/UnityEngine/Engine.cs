// Stand-in only (no Unity counterpart): the engine's loop that the host drives: frames, script callbacks, coroutines, invokes, physics checks and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Set by the host: builds the named scene's objects.
		public static Action<string> SceneLoader;
		// Set by Application.Quit(); the host exits when it sees it.
		public static bool Quitting;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingAsync;
		static bool loading, endOfFrame;

		internal sealed class InvokeCall
		{
			public MonoBehaviour owner;
			public string name;
			public double time;
			public bool done;
		}

		public static IEnumerable<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		// One frame.
		public static void Step(float seconds)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.real += seconds;

			StartPending();
			if (Time.deltaTime > 0f) Resume(typeof(WaitForFixedUpdate));
			ForEach("Update");
			Resume(null);
			RunInvokes();
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed) continue;
				if (c is NavMeshAgent) ((NavMeshAgent)c).Move();
				else if (c is Rigidbody) ((Rigidbody)c).Move();
			}
			Physics.CheckTriggers();
			ForEach("LateUpdate");
			ForEach("OnGUI");
			endOfFrame = true;
			Resume(typeof(WaitForEndOfFrame));
			endOfFrame = false;
			DestroyDoomed();
			AdvanceLoads();
			coroutines.RemoveAll(c => c.done);
			Input.keys.Clear();
			Input.mouseDown = false;
		}

		// Loads a scene now: every object not kept by DontDestroyOnLoad is destroyed, then the host builds the
		// scene; Awake/OnEnable of its scripts run once it is built.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && (object)go.transform.m_Parent == null && !go.kept) Kill(go, true);
			Sweep();
			Application.loadedLevelName = name;
			loading = true;
			try { if (SceneLoader != null) SceneLoader(name); }
			finally { loading = false; }
			foreach (Component c in components.ToArray()) Refresh(c as MonoBehaviour);
		}

		// For tests: drops every object without callbacks and puts time, input and loads back to the start.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.comps) c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			Physics.contacts.Clear();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			pendingLevel = null;
			pendingAsync = null;
			loading = Quitting = false;
			Time.now = Time.real = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Input.keys.Clear();
			Input.mouseDown = false;
			Input.mousePosition = Vector3.zero;
			Application.loadedLevelName = "";
		}

		// Input.GetKeyDown(key) is true during the next Step.
		public static void PressKey(KeyCode key) { Input.keys.Add(key); }
		// The mouse position stays; a button press lasts for the next Step.
		public static void SetMouse(Vector3 position, bool buttonDown)
		{
			Input.mousePosition = position;
			Input.mouseDown = buttonDown;
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Running()) Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Running()) Send(b, "OnApplicationPause", paused);
		}

		// Scripts on active objects.
		static List<MonoBehaviour> Running()
		{
			return components.OfType<MonoBehaviour>().Where(b => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy).ToList();
		}

		// Brings a script's callbacks in line with its state: Awake on the first activation, OnEnable/OnDisable
		// on changes; deactivation stops its coroutines. Held back while a scene is being built.
		internal static void Refresh(MonoBehaviour b)
		{
			if (loading || (object)b == null || b.destroyed) return;
			if (!b.gameObject.activeInHierarchy)
			{
				StopCoroutines(b, null);
				if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			}
			if (b.enabled != b.isOn)
			{
				b.isOn = b.enabled;
				Call(b, b.isOn ? "OnEnable" : "OnDisable");
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.comps.ToArray()) Refresh(c as MonoBehaviour);
			foreach (Transform t in go.transform.children.ToArray()) RefreshTree(t.gameObject);
		}

		static void StartPending()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if ((object)b == null || b.started || !b.isOn || b.destroyed) continue;
					b.started = again = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if (routine != null) StartCoroutine(b, routine, null);
				}
			}
		}

		static void ForEach(string message)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null && b.started && b.isOn && !b.destroyed) Call(b, message);
			}
		}

		// A method by name on the script's class or its bases, private too; with an argument, a one-parameter
		// method that takes it is preferred, else one without parameters.
		static MethodInfo Find(Type type, string name, Type argType)
		{
			var key = (type, name, argType);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (argType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)) { found = m; break; }
					if (ps.Length == 0 && found == null) { found = m; if (argType == null) break; }
				}
			}
			methods[key] = found;
			return found;
		}

		static object Run(MonoBehaviour b, MethodInfo m, object arg)
		{
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return null; }
		}

		// Unity logs an exception thrown by a script and goes on with the frame.
		static void LogException(Exception e)
		{
			MethodBase m = e.TargetSite;
			Debug.LogError(e.GetType().Name + ": " + e.Message + (m == null ? "" : " (in " + m.DeclaringType.Name + "." + m.Name + ")"));
		}

		internal static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name, null);
			return m == null ? null : Run(b, m, null);
		}

		internal static bool Send(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Find(b.GetType(), name, value == null ? null : value.GetType());
			if (m == null) return false;
			Run(b, m, value);
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Find(b.GetType(), name, value == null ? null : value.GetType());
			IEnumerator routine = m == null ? null : Run(b, m, value) as IEnumerator;
			if (routine != null) return StartCoroutine(b, routine, name);
			Debug.LogError("Coroutine '" + name + "' couldn't be started!");
			return null;
		}

		// Runs the routine to its first yield now.
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (!b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, owner = b, name = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b, string name)
		{
			foreach (Coroutine c in coroutines)
				if ((object)c.owner == b && (name == null || c.name == name)) c.done = true;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				foreach (Coroutine w in coroutines.ToArray()) if (!w.done && w.wait == c) Advance(w);
				return;
			}
			object y = c.routine.Current;
			if (y is Coroutine && ((Coroutine)y).done) y = null;
			c.wait = y;
			c.frame = Time.frameCount + (y is WaitForEndOfFrame && !endOfFrame ? 0 : 1);
			if (y is WaitForSeconds) c.until = Time.now + ((WaitForSeconds)y).seconds;
		}

		// kind: WaitForFixedUpdate or WaitForEndOfFrame, or null for the rest (next frame, seconds, scene loads).
		// A routine waiting on another one resumes when that one ends.
		static void Resume(Type kind)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				object w = c.wait;
				if (w is Coroutine) continue;
				if (kind != null || w is WaitForFixedUpdate || w is WaitForEndOfFrame)
				{
					if (w == null || w.GetType() != kind || Time.frameCount < c.frame) continue;
				}
				else if (w is AsyncOperation) { if (!((AsyncOperation)w).isDone) continue; }
				else if (Time.frameCount < c.frame || (w is WaitForSeconds && Time.now < c.until)) continue;
				Advance(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour b, string name, float time)
		{
			invokes.Add(new InvokeCall { owner = b, name = name, time = Time.now + time });
		}

		internal static void CancelInvokes(MonoBehaviour b, string name)
		{
			foreach (InvokeCall i in invokes) if ((object)i.owner == b && (name == null || i.name == name)) i.done = true;
			invokes.RemoveAll(i => i.done);
		}

		static void RunInvokes()
		{
			foreach (InvokeCall i in invokes.ToArray())
			{
				if (i.done || Time.now < i.time) continue;
				i.done = true;
				if (i.owner.destroyed) continue;
				MethodInfo m = Find(i.owner.GetType(), i.name, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Run(i.owner, m, null);
			}
			invokes.RemoveAll(i => i.done);
		}

		internal static void DestroyLater(Object obj) { doomed.Add(obj); }

		static void DestroyDoomed()
		{
			while (doomed.Count > 0)
			{
				Object[] batch = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in batch) Kill(o, true);
			}
			Sweep();
		}

		// OnDisable for every script that is on, then OnDestroy for every script that woke, then the objects go.
		static void Kill(Object o, bool callbacks)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			Component single = o as Component;
			if ((object)go == null && (object)single == null) { o.destroyed = true; return; }
			if (single is Transform) return;
			List<GameObject> tree = new List<GameObject>();
			if ((object)go != null) Collect(go, tree);
			List<Component> list = (object)go != null ? tree.SelectMany(g => g.comps).ToList() : new List<Component> { single };
			foreach (MonoBehaviour b in list.OfType<MonoBehaviour>())
			{
				StopCoroutines(b, null);
				CancelInvokes(b, null);
				if (callbacks && b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
			}
			foreach (MonoBehaviour b in list.OfType<MonoBehaviour>())
				if (callbacks && b.awoken) Call(b, "OnDestroy");
			foreach (Component c in list) c.destroyed = true;
			if ((object)go == null) { single.gameObject.comps.Remove(single); return; }
			foreach (GameObject g in tree) g.destroyed = true;
			Transform p = go.transform.m_Parent;
			if ((object)p != null) p.children.Remove(go.transform);
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, tree);
		}

		static void Sweep()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		// A LoadLevel asked for this frame; a LoadLevelAsync shows progress for a few frames, then loads.
		static void AdvanceLoads()
		{
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				LoadScene(name);
			}
			AsyncOperation op = pendingAsync;
			if (op == null) return;
			if (++op.frames < 4) op.progress = Math.Min(0.9f, op.frames * 0.3f);
			else
			{
				pendingAsync = null;
				LoadScene(op.level);
				op.progress = 1f;
				op.isDone = true;
			}
		}
	}
}
