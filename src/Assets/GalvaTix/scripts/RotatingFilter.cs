/*
 * Turns the object about its local y axis to show the active colour filter, easing toward the
 * angle for that filter. It registers with InputController for switch events, which also play a
 * sound, and polls ColorSwitcher.CurrentFilter in Update to catch changes made elsewhere. Reset
 * aims it back at the filter seen in Start.
 */
using UnityEngine;
using Assets.GalvaTix.scripts.interfaces;

namespace Assets.GalvaTix.scripts {
	public class RotatingFilter : MonoBehaviour, ColorListener, Resettable {
		public AudioClip sound;

		private ColorSwitcher.Filter curColor;
		private ColorSwitcher.Filter startColor;
		private float targetRotation;

		// Use this for initialization
		void Start() {
			InputController.GetInstance().Register(this);
			Resetter.GetInstance().Register(this);
			curColor = ColorSwitcher.CurrentFilter;
			startColor = curColor;
			targetRotation = filterToDegrees(curColor);
		}
		
		// Update is called once per frame
		void Update() {
			Vector3 euler = transform.localEulerAngles;
			// Each frame covers 10*deltaTime of the remaining turn, about a sixth at 60 fps, so it
			// slows near the target.
			if(!Mathf.Approximately(euler.y, targetRotation)) {
				transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0f, targetRotation, 0f), Time.deltaTime*10);
			}
			// Changes picked up here play no sound, unlike OnColorSwitch.
			if(curColor != ColorSwitcher.CurrentFilter) {
				curColor = ColorSwitcher.CurrentFilter;
				targetRotation = filterToDegrees(curColor);
			}
		}

		public void OnColorSwitch(ColorSwitcher.Filter col) {
			if(col != curColor) {
				targetRotation = filterToDegrees(col);
				curColor = col;
				playSound();
			}
		}
		
		/// <summary>
		/// -1 is unreachable for the three filters.
		/// </summary>
		private int filterToDegrees(ColorSwitcher.Filter col) {
			switch(col) {
			case ColorSwitcher.Filter.RED:
				return 0;
			case ColorSwitcher.Filter.GREEN:
				return 240;
			case ColorSwitcher.Filter.BLUE:
				return 120;
			}
			return -1;
		}
		
		public void playSound() {
			if(sound != null) {	
				AudioSource source = GetComponent<AudioSource>();
				if(source == null) {
					source = gameObject.AddComponent<AudioSource>();
				}
				source.PlayOneShot(sound);	
			}
		}

		public void Reset() {
			targetRotation = filterToDegrees(startColor);
		}
	}
}
