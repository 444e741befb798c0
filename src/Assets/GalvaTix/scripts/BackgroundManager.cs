/*
 * Scrolls a row of background planes slowly left and recycles them as the camera passes, so a few
 * planes tile an endless backdrop. Start records each plane's position and queues the planes in
 * inspector order. Update drifts the whole object left, and once the checked plane falls a plane
 * width behind the camera, it moves the front plane to the back. Reset, reached through Resetter,
 * restores the recorded order and positions.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.GalvaTix.scripts.interfaces;

namespace Assets.GalvaTix.scripts {
	public class BackgroundManager : MonoBehaviour, Resettable {

		private CameraMovement cameraMovement;

		public Vector3[] initialPositions;
		public GameObject[] loadedPlanes;

		public float planeWidth = 20f;
		public bool checkLast = true;

		public LinkedList<GameObject> planes = new LinkedList<GameObject>();

		public float velocityFactor = 0.9f;
		private Vector2 velocity = Vector2.zero;

		private float y;

		// Use this for initialization
		void Start() {
			y = transform.position.y;
			initialPositions = new Vector3[loadedPlanes.Length];
			for(int i = 0; i < loadedPlanes.Length; ++i) {
				planes.AddLast(loadedPlanes[i]);
				initialPositions[i] = loadedPlanes[i].transform.position;
			}
			Resetter.GetInstance().Register(this);
			cameraMovement = Camera.main.GetComponent<CameraMovement>();
		}

		// Update is called once per frame
		void Update() {
			Vector3 pos = transform.position;
			pos.y = y;

			pos.x -= velocityFactor * Time.deltaTime;

			transform.position = pos;

			// Example: with three planes 20 wide, two remain after RemoveFirst, so the front plane
			// jumps 20*(2+1)=60 right, one width past the last plane when they are spaced a width
			// apart.
			if(getCheckPosition() < cameraMovement.transform.position.x - planeWidth) {
				GameObject first = planes.First.Value;
				planes.RemoveFirst();
				first.transform.position += planeWidth*(planes.Count+1)*Vector3.right;
				planes.AddLast(first);
			}
		}

		void FixedUpdate() {
			transform.position = new Vector2(transform.position.x, y);
		}

		private float getCheckPosition() {
			if(checkLast) {
				return planes.Last.Value.transform.position.x;
			}
			else {
				// Needs at least two planes, since it reads the one before the last.
				return planes.Last.Previous.Value.transform.position.x;
			}
		}

		public void Reset() {
			planes = new LinkedList<GameObject>();
			for(int i = 0; i < loadedPlanes.Length; ++i) {
				planes.AddLast(loadedPlanes[i]);
				loadedPlanes[i].transform.position = initialPositions[i];
			}
		}
	}
}
