/*
 * Sends the player back to the menu scene: Escape starts a blend-out and marks the request, and
 * the blend-out's finished callback loads the menu. Start also asks the Resetter for a reset.
 */
using UnityEngine;
using Assets.GalvaTix.scripts;

public class GameState : MonoBehaviour, BlendPlane.BlendPlaneReadyListener
{
	private bool triggered;
	private bool isPaused;

    void Start ()
	{
		if (BlendPlane.GetInstance() != null) {
			BlendPlane.GetInstance().Register(this);
		}
		Resetter.GetInstance().Reset();
	}
	
	void Update ()
	{
		if (Input.GetKey (KeyCode.Escape)) { // back button on android
			if (BlendPlane.GetInstance() != null) {
				BlendPlane.GetInstance().BlendOut();
			}
			triggered = true;
		}
	}

	public void OnBlendPlaneFinished (bool blendIn)
	{
		// Blend-in completions are ignored, and so are blend-outs that Escape did not start.
		if (!blendIn && triggered) {
			if (BlendPlane.GetInstance() != null) {
    			BlendPlane.GetInstance().Unregister(this);
			}
			Application.LoadLevel(Constants.SCENE_MENU);
			triggered = false;
		}
	}
}
