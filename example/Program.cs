// The start: does the Unity host's part for the game's scripts. It registers the scene builders,
// hands WWW to the highscore server stand-in (none with --offline), loads scene 0 and plays the
// game from commands read a line at a time, printing the screen text after each.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Boot(Array.IndexOf(args, "--offline") < 0);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0) continue;
			if (!Command(line)) Console.WriteLine("unknown command: " + line);
			Console.WriteLine("> " + Engine.ScreenText);
		}
	}

	/// <summary>A fresh start of the app: scenes registered, the server (when online), scene 0 loaded.</summary>
	public static void Boot(bool online)
	{
		Engine.Clear();
		Scenes.Register();
		WWW.handler = online ? new HighscoreServer().Handle : null;
		Application.LoadLevel(0);
		Engine.Frame();
	}

	/// <summary>Runs one command of the player's; false when it is not one.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Trim().Split(' ', 2);
		string arg = w.Length > 1 ? w[1] : string.Empty;
		switch (w[0]) {
			case "tap": Input.Press(arg); Engine.Frame(); Input.Release(arg); break;
			case "hold": Input.Press(arg); break;
			case "release": Input.Release(arg); break;
			case "touch": Input.SetTouch(TouchPhase.Began, point(arg)); break;
			case "move": Input.SetTouch(TouchPhase.Moved, point(arg)); break;
			case "lift": Input.SetTouch(TouchPhase.Ended, Input.touches.Length > 0 ? Input.touches[0].position : Vector2.zero); break;
			case "type": GUI.Type(arg); break;
			case "slide": GUI.Slide(number(arg)); break;
			case "pause": Engine.SendToAll("OnApplicationPause", true); break;
			case "resume": Engine.SendToAll("OnApplicationPause", false); break;
			case "wait": Engine.Run(number(arg)); return true;
			default: return false;
		}
		Engine.Frame();
		return true;
	}

	private static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	private static Vector2 point(string s)
	{
		string[] xy = s.Split(' ');
		return new Vector2(number(xy[0]) * Screen.width, number(xy[1]) * Screen.height);
	}
}
