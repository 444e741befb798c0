// Unity stand-in (not the engine): WWW hands each request to a handler that the host sets (the
// highscore server stand-in); the answer is there from the next frame on. See README.md.
using System;

namespace UnityEngine
{
	public class WWW
	{
		/// <summary>Answers a request's URL; with none, requests fail as when the host can't be reached.</summary>
		public static Func<string, string> handler;

		private readonly int frame;
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return Time.frameCount > frame; } }

		public WWW(string url)
		{
			frame = Time.frameCount;
			if (handler == null) {
				text = string.Empty;
				error = "Couldn't resolve host " + new Uri(url).Host;
			} else {
				text = handler(url);
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
