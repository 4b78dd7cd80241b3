// Stands in for Unity's engine: objects, the scene's GameObjects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		static int lastID;
		internal readonly int id = ++lastID;
		public virtual string name { get; set; }

		public static Object Instantiate (Object original) {
			// Only a GameObject can be copied here, since a component passed in fails the cast.
			// Unity instead copies that component's GameObject and returns the copied component.
			return Engine.Copy ((GameObject)original, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Engine.Copy ((GameObject)original, position);
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object obj) {
			Destroy (obj, 0f);
		}

		public static void Destroy (Object obj, float t) {
			Engine.DestroyLater (obj, t);
		}

		public static void DestroyImmediate (Object obj) {
			Engine.DestroyNow (obj);
		}

		/// <summary>Every component of type T in the scene, as the host reads them.</summary>
		public static T[] FindObjectsOfType<T> () where T : Component {
			return Engine.scene.SelectMany (go => go.components.OfType<T> ()).ToArray ();
		}

		public override string ToString () {
			return name;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool inScene;

		/// <summary>A new GameObject in the scene.</summary>
		public GameObject (string name) : this (name, true) {
		}

		internal GameObject (string name, bool inScene) {
			this.name = name;
			transform = (Transform)Attach (new Transform ());
			if (inScene) {
				Engine.Add (this);
			}
		}

		/// <summary>A GameObject kept out of the scene, as a prefab asset is (host).</summary>
		public static GameObject Prefab (string name) {
			return new GameObject (name, false);
		}

		public GameObject gameObject { get { return this; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component GetComponent (string type) {
			return components.FirstOrDefault (c => c.GetType ().Name == type);
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T)Added (Attach (new T ()));
		}

		/// <summary>Adds the game's script of that class name.</summary>
		public Component AddComponent (string className) {
			Type type = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (className)).First (t => t != null);
			return Added (Attach ((Component)Activator.CreateInstance (type)));
		}

		internal Component Attach (Component component) {
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		Component Added (Component component) {
			if (inScene) {
				Engine.Send (component, "Awake");
			}
			return component;
		}

		public void SendMessage (string methodName) {
			Engine.Send (this, methodName);
		}

		public static GameObject Find (string name) {
			// This matches the name alone. Unity also reads a name containing '/' as a path
			// through the hierarchy, which here finds only a GameObject with that literal name.
			return Engine.scene.FirstOrDefault (go => go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.Where (go => go.tag == tag).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (string type) {
			return gameObject.GetComponent (type);
		}

		/// <summary>Called on the copy Instantiate makes, once its fields are copied.</summary>
		internal virtual void Copied () {
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print (object message) {
			Console.WriteLine (message);
		}

		internal override void Copied () {
			started = false;
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 position {
			// The world position is the parent's plus the local one. Unlike Unity, parent rotation
			// and scale are ignored, so a flipped or rotated parent doesn't move its children.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting it keeps the world position; the child joins its parent's scene or asset.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
					if (value.gameObject.inScene != gameObject.inScene) {
						Engine.SetInScene (gameObject, value.gameObject.inScene);
					}
				}
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform Find (string path) {
			Transform found = this;
			foreach (string name in path.Split ('/')) {
				found = found.children.FirstOrDefault (c => c.name == name);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		/// <summary>Walks a copy of the children, so destroying them while it runs is safe.</summary>
		public IEnumerator GetEnumerator () {
			return children.ToList ().GetEnumerator ();
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}
}
