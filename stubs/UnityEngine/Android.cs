// Stand-in for the Unity engine's Android Java bridge: logs each call, there is no Java side.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("AndroidJavaObject: new " + className);
		}

		public void CallStatic(string methodName, params object[] args) { Debug.Log("AndroidJavaClass: " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
		/// <summary>
		/// Always returns default(T) in this stub and only logs the call, unlike Unity, which reads
		/// the static field from Java.
		/// </summary>
		public T GetStatic<T>(string fieldName) { Debug.Log("AndroidJavaClass: " + className + "." + fieldName); return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { Debug.Log("AndroidJNI.AttachCurrentThread"); return 0; }
	}
}
