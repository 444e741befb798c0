/*
 * Keeps an intro track playing across scene loads and starts a second looping source when the
 * intro reaches its end. A copy whose Start finds more than two instances destroys itself; only
 * copies with loopSource set persist and play.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class BackgroundMusic : MonoBehaviour {
		public BackgroundMusic loopSource;
		private AudioSource source;
		private bool loopStarted = false;

		// Use this for initialization
		void Start () {
				source = GetComponent<AudioSource>();
				if(FindObjectsOfType<BackgroundMusic>().Length > 2) {
					Destroy (gameObject);
				}
				else if(loopSource != null) {
						DontDestroyOnLoad(transform.parent.gameObject);
						DontDestroyOnLoad(gameObject);
						source.Play ();
				}
		}


		// Update is called once per frame
		void Update () {
				if(loopSource != null && source.time >= source.clip.length && !loopStarted) {
						Debug.Log ("Time: " + source.time + " starting!");
						loopStarted = true;
						loopSource.audio.Play();
				}
		}
}
