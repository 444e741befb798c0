/*
 * Static logging helpers that write to the GUIText of the most recently started instance, which
 * survives scene loads. LogLine appends a new line and Log replaces the text; calls made before
 * any instance starts are ignored.
 */
using UnityEngine;

public class DebugGuiText : MonoBehaviour
{
    private static DebugGuiText singleton;

	// Use this for initialization
	void Start ()
    {
        singleton = this;
        DontDestroyOnLoad(gameObject);
	}

    public static void LogLine(string text)
    {
        if (singleton != null)
        {
            singleton.GetComponent<GUIText>().text = singleton.GetComponent<GUIText>().text + "\n" + text;
        }
    }

    public static void Log(string text)
    {
        if (singleton != null)
        {
            singleton.GetComponent<GUIText>().text = text;
        }
    }
}
