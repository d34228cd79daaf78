// Stand-in for the Unity engine's Time: frame time as the engine loop (Engine.Step) advances it.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; internal set; }
	}
}
