// Stand-in for the Unity engine's Animator (keeps its parameters, plays nothing) and AnimationClip (a type only).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object { }

	public class Animator : Behaviour
	{
		Dictionary<string, int> m_Ints = new Dictionary<string, int>();

		public void SetInteger(string name, int value) { m_Ints[name] = value; }
		public int GetInteger(string name) { int v; return m_Ints.TryGetValue(name, out v) ? v : 0; }
	}
}
