/*
 * Plays a horizontal sprite-sheet animation by shifting the material's texture offset, with
 * separate materials and frame counts for running and jumping. The player's SendMessage calls
 * drive it: OnJumpStart and OnGroundLose switch to the jump sheet, and OnGroundTouch starts a
 * landing phase that resumes the held jump frames and returns to running when they reach index 1.
 */
using UnityEngine;
using Assets.GalvaTix.scripts.interfaces;

namespace Assets.GalvaTix.scripts {
	public class SpriteSheet : MonoBehaviour {
		
		public enum Animations {
			JUMP, RUN, LAND
		}
		
		/// <summary>
		/// Frames across and down; _uvTieX is swapped for _uvJumpTie when jumping and restored from
		/// startTie.
		/// </summary>
		public int _uvTieX = 1;
		public int _uvTieY = 1;
		public int _fps = 10;
		public int _uvJumpTie;
		
		public int _jumpFramePause;
		
		private Vector2 _size;
		private int _lastIndex = -1;
		
		private int startTie;

		private Animations currentAnimation = Animations.RUN;
		
		public Material jumpMat, runMat;

		private Renderer _myRenderer;
		private float timer = 0f;
		private bool timerPaused = false;

		// Use this for initialization
		void Start () {
			startTie = _uvTieX;
			_size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
			_myRenderer = renderer;
			if(_myRenderer == null) {
				enabled = false;
			}
		}
		
		// Update is called once per frame
		void Update () {
			if(!timerPaused)
				timer += Time.deltaTime;
			// Frames count down: with 4 columns at 10 fps, timer 0.25 gives (int)2.5 % 4 = 2, so
			// index 4-2 = 2; index runs 4,3,2,1 and column u = index % 4 runs 0,3,2,1.
			int index = (int)(timer*_fps) % (_uvTieX * _uvTieY);
			index = _uvTieX - index;
			
			// The jump holds frame _jumpFramePause by stopping the timer until landing restarts
			// it.
			if(currentAnimation == Animations.JUMP && index == _jumpFramePause) {
				timerPaused = true;
			}
			
			if(index == 1 && currentAnimation == Animations.LAND) {
				switchAnimation(Animations.RUN);
			}
			
			// Offset is rewritten only when the frame changes; a sheet switch sets _lastIndex to
			// -1 to force it.
			if(index != _lastIndex) {
				int u = index % _uvTieX;
				
				Vector2 offset = new Vector2(u*_size.x, 0f);
				_myRenderer.material.SetTextureOffset("_MainTex", offset);
				_myRenderer.material.SetTextureScale("_MainTex", _size);
				_lastIndex = index;
			}
		}
		
		private void switchAnimation(Animations anim) {
			currentAnimation = anim;
			switch(anim) {
				case Animations.JUMP:
					renderer.material = jumpMat;
					timer = 0;
					_lastIndex = -1;
					_uvTieX = _uvJumpTie;
					_size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
					break;
				case Animations.LAND:
					timerPaused = false;
					break;
				case Animations.RUN:
					renderer.material = runMat;
					timer = 0;
					_lastIndex = -1;
					_uvTieX = startTie;
					_size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
					break;
			}
		}

		public void OnJumpStart() {
			switchAnimation(Animations.JUMP);
		}

		public void OnGroundTouch() {
			switchAnimation(Animations.LAND);
		}

		public void OnGroundLose() {
			switchAnimation(Animations.JUMP);
		}
	}
}
