/*
 * Polls Unity input every frame and pushes it to registered listeners, always in this order:
 * touches, color buttons, the jump button, then the any-key and abort pair. Each touch position is
 * turned into 0..1 screen fractions and hit-tested against each TouchListener's bounds. The
 * previous frame's touches are kept, so a finger sliding into or out of a rectangle produces down
 * and up events. Color events go through one gate that drops them while the assigned Player is
 * dead, so Player must be set before any color input arrives.
 */
using UnityEngine;
using Assets.GalvaTix.scripts.interfaces;

using System.Collections.Generic;

namespace Assets.GalvaTix.scripts
{
    public class InputController : MonoBehaviour {
        private const string LOG_PREFIX = "[InputController] ";
        private Player player;
            public GUIText debugOutput;

        #region constructor and singleton

        /// <summary>
        /// Set by the first Awake; GetInstance logs an error and returns null when it is called
        /// before any instance has woken.
        /// </summary>
        private static InputController singleton;

        public static InputController GetInstance() {
            if (singleton == null) {
                Debug.LogError(LOG_PREFIX + "GetInstance: No Instance of InputController found.");
            }
            return singleton;
        }

        public Player Player {
            set {
                this.player = value;
            }
        }

        /// <summary>
        /// Converts pixels to screen fractions; e.g. (640, 360) on a 1280x720 screen gives (0.5,
        /// 0.5), so listener bounds must use the same 0..1 space.
        /// </summary>
        private Vector2 mapTouch(Vector2 touchPos) {
        	return new Vector2(touchPos.x/Screen.width, touchPos.y/Screen.height);
        }

        #endregion

		// used keys
		public string buttonJump, buttonRed, buttonGreen, buttonBlue, buttonAbort;

        // all available listeners
        private List<InputListener> listenerList = new List<InputListener>();

        private List<ColorListener> colorListenerList = new List<ColorListener>();

        private List<JumpListener> jumpListenerList = new List<JumpListener>();

        private List<TouchListener> buttonListenerList = new List<TouchListener>();
        
        private Touch[] previousTouches;

        /// <summary>
        /// Each Register overload ignores a listener already in its list, so repeated calls do not
        /// cause double delivery.
        /// </summary>
        public void Register(InputListener listener) {
            if (!listenerList.Contains(listener)) {
                listenerList.Add(listener);
            }
        }

        public void Register(ColorListener listener) {
            if (!colorListenerList.Contains(listener)) {
                colorListenerList.Add(listener);
            }
        }

        public void Register(JumpListener listener) {
            if (!jumpListenerList.Contains(listener)) {
                jumpListenerList.Add(listener);
            }
        }
        
        public void Register(TouchListener listener) {
        	if (!buttonListenerList.Contains(listener)) {
        		buttonListenerList.Add(listener);
        	}
        }
        
        public void Unregister(TouchListener listener) {
        	if (buttonListenerList.Contains(listener)) {
        		buttonListenerList.Remove(listener);
        	}
        }

        void Awake() {
            // only one may instance may exist
            if (singleton != null) {
                // A second instance disables itself so its Update does not poll, while the first
                // one stays the singleton.
                enabled = false;
            } else {
                singleton = this;
            }
        }

		//poll button input
		private void Update ()
		{
			handleTouch ();
			handleColors ();
			handleJump ();
			handleOkAbort ();
		}
		
		private void handleTouch() {
			
			Touch[] myTouches = Input.touches;
			// On the first frame the previous touches are seeded with the current ones, so
			// previousContained never reads a null array.
			if (previousTouches == null) {
				previousTouches = myTouches;
			}
			foreach (Touch t in myTouches) {
				dispatchEvents(t);
			}
			// The copy is stored after dispatching, so during this frame's dispatch
			// previousTouches still holds last frame's touches.
			previousTouches = (Touch[])myTouches.Clone();
		}

        private void dispatchEvents (Touch t)
        {
			dispatchEvents(t.fingerId, t.position, t.deltaPosition, t.phase);
        }
        
        private void dispatchEvents(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase) {
        	// Iterates a copy so a listener may Register or Unregister inside its callback without
        	// breaking the enumeration.
        	List<TouchListener> myListeners = new List<TouchListener>(buttonListenerList.ToArray());
        	foreach (TouchListener l in myListeners) {
        		if (l.GetBounds().Contains(mapTouch(position))) {
        			switch (phase) {
        				case TouchPhase.Began:
        					l.OnTouchDown(fingerId);
        				break;
        				case TouchPhase.Ended:
        					l.OnTouchUp(fingerId);
        				break;
        				// A finger that moved in from outside the rectangle first gets OnTouchDown
        				// and then the move, as when sliding onto a button.
        				case TouchPhase.Moved:
        					if (!previousContained(l, fingerId)) {
        						l.OnTouchDown(fingerId);
        					}
        					l.OnTouchMove(fingerId, deltaPosition);
        				break;
        				case TouchPhase.Stationary:
        					l.OnTouchPressed(fingerId);
        				break;
        			}
        		} else if (this.previousContained(l, fingerId) && phase == TouchPhase.Moved) {
					l.OnTouchUp(fingerId);
				}
        	}
        }
        
        private bool previousContained(TouchListener l, int fingerId) {
			if (previousTouches.Length > 0) {
				foreach (Touch t in previousTouches) {
					if (t.fingerId == fingerId) {
						return l.GetBounds().Contains(mapTouch(t.position));
					}
				}
			}
			return false;
		}

        private void handleOkAbort() {
            // check for keyboard input
            bool anyKey = Input.anyKey;
            // Both flags stay true on every frame the keys are held, so OnAnywhere and OnAbort
            // repeat each frame rather than once per press.
            bool abortKey = Input.GetButton(this.buttonAbort);

            // no events to fire, return
            if (!abortKey && !anyKey) {
                return;
            }

            foreach (InputListener listener in listenerList) {
				if (anyKey) {
                    listener.OnAnywhere();
                }
                if (abortKey) {
                    listener.OnAbort();
                }
            }
        }

        private void handleJump() {
            // isDown is true on every frame the button is held, so OnJumpDown repeats; isUp is
            // true only on the release frame, when isDown is already false.
            bool isDown = Input.GetButton(this.buttonJump);
            bool isUp = Input.GetButtonUp(this.buttonJump);

            if (!isDown && !isUp) {
                return;
            }

            foreach (JumpListener listener in jumpListenerList) {
                if (isDown) {
                    listener.OnJumpDown();
                }
                if (isUp) {
                    listener.OnJumpUp();
                }
            }
        }
        
        public void ChangeColor(ColorSwitcher.Filter col) {
        	callColorListeners(col);
        }

        private void handleColors() {
		    // the color (if any) that was clicked
		    ColorSwitcher.Filter? col = null;

		    // check for keyboard input
		    if (Input.GetButtonDown(this.buttonRed)) {
		        col = ColorSwitcher.Filter.RED;
		    } else if (Input.GetButtonDown(this.buttonBlue)) {
		        col = ColorSwitcher.Filter.BLUE;
		    } else if (Input.GetButtonDown(this.buttonGreen)) {
		        col = ColorSwitcher.Filter.GREEN;
		    }

		    // no color was clicked
		    if (col == null) {
		        return;
		    }

			callColorListeners(col.Value);
		}

		private void callColorListeners(ColorSwitcher.Filter col) {
		    // send module to all listeners
		    if (!player.IsDead) {
	            foreach (ColorListener listener in colorListenerList) {
	                listener.OnColorSwitch(col);
	            }
		    }
		}
    }
}
