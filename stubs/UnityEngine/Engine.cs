// Unity stand-in (not the engine): the host's side of the stand-in. Scenes are built by builders
// that the host registers; Frame() runs one frame of messages in Unity's order and records the
// screen text. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		private static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		private static int pendingLevel = -1;
		private static List<KeyValuePair<Object, float>> laterDestroys = new List<KeyValuePair<Object, float>>();
		private static List<Routine> routines = new List<Routine>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		private class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; }

		/// <summary>Every log line, as it happens; the host prints them.</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>The screen text of the last frame: labels, boxes, fields, [textures] and GUITexts.</summary>
		public static string ScreenText = string.Empty;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		public static void RegisterScene(int level, Action builder) { scenes[level] = builder; }

		/// <summary>Destroys everything and clears the engine's state, as a fresh start of the app.</summary>
		public static void Clear()
		{
			foreach (GameObject g in objects.ToArray()) Object.Destroy(g);
			objects.Clear();
			routines.Clear();
			laterDestroys.Clear();
			pendingLevel = -1;
			QuitRequested = false;
			ScreenText = string.Empty;
			Time.reset();
			Input.reset();
			GUI.reset();
			PlayerPrefs.DeleteAll();
			AudioListener.volume = 1;
			Application.loadedLevel = 0;
			UnityEngine.Random.seed = Environment.TickCount;
		}

		internal static void loadLevel(int level) { pendingLevel = level; }

		public static void Frame()
		{
			Time.advance();
			if (pendingLevel >= 0) load();
			awake();
			// Checked as each is reached, as a Start may disable or destroy another.
			foreach (MonoBehaviour b in live().Where(b => b.awoken && !b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)) {
				b.started = true;
				Send(b, "Start", null);
			}
			if (Time.timeScale > 0) {
				broadcast("FixedUpdate");
				Physics2D.step(Time.deltaTime);
			}
			broadcast("Update");
			foreach (Routine r in routines.ToArray()) {
				if (r.frame == Time.frameCount) continue;
				WWW www = r.body.Current as WWW;
				if (www == null || www.isDone) step(r);
			}
			broadcast("LateUpdate");
			GUI.begin();
			broadcast("OnGUI");
			foreach (GUIText t in liveComponents().OfType<GUIText>())
				if (t.enabled) GUI.record(t.text);
			ScreenText = GUI.end();
			foreach (KeyValuePair<Object, float> d in laterDestroys.Where(d => d.Value <= Time.time).ToArray()) {
				laterDestroys.Remove(d);
				Object.Destroy(d.Key);
			}
			objects.RemoveAll(g => g.destroyed);
			Input.endFrame();
		}

		/// <summary>Runs frames for that many seconds of frames (60 a second).</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < (int)Math.Round(seconds * 60) && !QuitRequested; i++) Frame();
		}

		/// <summary>Sends a message to every script on every active object (as the app's pause does).</summary>
		public static void SendToAll(string message, object value)
		{
			foreach (MonoBehaviour b in live()) if (b.gameObject.activeInHierarchy) Send(b, message, value);
		}

		private static void load()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) Object.Destroy(g);
			objects.RemoveAll(g => g.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
			Action build;
			if (!scenes.TryGetValue(level, out build)) {
				Debug.LogError("Level " + level + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			build();
			Application.loadedLevel = level;
			awake();
			SendToAll("OnLevelWasLoaded", level);
		}

		private static void awake()
		{
			foreach (MonoBehaviour b in live().Where(b => !b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)) {
				b.awoken = true;
				Send(b, "Awake", null);
			}
		}

		internal static IEnumerable<Component> liveComponents()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed).ToArray();
		}

		private static IEnumerable<MonoBehaviour> live()
		{
			return objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(b => !b.destroyed).ToArray();
		}

		private static void broadcast(string message)
		{
			foreach (MonoBehaviour b in live())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message, null);
		}

		/// <summary>Calls the message on the script: a method of that name on its class or a base class,
		/// of any visibility, the most derived one. Returns whether it has one.</summary>
		internal static bool Send(MonoBehaviour target, string message, object value)
		{
			MethodInfo m = find(target.GetType(), message);
			if (m == null) return false;
			try {
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		private static MethodInfo find(Type type, string message)
		{
			string key = type.FullName + ":" + message;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
			methods[key] = found;
			return found;
		}

		internal static void startCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body, frame = Time.frameCount };
			routines.Add(r);
			step(r);
		}

		private static void step(Routine r)
		{
			if (r.owner.destroyed) { routines.Remove(r); return; }
			try {
				if (!r.body.MoveNext()) routines.Remove(r);
			} catch (Exception e) {
				routines.Remove(r);
				Debug.LogException(e);
			}
		}

		internal static void destroyLater(Object obj, float time) { laterDestroys.Add(new KeyValuePair<Object, float>(obj, time)); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { Engine.loadLevel(index); }
		public static void Quit()
		{
			Debug.Log("[Application] Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		internal static void advance()
		{
			frameCount++;
			deltaTime = timeScale / 60f;
			time += deltaTime;
		}

		internal static void reset() { timeScale = 1; deltaTime = 0; time = 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("" + message); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
		public static void LogException(Exception e)
		{
			Engine.Log(e.GetType().Name + ": " + e.Message + " (" + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
		}
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}
}
