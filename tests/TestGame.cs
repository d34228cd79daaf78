using System;
using System.IO;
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

	// Static fields of the game's classes back to their initial values, and the handlers that
	// the game hung on the stand-ins' static events dropped, as a new process would have them.
	static void ResetStatics()
	{
		foreach (var t in typeof(Constants).Assembly.GetTypes())
			if (t.TypeInitializer != null && !t.ContainsGenericParameters) t.TypeInitializer.Invoke(null, null);
		foreach (var t in typeof(Engine).Assembly.GetTypes())
			if (!t.ContainsGenericParameters) foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) && f.Name != "SceneLoader") f.SetValue(null, null);
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.NotLoaded;
	}
}
