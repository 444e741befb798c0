/*
 * Drives the player: forward speed that grows to a cap, a two-stage jump, ground detection by
 * downward raycasts, and death on falls, stalls or frontal hits. InputController delivers
 * OnJumpDown and OnJumpUp, which step jumpStatus through GROUND, FIRST_PRESSED, FIRST_RELEASED,
 * SECOND_PRESSED and SECOND_RELEASED. Other scripts on the object learn of jumps and landings
 * through the SendMessage calls OnJumpStart, OnGroundTouch and OnGroundLose. Kill freezes the game
 * by zeroing the time scale. Reset, invoked through Resetter, restores position, speed and jump
 * budgets.
 */
using UnityEngine;
using System.Collections;
using Assets.GalvaTix.scripts.interfaces;
using System.Collections.Generic;

namespace Assets.GalvaTix.scripts {

	public class Player : MonoBehaviour, InputListener, JumpListener, Resettable {

		private const string LOG_PREFIX = "[Player] ";

		public enum JumpStatus {
			GROUND, FIRST_PRESSED, FIRST_RELEASED, SECOND_PRESSED, SECOND_RELEASED
		}

		/// <summary>
		/// Upward velocity added on each boost call while the current stage still has budget.
		/// </summary>
		private const float JUMP_POWER = 0.1f;

		/// <summary>
		/// Entry 0 is the first jump and entry 1 the second; the impulse replaces vertical velocity
		/// when a stage starts.
		/// </summary>
		public float[] jumpImpulse = {5, 3};
		public float speedPerSecond = 5, 
		accelerationPerSecond = 0.25f;
		/// <summary>
		/// Per-stage boost budgets in seconds, copied into curJumpPower at start, on landing and on
		/// reset.
		/// </summary>
		public float[] jumpPower = {1f, 0.6f};
		public float[] curJumpPower = new float[2];
		public JumpStatus jumpStatus = JumpStatus.FIRST_RELEASED;

		public AudioClip punch;
		public AudioClip dirt;
		
		public ParticleSystem jump; 

		private CameraMovement cam;
		private static Player singleton;

		private float curSpeed;
		private Vector3 startPos;	
		private GameObject pow;

		private string playerId, playerName;

		private float lastX = -1f;
		/// <summary>
		/// Stall kills are ignored for one second after this time.
		/// </summary>
		private float lastResetTime = -1f;
		private bool doesVibrate = true;

		public static Player GetInstance() {
			return singleton;
		}

		public float CurrentSpeed { get { return curSpeed; } set { curSpeed = value; } }

		private bool isDead;
		void Awake() {
			// Only the first instance becomes the singleton; later ones switch themselves off.
			if(singleton != null) {
				Debug.LogWarning(LOG_PREFIX + "Start: There's already an instance. Disabling...");
				enabled = false;
			}
			else {
				singleton = this;
			}
			playerId = PlayerPrefs.GetString(Constants.PLAYER_PREVS_ID);
			playerName = PlayerPrefs.GetString(Constants.PLAYER_PREVS_SETTINGS_NAME);
			Debug.Log("playerid: " + playerId);
		}

		// Use this for initialization
		void Start () {
			pow = GameObject.Find("POW!");
			// An object named POW! must exist in the scene; it stays hidden until Kill shows it.
			pow.SetActive(false);
			AudioSource s = GetComponent<AudioSource> ();
			if(s == null) {
				s = gameObject.AddComponent<AudioSource> ();
			}
			// The looping dirt sound starts muted; its volume tracks grounding, 1 on landing and 0
			// when jumping or dead.
			s.clip = dirt;
			s.loop = true;
			s.volume = 0;
			s.Play ();
			Resetter.GetInstance ().Register (this);
			InputController.GetInstance ().Register (this as InputListener);
			// Registered once per listener interface so both kinds of input reach it.
			InputController.GetInstance ().Register (this as JumpListener);
			InputController.GetInstance ().Player = this;
			curSpeed = speedPerSecond;
			startPos = transform.position;
			for (int i = 0; i < jumpPower.Length; ++i) {
					curJumpPower [i] = jumpPower [i];
			}
			rigidbody2D.isKinematic = false;
			// Vibration is on only while no vibration key exists in PlayerPrefs; any stored value
			// turns it off.
			doesVibrate = !PlayerPrefs.HasKey (Constants.PLAYER_PREVS_SETTINGS_VIBRATION);
		}
		
		private float sameX = 0;
		// Update is called once per frame
		void Update () {
			// Exact comparison: sameX grows only while x is identical frame to frame, as when
			// blocked.
			bool same = transform.position.x == lastX;
			if(same) {
				sameX += Time.deltaTime;
			}
			else {
				sameX = 0;
			}
			// More than one second without moving kills, unless already dead or within one second
			// of a reset.
			if(sameX > 1f && !isDead && Time.time > lastResetTime + 1f) {
				Kill();
			}
			
			if(isDead && GetComponent<AudioSource>().volume != 0)
				GetComponent<AudioSource>().volume = 0;
			
			if(!isDead) {
				checkDeath();
				checkGrounded ();
				rigidbody2D.AddForce((int)curSpeed*Vector2.right*Time.deltaTime);
				// Horizontal velocity is set straight to curSpeed; the vertical part is kept.
				rigidbody2D.velocity = new Vector2(curSpeed, rigidbody2D.velocity.y);
				// Updated only while alive, so a dead player's x stays fixed for the next
				// comparison.
				lastX = transform.position.x;
			}
		}

		private void checkGrounded() {
			// Two rays 0.5 units left and right of centre, reaching 0.6 down and ignoring the
			// player layer, so either edge can find ground.
			Ray2D r = new Ray2D (transform.position, -Vector2.up);
			const float MAX_DISTANCE = 0.6f;
			int layerMask = ~(1 << LayerMask.NameToLayer ("player") );
			RaycastHit2D hit = Physics2D.Raycast (r.origin - Vector2.right * 0.5f, r.direction, MAX_DISTANCE, layerMask);
			RaycastHit2D hit2 = Physics2D.Raycast (r.origin + Vector2.right * 0.5f, r.direction, MAX_DISTANCE, layerMask);
			bool miss = !hit && !hit2;
			if(!miss) {
				// Landing counts only while falling onto a non-trigger collider, so rising through
				// a platform or touching a trigger does not ground.
				if(rigidbody2D.velocity.y < 0) {
					if((hit && !hit.collider.isTrigger) || (hit2 && !hit2.collider.isTrigger)) 
						setGrounded(); 
				}
			} else {
				// Walking off an edge without jumping leaves FIRST_RELEASED, so the next press
				// takes the second-jump path.
				if (jumpStatus == JumpStatus.GROUND) {
					JStatus = JumpStatus.FIRST_RELEASED;
					SendMessage("OnGroundLose", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		private void setGrounded() {
			JStatus = JumpStatus.GROUND;
			GetComponent<AudioSource>().volume = 1f;
			SendMessage("OnGroundTouch", SendMessageOptions.DontRequireReceiver);
			// Landing refills both stage budgets.
			for (int i = 0; i < jumpPower.Length; ++i) {
					curJumpPower [i] = jumpPower [i];
			}
		}

		void FixedUpdate() {
			// Speed grows by accelerationPerSecond each second, capped at
			// MAX_SPEED*(1+acceleration); with defaults 20*1.25 = 25.
			curSpeed = Mathf.Min(Constants.MAX_SPEED*(1+accelerationPerSecond), curSpeed + accelerationPerSecond*Time.deltaTime);

		}

		void checkDeath() {
			// Falling to y = -5 or below counts as death.
			if(transform.position.y <= -5) {
				Kill();
			}
		}
		
		public void Kill() {
			AudioSource source = pow.GetComponent<AudioSource>();
			if(source == null) {
				source = pow.AddComponent<AudioSource>();
			}
			source.PlayOneShot(punch);
			if(doesVibrate)
				Handheld.Vibrate();
			pow.SetActive(true);
			// Zeroing gravity and time scale and disabling the collider stop all further motion
			// and hits; Reset restores gravity and the collider.
			rigidbody2D.gravityScale = 0;
			Time.timeScale = 0;
			GetComponent<AudioSource>().volume = 0;
			isDead = true;
			collider2D.enabled = false;
		}
		
		private IEnumerator killAnimations(float time) {
			float elapsed = 0;
			while(elapsed < time) {
				Time.timeScale = Mathf.Lerp(1, 0, elapsed/time);
				elapsed += Time.deltaTime;
				yield return null;
			}
			
			Time.timeScale = 0;
		}
		
		public void OnCollisionEnter2D(Collision2D col) {
			ContactPoint2D contact = col.contacts[0];
			
			// Three short rays to the right, from 0.5 above, 0.3 below and at the centre, detect a
			// wall in front; any non-trigger hit kills.
			Ray2D r = new Ray2D (transform.position + 0.5f * Vector3.up, Vector2.right);
			RaycastHit2D hit;
			const float MAX_DISTANCE = 0.6f;
			// The mask skips the player and Ignore Raycast layers.
			hit = Physics2D.Raycast (r.origin, r.direction, MAX_DISTANCE, ~(1 << LayerMask.NameToLayer("player") | 1 << LayerMask.NameToLayer("Ignore Raycast")));
			if (hit)
				killCollision(ref r, ref hit);
			r = new Ray2D (transform.position - 0.3f * Vector3.up, Vector2.right);
			hit = Physics2D.Raycast (r.origin, r.direction, MAX_DISTANCE, ~(1 << LayerMask.NameToLayer("player") | 1 << LayerMask.NameToLayer("Ignore Raycast")));
			if (hit)
				killCollision(ref r, ref hit);
			r = new Ray2D (transform.position, Vector2.right);
			hit = Physics2D.Raycast (r.origin, r.direction, MAX_DISTANCE, ~(1 << LayerMask.NameToLayer("player") | 1 << LayerMask.NameToLayer("Ignore Raycast")));
			if (hit)
				killCollision(ref r, ref hit);
			
			// Any contact, after the wall checks, sets GROUND and unmutes the run sound.
			JStatus = JumpStatus.GROUND;
			GetComponent<AudioSource>().volume = 1f;
			SendMessage("OnGroundTouch", SendMessageOptions.DontRequireReceiver);
		}
		
		private void killCollision(ref Ray2D r, ref RaycastHit2D hit) {
			// The isDead check means several hitting rays in one collision kill only once.
			if(!hit.collider.isTrigger && !isDead) {
				Debug.DrawRay (r.origin, r.direction);
				Kill();
			}
		}
		
		private bool isGroundCollider(Collision2D col) {
			return col.collider.tag == "Ground";

		}
		
		public void OnJumpDown() {
			switch(jumpStatus) {
				// On the ground a press starts jump one; a further press while still FIRST_PRESSED
				// draws boost from budget 0.
				case JumpStatus.GROUND:
					applyImpulse(0);
					JStatus = JumpStatus.FIRST_PRESSED;
					break;
				case JumpStatus.FIRST_PRESSED:
					calcJumpForce(0);
					break;
				case JumpStatus.FIRST_RELEASED:
					{
						// A short ray below the left edge decides: nothing solid means a real
						// second jump; solid ground means the player has landed, so budgets refill
						// and a fresh first jump starts.
						Ray2D r = new Ray2D (transform.position - Vector3.right * 0.5f, -Vector2.up * 1.5f);
						RaycastHit2D hit;
						const float MAX_DISTANCE = 0.5f;
						int layerMask = ~(1 << LayerMask.NameToLayer ("player"));
						hit = Physics2D.Raycast (r.origin, r.direction, MAX_DISTANCE, layerMask );
						bool miss = !hit || hit.collider.isTrigger;
						if(miss) {
							applyImpulse(1);
							JStatus = JumpStatus.SECOND_PRESSED;
						}
						else {
							setGrounded();
							applyImpulse(0);
							JStatus = JumpStatus.FIRST_PRESSED;
						}
						break;
					}
				// SECOND_RELEASED has no case, so presses do nothing until grounded.
				case JumpStatus.SECOND_PRESSED:
					calcJumpForce(1);
					break;

			}
		}
		
		public void OnJumpUp() {
			// Releases only advance from a pressed state.
			if(jumpStatus == JumpStatus.FIRST_PRESSED) {
				JStatus = JumpStatus.FIRST_RELEASED;
			}
			else if(jumpStatus == JumpStatus.SECOND_PRESSED) {
				JStatus = JumpStatus.SECOND_RELEASED;
			}
		}
		
		private void applyImpulse(int ind) {
			// Spawns a copy of the jump particle object below the feet, removed after one second.
			Destroy (Instantiate (jump.gameObject, transform.position + Vector3.down * 0.5f, Quaternion.Euler(270, 0, 0)), 1f);
			// Vertical velocity is replaced, not added, so each impulse is the same whatever the
			// fall speed.
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, jumpImpulse[ind]);
			GetComponent<AudioSource>().volume = 0f;
			SendMessage("OnJumpStart", SendMessageOptions.DontRequireReceiver);
		}
		
		private void calcJumpForce(int ind) {
			// Each call drains deltaTime from the stage budget and adds JUMP_POWER upward; the
			// call that empties it still boosts, later ones do nothing. Budget 1 at 60 fps gives
			// about 60 boosts of 0.1.
			if(curJumpPower[ind] > 0) {
				float t = curJumpPower[ind] - Time.deltaTime;
				if(t <= 0) {
					t = curJumpPower[ind];
					curJumpPower[ind] = 0;
				}
				else {
					curJumpPower[ind] = t;
				}
				rigidbody2D.velocity += Vector2.up * JUMP_POWER;
			}
		}

		public JumpStatus JStatus { set { jumpStatus = value; } }

		public void OnAnywhere() {
		}

		public void OnAbort() {
		}
		
		public bool IsDead {
			get { return isDead; }
		}

		/// <summary>
		/// Restarts with upward velocity 1, gravity 0.8 and status FIRST_RELEASED, so only the
		/// second-jump path is open until landing.
		/// </summary>
		public void Reset() {
			lastResetTime = Time.time;
			isDead = false;
			transform.position = startPos;
			curSpeed = speedPerSecond;
			rigidbody2D.velocity = Vector2.up;
			collider2D.enabled = true;
			rigidbody2D.gravityScale = .8f;
			jumpStatus = JumpStatus.FIRST_RELEASED;
			if(pow != null) {
				pow.SetActive(false);
			}
			for (int i = 0; i < jumpPower.Length; ++i) {
					curJumpPower [i] = jumpPower [i];
			}
		}
	}
}
