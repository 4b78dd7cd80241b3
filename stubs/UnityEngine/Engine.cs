// Stands in for Unity's player loop: the scene, the frame, messages, destroys and level loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	/// <summary>What Unity does around the scripts; the host registers the levels and runs the frames.</summary>
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		internal static string levelToLoad;
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();

		/// <summary>The build settings: a scene name and the code that builds it.</summary>
		public static void AddLevel (string name, Action build) {
			levels[name] = build;
		}

		/// <summary>Replaces the scene with the level of that name at once.</summary>
		public static void LoadLevel (string name) {
			foreach (GameObject go in scene) {
				go.inScene = false;
			}
			scene.Clear ();
			destroys.Clear ();
			Physics2D.Clear ();
			levelToLoad = null;
			Application.loadedLevelName = name;
			levels[name] ();
		}

		/// <summary>One frame, with these keys held.</summary>
		public static void Frame (params KeyCode[] keys) {
			Input.Next (keys);
			StartPending ();
			// FixedUpdate runs exactly once per frame here, followed by one physics step. Unity
			// runs it as many times as fixed steps fit into the frame, which can be none or
			// several.
			Broadcast ("FixedUpdate");
			Physics2D.Step (Time.fixedDeltaTime);
			StartPending ();
			Broadcast ("Update");
			foreach (Animator animator in Object.FindObjectsOfType<Animator> ()) {
				animator.Advance (Time.deltaTime);
			}
			Time.time += Time.deltaTime;
			Time.frameCount++;
			foreach (var due in destroys.Where (d => d.Value <= Time.time).ToList ()) {
				destroys.Remove (due);
				DestroyNow (due.Key);
			}
			if (levelToLoad != null) {
				LoadLevel (levelToLoad);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours () {
			return Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled);
		}

		static void StartPending () {
			MonoBehaviour[] pending;
			while ((pending = Behaviours ().Where (b => !b.started).ToArray ()).Length > 0) {
				foreach (MonoBehaviour behaviour in pending) {
					behaviour.started = true;
					Send (behaviour, "Start");
				}
			}
		}

		static void Broadcast (string message) {
			foreach (MonoBehaviour behaviour in Behaviours ().Where (b => b.started).ToList ()) {
				if (behaviour.gameObject.inScene) {
					Send (behaviour, message);
				}
			}
		}

		/// <summary>Calls the method of that name, public or private, on every script of the GameObject.</summary>
		internal static void Send (GameObject go, string message, params object[] args) {
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour> ().ToList ()) {
				Send (behaviour, message, args);
			}
		}

		internal static void Send (Component component, string message, params object[] args) {
			// A message with no matching method is dropped silently here. Unity's SendMessage, by
			// default, logs an error when nothing receives it.
			for (Type type = component.GetType (); type != typeof(MonoBehaviour) && type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod (message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, args.Select (a => a.GetType ()).ToArray (), null);
				if (method != null) {
					try {
						method.Invoke (component, args);
					} catch (TargetInvocationException e) {
						ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
					}
					return;
				}
			}
		}

		internal static void Add (GameObject go) {
			go.inScene = true;
			scene.Add (go);
		}

		internal static void SetInScene (GameObject go, bool inScene) {
			if (inScene) {
				Add (go);
			} else {
				go.inScene = false;
				scene.Remove (go);
			}
			foreach (Transform child in go.transform.children) {
				SetInScene (child.gameObject, inScene);
			}
		}

		/// <summary>Copies a GameObject with its children and components into the scene, then wakes it.</summary>
		internal static GameObject Copy (GameObject original, Vector3? position) {
			var copies = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (original, copies);
			foreach (var pair in copies.Where (p => p.Key is Component && !(p.Key is Transform))) {
				for (Type type = pair.Key.GetType (); type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
						object value = field.GetValue (pair.Key);
						Object mapped;
						field.SetValue (pair.Value, value is Object && copies.TryGetValue ((Object)value, out mapped) ? mapped : value);
					}
				}
				((Component)pair.Value).Copied ();
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position ?? original.transform.position;
			SetInScene (copy, true);
			foreach (Component component in copies.Values.OfType<MonoBehaviour> ()) {
				Send (component, "Awake");
			}
			return copy;
		}

		static GameObject CopyTree (GameObject original, Dictionary<Object, Object> copies) {
			var copy = new GameObject (original.name, false) { tag = original.tag, layer = original.layer };
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component component in original.components.Where (c => !(c is Transform))) {
				copies[component] = copy.Attach ((Component)Activator.CreateInstance (component.GetType ()));
			}
			foreach (Transform child in original.transform.children) {
				GameObject childCopy = CopyTree (child.gameObject, copies);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
			}
			return copy;
		}

		internal static void DestroyLater (Object obj, float delay) {
			destroys.Add (new KeyValuePair<Object, float> (obj, Time.time + delay));
		}

		internal static void DestroyNow (Object obj) {
			var component = obj as Component;
			if (component != null) {
				component.gameObject.components.Remove (component);
				return;
			}
			var go = (GameObject)obj;
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove (go.transform);
			}
			SetInScene (go, false);
		}
	}
}
