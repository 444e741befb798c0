// Unity stand-in (not the engine): GUI calls record the screen text in place of a renderer; assets,
// renderers, sound and camera are plain holders of what the scripts set. See README.md.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill }

	public class GUILayoutOption { }

	public class GUIStyle
	{
		public int fontSize;
		public float fixedHeight, fixedWidth;
		public RectOffset margin = new RectOffset();
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle(), textField = new GUIStyle();

		/// <summary>A blank style for any name.</summary>
		public GUIStyle GetStyle(string styleName) { return new GUIStyle(); }
	}

	public static class GUI
	{
		private static List<string> drawn = new List<string>();
		private static Queue<string> typed = new Queue<string>();
		private static Queue<float> slid = new Queue<float>();

		public static Color color = Color.white;

		/// <summary>The host types text into the next text field drawn.</summary>
		public static void Type(string text) { typed.Enqueue(text); }
		/// <summary>The host sets the next slider drawn.</summary>
		public static void Slide(float value) { slid.Enqueue(value); }

		internal static void begin() { drawn.Clear(); }
		internal static string end() { return string.Join(" | ", drawn).Replace("\n", " / "); }
		internal static void record(string text) { if (!string.IsNullOrEmpty(text)) drawn.Add(text); }
		internal static void record(Texture image) { if (image != null) drawn.Add("[" + image.name + "]"); }
		internal static void reset() { typed.Clear(); slid.Clear(); drawn.Clear(); color = Color.white; }

		internal static string textField(string text) { string t = typed.Count > 0 ? typed.Dequeue() : text; record(t); return t; }
		internal static float slider(float value) { float v = slid.Count > 0 ? slid.Dequeue() : value; record(v.ToString("0.##", CultureInfo.InvariantCulture)); return v; }

		public static void Box(Rect position, Texture image, GUIStyle style) { record(image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { record(image); }
	}

	public static class GUILayout
	{
		/// <summary>
		/// Width, Height, the spaces, areas and groups below ignore their arguments and do nothing
		/// in this stub, while Unity uses them to size and place layout controls.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.record(text); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.record(text); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.textField(text); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options)
		{
			return Mathf.Clamp(GUI.slider(value), leftValue, rightValue);
		}
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		private Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(string name) { this.name = name; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; floats.TryGetValue(propertyName, out v); return v; }
		/// <summary>
		/// The texture offset and scale are dropped in this stub; Unity stores them on the
		/// material.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
		public void SetTextureScale(string propertyName, Vector2 scale) { }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.white;
		public Rect pixelInset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		private int startFrame = -1;
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		/// <summary>Seconds played since Play, running on whatever the time scale.</summary>
		public float time { get { return startFrame < 0 ? 0 : (Time.frameCount - startFrame) / 60f; } }

		public void Play()
		{
			// This clock never stops at the clip's length or wraps when loop is set, whereas
			// Unity's AudioSource.time stays within the clip.
			startFrame = Time.frameCount;
			Debug.Log("[AudioSource] Play " + (clip != null ? clip.name : "nothing"));
		}

		public void PlayOneShot(AudioClip oneShot) { Debug.Log("[AudioSource] PlayOneShot " + (oneShot != null ? oneShot.name : "nothing")); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class ParticleSystem : Component { }

	public class Camera : Behaviour
	{
		/// <summary>The first camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get {
				// A disabled camera counts here, as only destroyed components and inactive objects
				// are skipped; Unity's Camera.main finds only an enabled camera.
				foreach (Component c in Engine.liveComponents())
					if (c is Camera && c.tag == "MainCamera") return (Camera)c;
				return null;
			}
		}
	}
}
