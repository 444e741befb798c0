/*
 * Holds the active colour filter in a static singleton that other scripts read through
 * CurrentFilter. Awake sets the instance before any Start runs. Start registers with
 * InputController for switch events and with Resetter, whose call returns the filter to RED.
 */
using UnityEngine;
using Assets.GalvaTix.scripts.interfaces;

namespace Assets.GalvaTix.scripts {
	public class ColorSwitcher : MonoBehaviour, ColorListener, Resettable {
		public enum Filter {
			RED, GREEN, BLUE
		}
		
		// static singleton
		private static ColorSwitcher singleton;
		private static ColorSwitcher getInstance() { return singleton; }
		
		public static Filter CurrentFilter {
			get { return getInstance().curFilter; }
			set { getInstance().curFilter = value; }
		}
		private Filter curFilter;

		// Use this for initialization
		void Awake() {
			singleton = this;
		}
		
		// Use this for initialization
		void Start() {
			InputController.GetInstance().Register(this);
			Resetter.GetInstance().Register(this);
		}

		public void OnColorSwitch(ColorSwitcher.Filter filter) {
			curFilter = filter;
		}

		public void Reset() {
			curFilter = Filter.RED;
		}
	}
}
