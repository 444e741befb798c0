/*
 * Collects Resettable objects and resets them in LateUpdate once Reset has raised a flag, so the
 * resets run after every script's Update of that frame. Reset itself also restores Time.timeScale
 * to 1, and holding R triggers it on each frame.
 */
using UnityEngine;

using Assets.GalvaTix.scripts.interfaces;

using System.Collections.Generic;

namespace Assets.GalvaTix.scripts
{
    [RequireComponent(typeof(AudioSource))]
    public class Resetter : MonoBehaviour, InputListener {
        private const string LOG_PREFIX = "[Resetter] ";

        private static Resetter singleton;

        private bool resetInitialized = false;

        private List<Resettable> resettableList = new List<Resettable>();

        public static Resetter GetInstance() {
            if (singleton == null) {
                Debug.LogError(LOG_PREFIX + " GetInstance: Resetter hasn't been initialized yet");
                return null;
            }
            return singleton;
        }

        /// <summary>
        /// A duplicate logs an error and disables itself; the first instance stays the one that
        /// GetInstance returns.
        /// </summary>
        void Awake() {
            // only one may instance may exist
            if (singleton != null) {
                Debug.LogError(LOG_PREFIX + " Awake: Resetter available multiple times. Deactivating " + gameObject.name);
                enabled = false;
            } else {
                singleton = this;
            }
        }

        public void Register (Resettable resettable) {
            // Duplicates are rejected with a warning, so an object is reset at most once per pass.
            if (!resettableList.Contains(resettable)) {
                resettableList.Add(resettable);
            } else {
                Debug.LogWarning(LOG_PREFIX + "Register: resettable already registered!");
            }
        }

        public void LateUpdate() {
            if (Input.GetKey(KeyCode.R)) {
                // all resettables will already be resetted here
                Reset();
            }

            // Null entries are skipped, and the flag is cleared only after the whole list has been
            // walked.
            if (resetInitialized) {
                foreach (Resettable obj in resettableList) {
                	if (obj != null)
                    	obj.Reset();
                }

                resetInitialized = false;
            }
        }

        public void Reset() {
            Time.timeScale = 1;
            resetInitialized = true;
        }

        void Start() {
            // Registers as an InputListener so the controller delivers any-key and abort events
            // here; both handlers do nothing.
            InputController.GetInstance().Register(this);
        }

        void Update() {
        }

        #region InputListener
        public void OnAnywhere() {
        }

        public void OnAbort() {
        }
        #endregion
    }
}
