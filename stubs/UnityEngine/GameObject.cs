// Stand-in for the Unity engine's GameObject: components, activation with its callbacks, tags, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool m_Active = true, kept;

		/// <summary>
		/// Any string is accepted here, unlike Unity, whose tag setter throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted here, unlike Unity, which logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;
		public bool isStatic;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddRaw(typeof(Transform));
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get { Transform p = transform.m_Parent; return m_Active && !destroyed && (p == null || p.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = AddRaw(componentType);
			Engine.Refresh(c as MonoBehaviour);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			comps.Add(c);
			Engine.components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		// This object or a child, depth first, on active objects only.
		public T GetComponentInChildren<T>() where T : Component { return (T)InChildren(typeof(T)); }
		Component InChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if ((object)c != null) return c;
			foreach (Transform t in transform.children)
			{
				c = t.gameObject.InChildren(type);
				if ((object)c != null) return c;
			}
			return null;
		}

		// By name, or by a path of names ("Parent/Child", "/Root/Child"); active objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy && Matches(go.transform, parts)) return go;
			return null;
		}

		static bool Matches(Transform t, string[] parts)
		{
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (i == 0 && parts[0].Length == 0 && parts.Length > 1) return t == null;
				if ((object)t == null || t.gameObject.name != parts[i]) return false;
				t = t.m_Parent;
			}
			return true;
		}

		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] all = FindGameObjectsWithTag(tag); return all.Length > 0 ? all[0] : null; }

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, and FindGameObjectWithTag
		/// gives null, unlike Unity, where both throw.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool found = false;
			foreach (Component c in comps.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null && !b.destroyed && Engine.Send(b, methodName, value)) found = true;
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
