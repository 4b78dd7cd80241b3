// Stands in for Unity's runtime services: Application, Input, Time, Screen, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum RuntimePlatform {
		WindowsPlayer,
		LinuxPlayer,
		IPhonePlayer,
		Android,
	}

	public static class Application {
		/// <summary>Set by the host.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName;

		/// <summary>Loads the level at the end of the frame; it must be in the build settings.</summary>
		public static void LoadLevel (string name) {
			if (!Engine.levels.ContainsKey (name)) {
				throw new ArgumentException ("Level '" + name + "' is not in the build settings");
			}
			Engine.levelToLoad = name;
		}

		/// <summary>There is no hosting web page here: the call is written on the console.</summary>
		public static void ExternalCall (string functionName, params object[] args) {
			Console.WriteLine ("ExternalCall " + functionName + "(" + string.Join (", ", args.Select (a => a is string ? "\"" + a + "\"" : a)) + ")");
		}
	}

	public enum KeyCode {
		None,
		Return,
		Space,
		A,
		D,
		J,
		K,
		L,
		R,
		S,
		W,
		RightShift,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static HashSet<KeyCode> before = new HashSet<KeyCode> ();

		internal static void Next (IEnumerable<KeyCode> keys) {
			before = held;
			held = new HashSet<KeyCode> (keys);
		}

		public static bool GetKey (KeyCode key) {
			return held.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return held.Contains (key) && !before.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key) {
			return !held.Contains (key) && before.Contains (key);
		}
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 in this stub, where Unity measures deltaTime anew each frame.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		public static int frameCount;
	}

	public static class Screen {
		/// <summary>
		/// A fixed 960 here, where Unity reports the width of the actual screen or window.
		/// </summary>
		public static int width = 960;
	}

	/// <summary>Kept in PlayerPrefs.txt in the working directory, read back at first use.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
				}
				return prefs;
			}
		}

		public static bool HasKey (string key) {
			return Prefs.ContainsKey (key);
		}

		public static int GetInt (string key, int defaultValue) {
			int value;
			return Prefs.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Prefs[key] = value;
		}

		public static void Save () {
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>The assets the host registered under a path, and text files under the build's Resources folder.</summary>
	public static class Resources {
		static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]> ();

		public static void Add (string path, params Object[] objects) {
			assets[path] = objects;
		}

		public static Object Load (string path) {
			return Load (path, typeof(Object));
		}

		public static Object Load (string path, Type systemTypeInstance) {
			return LoadAll (path).FirstOrDefault (systemTypeInstance.IsInstanceOfType);
		}

		public static T[] LoadAll<T> (string path) where T : Object {
			return LoadAll (path).OfType<T> ().ToArray ();
		}

		static Object[] LoadAll (string path) {
			Object[] found;
			if (assets.TryGetValue (path, out found)) {
				return found;
			}
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			string text = Directory.Exists (folder) ? Directory.GetFiles (folder, Path.GetFileName (path) + ".*").FirstOrDefault () : null;
			return text == null ? new Object[0] : new Object[] { new TextAsset { name = Path.GetFileName (path), text = File.ReadAllText (text) } };
		}
	}

	public class TextAsset : Object {
		public string text;
	}
}
