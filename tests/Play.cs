using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GalvaTix.scripts;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as a player does and plays it with the program's own commands.</summary>
static class Play
{
	public static List<string> Log = new List<string>();
	public static HighscoreServer Server;

	static Play() { Engine.Log = Log.Add; }

	public static void Boot(bool online = true)
	{
		Log.Clear();
		Program.Boot(online);
		serve(online);
	}

	private static void serve(bool online)
	{
		Server = online ? new HighscoreServer() : null;
		WWW.handler = online ? Server.Handle : null;
	}

	/// <summary>Boots and waits in the intro until the menu is up.</summary>
	public static void Menu(bool online = true, Action beforeMenu = null)
	{
		Boot(online);
		if (beforeMenu != null) beforeMenu();
		while (Application.loadedLevel != Constants.SCENE_MENU) Engine.Frame();
		Do("wait 0.1");
	}

	/// <summary>Boots straight into a scene, as Unity's editor plays one.</summary>
	public static void Scene(int level)
	{
		Log.Clear();
		Engine.Clear();
		Scenes.Register();
		serve(true);
		Application.LoadLevel(level);
		Do("wait 0.1");
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Assert.True(Program.Command(c), c);
	}

	public static string Shown { get { return Engine.ScreenText; } }
	public static Player Runner { get { return Player.GetInstance(); } }

	public static string Day(DateTime t) { return t.ToString("yyyyMMdd") + "000000"; }
	public static string Today { get { return Day(DateTime.Now); } }
	public static string Week { get { return Day(DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek)); } }

	/// <summary>Another player's score, posted to the server.</summary>
	public static void Post(string name, int score, bool daily)
	{
		Server.Handle("http://h/s/savehighscores.php?name=" + Uri.EscapeDataString(name) + "&score=" + score
			+ "&table=" + (daily ? "clementinedaily&time=" + Today : "clementine&time=" + Week));
	}

	/// <summary>What the server holds of this week's weekly table.</summary>
	public static string WeeklyOnServer { get { return Server.Handle("http://h/s/gethighscores.php?table=clementine&limit=9&time=" + Week); } }

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>Plays like a player who switches to each wall's colour before it; with jumps, who also
	/// jumps the gaps. Stops on death or after the time.</summary>
	public static void Run(float seconds, bool jumps)
	{
		int mask = ~(1 << LayerMask.NameToLayer("player"));
		for (int i = 0; i < seconds * 60 && !Runner.IsDead; i++) {
			Vector3 p = Runner.transform.position;
			foreach (Switchable s in UnityEngine.Object.FindObjectsOfType<Switchable>()) {
				float dx = s.transform.position.x - p.x;
				if (dx > 0 && dx < 3 && s.myColor != ColorSwitcher.CurrentFilter) {
					Do("tap " + new[] { "Red", "Green", "Blue" }[(int)s.myColor]);
					break;
				}
			}
			bool gap = !Physics2D.Raycast(new Vector2(p.x + 1.5f, p.y), -Vector2.up, 3, mask);
			Do(jumps && gap ? "hold Jump" : "release Jump", "wait 0.017");
		}
		Do("release Jump");
	}
}
