// Stand-in for the Unity engine's Application: scene loads handed to the engine loop, and quitting.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; } = "";

		// The host sees Engine.Quitting and ends the program.
		public static void Quit() { Engine.Quitting = true; }

		// Carried out at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { level = name };
			Engine.pendingAsync = op;
			return op;
		}
	}
}
