/*
 * Restores the saved volume. Once the blend-in has finished, it waits one second and blends out;
 * when that completes, it loads the menu and starts the vocals.
 */
using UnityEngine;
using Assets.GalvaTix.scripts;

public class IntroState : MonoBehaviour, BlendPlane.BlendPlaneReadyListener
{
	private bool loadTrigger;
	private float timer;
	
	void Start() {
		if (PlayerPrefs.HasKey(Constants.PLAYER_PREVS_SETTINGS_VOLUME)) {
			AudioListener.volume = PlayerPrefs.GetFloat(Constants.PLAYER_PREVS_SETTINGS_VOLUME);
		}
		BlendPlane.GetInstance().Register(this);
	}
	
	void Update() {
		if (loadTrigger) {
			timer += Time.deltaTime;
		}
		// timer only grows while loadTrigger is set, so this fires once per blend-in, about one
		// second after it finished.
		if (timer >= 1.0F) {
			timer = 0;
			loadTrigger = false;
			BlendPlane.GetInstance().BlendOut();
		}
	}
	
	public void OnBlendPlaneFinished (bool blendIn)
	{
		if (!blendIn) {
			BlendPlane.GetInstance().Unregister(this);
			Application.LoadLevel(Constants.SCENE_MENU);
			GameObject.Find("Vocals").GetComponent<ClementineVocals>().play();
		} else {
			loadTrigger = true;
		}
	}
}
