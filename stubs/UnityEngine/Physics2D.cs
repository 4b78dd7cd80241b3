// Stands in for Unity's 2D physics, plainly: axis-aligned boxes, no rotation, one landing response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1;
		public float gravityScale = 1;
		public float drag;

		public void AddForce (Vector2 force) {
			velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		internal virtual Vector2 Size () {
			return new Vector2 (0, 0);
		}

		internal Rigidbody2D body {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					if (t.rigidbody2D != null) {
						return t.rigidbody2D;
					}
				}
				return null;
			}
		}

		internal bool Touches (Collider2D other) {
			Vector3 a = transform.position, b = other.transform.position;
			// Boxes are compared at their transform positions using their raw size plus 0.001 of
			// slack, so, unlike in Unity, the transform's scale and the collider's offset don't
			// change a box.
			return Mathf.Abs (a.x - b.x) <= (Size ().x + other.Size ().x) / 2 + 0.001f
				&& Mathf.Abs (a.y - b.y) <= (Size ().y + other.Size ().y) / 2 + 0.001f;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);

		internal override Vector2 Size () {
			return size;
		}
	}

	public class Collision2D {
		public readonly Collider2D collider;

		internal Collision2D (Collider2D collider) {
			this.collider = collider;
		}

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2 (0, -9.81f);
		static readonly HashSet<long> ignoredPairs = new HashSet<long> ();
		static readonly HashSet<long> ignoredLayers = new HashSet<long> ();
		static HashSet<long> contacts = new HashSet<long> ();

		static long Key (int a, int b) {
			return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
		}

		public static void IgnoreCollision (Collider2D collider1, Collider2D collider2, bool ignore = true) {
			Set (ignoredPairs, Key (collider1.id, collider2.id), ignore);
		}

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true) {
			Set (ignoredLayers, Key (layer1, layer2), ignore);
		}

		static void Set (HashSet<long> set, long key, bool add) {
			if (add) {
				set.Add (key);
			} else {
				set.Remove (key);
			}
		}

		internal static void Clear () {
			ignoredPairs.Clear ();
			contacts.Clear ();
		}

		static bool Ignored (Collider2D a, Collider2D b) {
			return ignoredPairs.Contains (Key (a.id, b.id)) || ignoredLayers.Contains (Key (a.gameObject.layer, b.gameObject.layer));
		}

		/// <summary>Moves the bodies, sets falling ones on what they land on, then sends the contact messages.</summary>
		internal static void Step (float dt) {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D> ()) {
				body.velocity = body.velocity + gravity * (body.gravityScale * dt);
				body.velocity = body.velocity * System.Math.Max (0f, 1 - body.drag * dt);
				body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
			}
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D> ().Where (c => c.enabled).ToArray ();
			// Unlike Unity, this is the only collision response: a solid body moving down onto a
			// static box whose top lies below its centre is lifted to rest on it, and bodies
			// otherwise pass through each other.
			foreach (Collider2D a in colliders.Where (c => !c.isTrigger && c.body != null && c.body.velocity.y <= 0)) {
				foreach (Collider2D b in colliders.Where (c => !c.isTrigger && c.body == null)) {
					float top = b.transform.position.y + b.Size ().y / 2;
					if (a.Touches (b) && !Ignored (a, b) && a.transform.position.y > top) {
						Vector3 p = a.body.transform.position;
						a.body.transform.position = new Vector3 (p.x, p.y + top - (a.transform.position.y - a.Size ().y / 2), p.z);
						a.body.velocity = new Vector2 (a.body.velocity.x, 0);
					}
				}
			}
			var now = new HashSet<long> ();
			var ended = new HashSet<long> (contacts);
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = a.body, bodyB = b.body;
					if ((bodyA == null && bodyB == null) || bodyA == bodyB || Ignored (a, b) || !a.Touches (b)) {
						continue;
					}
					long key = Key (a.id, b.id);
					now.Add (key);
					string phase = ended.Remove (key) ? "Stay" : "Enter";
					Contact (a, b, phase);
				}
			}
			foreach (Collider2D a in colliders) {
				foreach (Collider2D b in colliders.Where (c => c.id > a.id && ended.Contains (Key (a.id, c.id)))) {
					Contact (a, b, "Exit");
				}
			}
			contacts = now;
		}

		static void Contact (Collider2D a, Collider2D b, string phase) {
			if (a.isTrigger || b.isTrigger) {
				Engine.Send (a.gameObject, "OnTrigger" + phase + "2D", b);
				Engine.Send (b.gameObject, "OnTrigger" + phase + "2D", a);
			} else {
				Engine.Send (a.gameObject, "OnCollision" + phase + "2D", new Collision2D (b));
				Engine.Send (b.gameObject, "OnCollision" + phase + "2D", new Collision2D (a));
			}
		}
	}
}
