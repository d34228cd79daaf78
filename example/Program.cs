/*
 * Reads command lines from standard input and runs each against the engine until the game should
 * end. Main starts the first scene through Host.Start and passes each line to Host.Execute. It
 * stops when Execute returns false, input runs out or the engine is quitting, and then calls
 * Engine.Quit. Execute splits a line on whitespace and dispatches on its first word.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The engine's host part: starts the first scene, then runs the commands a player types.
/// </summary>
public static class Host
{
	/// <summary>
	/// Length of one engine step in seconds; wait counts its steps in this unit.
	/// </summary>
	public const float Frame = 1f / 30f;

	public static void Start()
	{
		// Sets the scene loader, so it must come before the first LoadScene.
		Scenes.Register();
		Engine.LoadScene(Scenes.First);
	}

	/// <summary>
	/// Runs one command line; false once the game should end (quit, or Application.Quit).
	/// </summary>
	public static bool Execute(string commandLine, TextWriter output)
	{
		// A null separator array splits on any whitespace, so a blank line gives an empty array
		// and runs nothing.
		var a = commandLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return !Engine.Quitting;
		try
		{
			switch (a[0])
			{
				case "wait":
					// "wait 1" gives 1 / (1/30) = 30 steps; "wait 0.01" rounds 0.3 to 0 steps.
					for (int n = (int)Math.Round(Number(a[1]) / Frame); n > 0 && !Engine.Quitting; n--) Engine.Step(Frame);
					break;
				case "tap":
					var target = GameObject.Find(a[1]);
					if (target == null) output.WriteLine("no active " + a[1]);
					else target.SendMessage(a[2]);
					break;
				case "key":
					Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
					break;
				case "touch":
					TouchControlsKit.InputManager.SetAxes(a[1], Number(a[2]), Number(a[3]));
					break;
				case "show":
					Show(output);
					break;
				case "pause":
				case "resume":
					Engine.Pause(a[0] == "pause");
					break;
				case "quit":
					return false;
				default:
					output.WriteLine("unknown command: " + commandLine);
					break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// A missing argument, a number that float.Parse rejects or a name that Enum.Parse
			// rejects all end here.
			output.WriteLine("bad command: " + commandLine);
		}
		return !Engine.Quitting;
	}

	static float Number(string s)
	{
		// The invariant culture makes "0.5" parse the same whatever the machine's locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// The loaded scene, every text on screen, and in the gameplay scene what the crosshair is on
	// (the ray MouseLook fires along).
	static void Show(TextWriter output)
	{
		output.WriteLine("scene: " + Application.loadedLevelName);
		foreach (var go in Engine.AllObjects)
		{
			if (!go.activeInHierarchy) continue;
			var text = go.GetComponent<TextMesh>();
			var text2d = go.GetComponent<tk2dTextMesh>();
			if (text != null && text.text != "") output.WriteLine(go.name + ": " + text.text);
			if (text2d != null && text2d.text != "") output.WriteLine(go.name + ": " + text2d.text);
		}
		var look = (MouseLook)UnityEngine.Object.FindObjectOfType(typeof(MouseLook));
		if (Application.loadedLevelName == Constants.SceneName.Gameplay && look != null)
		{
			RaycastHit hit;
			// hit.transform is the hit Rigidbody's object, so an enemy's Head child prints as
			// "Head of Soldier".
			if (!Physics.Raycast(look.bulletCastPoint.position, look.transform.forward, out hit)) output.WriteLine("crosshair: nothing");
			else if (hit.transform == hit.collider.transform) output.WriteLine("crosshair: " + hit.collider.name);
			else output.WriteLine("crosshair: " + hit.collider.name + " of " + hit.transform.name);
		}
	}
}

public static class Program
{
	public static int Main()
	{
		Host.Start();
		string line;
		// ReadLine returns null at end of input, which ends the loop.
		while (!Engine.Quitting && (line = Console.ReadLine()) != null)
			if (!Host.Execute(line, Console.Out)) break;
		Engine.Quit();
		return 0;
	}
}
