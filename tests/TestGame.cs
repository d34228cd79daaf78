using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game as a player does (Host.Start, the first scene) from a clean state, and runs
/// the same typed commands as the example program. Tests run one at a time.
/// </summary>
public static class TestGame
{
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");

	static TestGame()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
	}

	/// <summary>A new player: no saved state, all static game state as at launch.</summary>
	public static void Fresh()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		ResetStatics();
	}

	/// <summary>Fresh, then the saved state that <paramref name="save"/> writes, then the first scene.</summary>
	public static void Start(Action save = null)
	{
		Fresh();
		if (save != null) save();
		PlayerPrefs.Save();
		Host.Start();
	}

	/// <summary>A player who has played the gameplay tutorial.</summary>
	public static void StartPlayed(Action save = null)
	{
		Start(() => { PreferenceManager.setGameTutorialShown(); if (save != null) save(); });
	}

	/// <summary>
	/// StartPlayed, then into a round of the saved level as a player goes: Play, the level map's
	/// button, the loading screen, the in-game store's Play. Returns what it printed.
	/// </summary>
	public static string Round(Action save = null)
	{
		StartPlayed(save);
		return Run("wait 1", "tap MainMenu OnPlayButtonPressed", "tap LevelSelect onLevelButton", "wait 5", "tap Store OnBack", "wait 4");
	}

	/// <summary>Runs typed commands, one a line; returns what they print and what the game logs.</summary>
	public static string Run(params string[] commands)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			foreach (var c in commands)
				if (!Host.Execute(c, output)) break;
		}
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>Like a restart of the program: the saved file is read again, the rest is new.</summary>
	public static void Restart()
	{
		Engine.Quit();
		Engine.Reset();
		ResetStatics();
		PlayerPrefs.Reload();
		Host.Start();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// Static fields of the game's classes and of the SDK stand-ins back to the values they had
	// before the first test, as a new process would have them (a type's initializer runs only
	// once, so the first values are kept and put back).
	static List<KeyValuePair<FieldInfo, object>> initial;

	static void ResetStatics()
	{
		if (initial == null)
		{
			initial = new List<KeyValuePair<FieldInfo, object>>();
			var types = typeof(Constants).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()
				.Where(t => t.Namespace != "UnityEngine" || t == typeof(Social)));
			foreach (var t in types.Where(t => !t.ContainsGenericParameters))
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral) initial.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}
		foreach (var p in initial)
		{
			object now = p.Key.GetValue(null), first = p.Value;
			if (!p.Key.IsInitOnly) p.Key.SetValue(null, Copy(first));
			else if (now is Array) Array.Copy((Array)first, (Array)now, ((Array)first).Length);
			else if (now is IDictionary) { ((IDictionary)now).Clear(); foreach (DictionaryEntry e in (IDictionary)first) ((IDictionary)now).Add(e.Key, e.Value); }
			else if (now is IList) { ((IList)now).Clear(); foreach (var e in (IList)first) ((IList)now).Add(e); }
			else if (first != null && !(now is UnityEngine.Object) && !(now is IEnumerable))
				foreach (var f in now.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(now, f.GetValue(first));
		}
	}

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is IList || value is IDictionary) return Activator.CreateInstance(value.GetType(), value);
		if (value == null || value is string || value.GetType().IsValueType || value is Delegate || value is UnityEngine.Object || value is IEnumerable) return value;
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
	}
}
