// Stands in for Unity's camera, sprites, audio and UnityEngine.UI; nothing is drawn or heard.
using System;
using System.Linq;

namespace UnityEngine {

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float aspect = 16f / 9;

		/// <summary>The camera of the object tagged MainCamera.</summary>
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag ("MainCamera").Select (go => go.GetComponent<Camera> ()).FirstOrDefault (); }
		}
	}

	public class Sprite : Object {
		public readonly Bounds bounds;

		public Sprite (string name, Bounds bounds) {
			this.name = name;
			this.bounds = bounds;
		}
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
		public int sortingOrder;
	}

	public class AudioClip : Object {
		public AudioClip (string name) {
			this.name = name;
		}
	}

	/// <summary>Writes the sounds it would play on the console.</summary>
	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip, float volumeScale) {
			Console.WriteLine ("sound " + clip);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Slider : Behaviour {
		public float minValue;
		public float maxValue = 1;
		float current;

		public float value {
			get { return current; }
			set { current = Math.Min (Math.Max (value, minValue), maxValue); }
		}
	}
}
