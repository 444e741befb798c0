/*
 * Each physics step, places the camera a fixed horizontal distance ahead of the target while
 * keeping its own height, and records that step's displacement as Velocity. Start stores the
 * starting position so Reset, called through Resetter, can snap back to it.
 */
using UnityEngine;
using Assets.GalvaTix.scripts.interfaces;

namespace Assets.GalvaTix.scripts {
	public class CameraMovement : MonoBehaviour, Resettable {

		private const string LOG_PREFIX = "[CameraMovement] ";

		public Vector2 distance = new Vector2(7, 1);
		public float lerpFactor = 1; 
		
		// Current velocity of the camera
		private Vector2 velocity = Vector2.zero;
		public Vector2 Velocity {
			get { return velocity; }
		}
		
		Vector2 followedPosition = Vector2.zero;

		// Use this for initialization
		Vector3 startPosition;
		void Start () {
			startPosition = transform.position;
			Resetter.GetInstance().Register(this);
		}
		
		// Called once per physics step
		void FixedUpdate () {
			followedPosition = new Vector2(target.position.x+distance.x, transform.position.y);
			// Old position minus new, so it points against the motion: moving from x=10 to x=12
			// gives -2.
			velocity = (Vector2)transform.position - followedPosition;
			transform.position = followedPosition;
		}
		
		public Transform target;
		
		public float shake_decay;
		public float shake_intensity;
		
		private Vector3 originPosition;
		private Vector3 originRotation;

		public void Reset() {
			transform.position = startPosition;
		}
	}
}
