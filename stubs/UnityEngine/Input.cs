// Unity stand-in (not the engine): input that the host presses by name, touches of one finger,
// PlayerPrefs in memory, the screen and the device. See README.md.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { D, G, H, O, P, R, S, T, Z, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static HashSet<string> held = new HashSet<string>();
		private static HashSet<string> heldLastFrame = new HashSet<string>();
		private static Touch[] currentTouches = new Touch[0];

		/// <summary>The host holds a key or button by its name.</summary>
		public static void Press(string name) { held.Add(name); }
		public static void Release(string name) { held.Remove(name); }

		/// <summary>The host's finger 0 this frame, at a pixel position.</summary>
		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			Vector2 delta = currentTouches.Length > 0 ? position - currentTouches[0].position : Vector2.zero;
			currentTouches = new Touch[] { new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase } };
		}

		internal static void endFrame()
		{
			heldLastFrame = new HashSet<string>(held);
			if (currentTouches.Length > 0) {
				if (currentTouches[0].phase == TouchPhase.Ended) currentTouches = new Touch[0];
				else { currentTouches[0].phase = TouchPhase.Stationary; currentTouches[0].deltaPosition = Vector2.zero; }
			}
		}

		internal static void reset() { held.Clear(); heldLastFrame.Clear(); currentTouches = new Touch[0]; }

		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static bool anyKey { get { return held.Count > 0; } }

		public static bool GetKey(KeyCode key) { return GetButton(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return GetButtonUp(key.ToString()); }
		/// <summary>
		/// An unknown name just gives false here, while Unity throws for a button not set up in its
		/// Input Manager.
		/// </summary>
		public static bool GetButton(string name) { return name != null && held.Contains(name); }
		public static bool GetButtonDown(string name) { return GetButton(name) && !heldLastFrame.Contains(name); }
		public static bool GetButtonUp(string name) { return name != null && !held.Contains(name) && heldLastFrame.Contains(name); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory and vanish with the process, unlike Unity, which saves
		/// PlayerPrefs to disk.
		/// </summary>
		private static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
		public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, whereas Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("[Handheld] Vibrate"); }
	}
}
