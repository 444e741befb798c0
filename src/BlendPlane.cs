/*
 * Fades a full-screen black overlay in and out across scenes and tells registered listeners when a
 * fade completes. One instance survives scene loads and duplicates destroy themselves in Awake;
 * its first Start and each level load begin a fade from black to clear. Unregistration is queued
 * and applied in Update, so listeners can leave from inside OnBlendPlaneFinished without changing
 * the list mid-loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlendPlane : MonoBehaviour {
	public interface BlendPlaneReadyListener {
		void OnBlendPlaneFinished(bool blendIn);
	}

	public Texture plane;

	private List<BlendPlaneReadyListener> listeners = new List<BlendPlaneReadyListener>();
	private Stack<BlendPlaneReadyListener> unregisterQueue = new Stack<BlendPlaneReadyListener>();

	private float blendTo = 1f;
	private float curAlpha = 1f;
	private bool done;
	
	public static BlendPlane singleton;
	public static BlendPlane GetInstance()
	{
		if(singleton == null)
			Debug.LogWarning("BlendPlane not yet initialized!");

		return singleton;
	}

	public void Register(BlendPlaneReadyListener l) {
		if(listeners.Contains(l)) {
			Debug.LogWarning("[BlendPlane] Register: Listener already registered");
		}
		else {
			listeners.Add(l);
		}
	}

	public void Unregister(BlendPlaneReadyListener l) {
		if(!listeners.Contains(l)) {
			Debug.LogWarning("[BlendPlane] Unregister: Listener not yet registered");
		}
		else {
			unregisterQueue.Push(l);
		}
	}
	
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		if(singleton != null)
		{
			Debug.LogWarning("[BlendPlane] Awake: BlendPlane already available!");
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		singleton = this;
	}

	// Use this for initialization
	void Start () {
		BlendIn ();
	}
	
	void OnLevelWasLoaded(int level) {
		BlendIn();
	}
	
	// Update is called once per frame
	void Update () {
		while(unregisterQueue.Count > 0) {
			listeners.Remove(unregisterQueue.Pop());
		}
	}

	void OnGUI () {
		if(!done && curAlpha != blendTo) {
			float sign = (curAlpha < blendTo) ? 1 : -1;
			// Alpha moves 1/125 per OnGUI call, so a full fade takes about 125 calls; within 0.01
			// of the target it snaps there.
			float newAlpha = curAlpha + sign*(1/125f);
			if(Mathf.Abs(newAlpha-blendTo) < 0.01) {
				done = true;
				newAlpha = blendTo;
				foreach(BlendPlaneReadyListener l in listeners) {
					// True when the fade ended clear, after BlendIn.
					l.OnBlendPlaneFinished(blendTo == 0f);
				}
			}
			curAlpha = newAlpha;
		}
		// Drawn while any black is left, so a finished fade to black stays black.
		if(curAlpha > 0) {
			GUI.color = new Color (0.0f, 0.0f, 0.0f, curAlpha);
			GUI.DrawTexture (new Rect (0.0f, 0.0f, Screen.width, Screen.height), plane, ScaleMode.StretchToFill);
		}
	}

	public void BlendIn () {
		blendTo = 0f;
		done = false;
	}

	/// <summary>
	/// Fades back to full black; the overlay then stays drawn at alpha 1.
	/// </summary>
	public void BlendOut () {
		blendTo = 1f;
		done = false;
	}
}
