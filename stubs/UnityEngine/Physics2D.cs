// Unity stand-in (not the engine): plain 2D physics. Bodies fall and move by their velocity, stop
// against axis-aligned solid boxes and enter triggers; rays find the nearest box. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class Collider2D : Collider { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal Vector2 min { get { return (Vector2)transform.position + offset - size / 2; } }
		internal Vector2 max { get { return (Vector2)transform.position + offset + size / 2; } }
	}

	public class Rigidbody2D : Component
	{
		internal HashSet<Collider2D> contacts = new HashSet<Collider2D>(), triggers = new HashSet<Collider2D>();
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;

		/// <summary>
		/// Mass is ignored, so velocity grows by force times deltaTime; Unity divides by the body's
		/// mass.
		/// </summary>
		public void AddForce(Vector2 force) { velocity += force * Time.deltaTime; }
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}

	public struct Ray2D
	{
		public Vector2 origin, direction;
		public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			switch (layerName) {
				case "Default": return 0;
				case "Ignore Raycast": return 2;
				// Only these three names are known; Unity's other built-in layers, such as Water,
				// give -1 here.
				case "player": return 8;
			}
			return -1;
		}
	}

	public static class Physics2D
	{
		private const float SKIN = 1e-4f;

		private static BoxCollider2D[] boxes()
		{
			return Engine.liveComponents().OfType<BoxCollider2D>().Where(b => b.enabled).ToArray();
		}

		private static bool overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector2 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x - SKIN && amax.x > bmin.x + SKIN && amin.y < bmax.y - SKIN && amax.y > bmin.y + SKIN;
		}

		internal static void step(float dt)
		{
			BoxCollider2D[] all = boxes();
			foreach (Rigidbody2D body in Engine.liveComponents().OfType<Rigidbody2D>().Where(b => !b.isKinematic).ToArray()) {
				body.velocity.y -= 9.81f * body.gravityScale * dt;
				Transform t = body.transform;
				BoxCollider2D own = body.GetComponent<BoxCollider2D>();
				if (own == null || !own.enabled) {
					t.position = t.position + (Vector3)(body.velocity * dt);
					continue;
				}
				HashSet<Collider2D> touched = new HashSet<Collider2D>();
				Vector2 contact = Vector2.zero;
				// One axis at a time, so that a body resting on a floor slides along it.
				for (int axis = 1; axis >= 0; axis--) {
					float move = (axis == 0 ? body.velocity.x : body.velocity.y) * dt;
					Vector3 p = t.position;
					if (axis == 0) p.x += move; else p.y += move;
					t.position = p;
					foreach (BoxCollider2D s in all) {
						if (s == own || s.isTrigger || !overlap(own, s)) continue;
						p = t.position;
						if (axis == 0) {
							p.x += move > 0 ? s.min.x - own.max.x : s.max.x - own.min.x;
							body.velocity.x = 0;
						} else {
							p.y += move > 0 ? s.min.y - own.max.y : s.max.y - own.min.y;
							body.velocity.y = 0;
						}
						t.position = p;
						touched.Add(s);
						contact = (Vector2)t.position + own.offset;
					}
				}
				// Only enter messages are sent, and only to the moving body; Unity also sends stay
				// and exit messages and tells the other collider.
				foreach (Collider2D s in touched.Where(s => !body.contacts.Contains(s)).ToArray())
					body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = s, contacts = new[] { new ContactPoint2D { point = contact } } }, SendMessageOptions.DontRequireReceiver);
				body.contacts = touched;
				HashSet<Collider2D> inside = new HashSet<Collider2D>(all.Where(s => s != own && s.isTrigger && overlap(own, s)));
				foreach (Collider2D s in inside.Where(s => !body.triggers.Contains(s)).ToArray()) {
					body.gameObject.SendMessage("OnTriggerEnter2D", s, SendMessageOptions.DontRequireReceiver);
					s.gameObject.SendMessage("OnTriggerEnter2D", own, SendMessageOptions.DontRequireReceiver);
				}
				body.triggers = inside;
			}
		}

		/// <summary>The nearest enabled box on the segment whose layer the mask lets through.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			RaycastHit2D best = new RaycastHit2D { distance = float.MaxValue };
			foreach (BoxCollider2D b in boxes()) {
				if ((layerMask & (1 << b.gameObject.layer)) == 0) continue;
				float near = 0, far = distance;
				Vector2 min = b.min, max = b.max;
				if (!slab(origin.x, d.x, min.x, max.x, ref near, ref far) || !slab(origin.y, d.y, min.y, max.y, ref near, ref far)) continue;
				if (near < best.distance) best = new RaycastHit2D { collider = b, distance = near };
			}
			return best.collider != null ? best : new RaycastHit2D();
		}

		private static bool slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
