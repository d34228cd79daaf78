// Stand-in for the Unity engine's Debug: each message is one line on standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Line(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Line(message)); }

		static string Line(object message) { return message == null ? "Null" : message.ToString().Replace("\r", "").Replace('\n', ' '); }
	}
}
