// The start: plays Unity's part. It loads the first scene (or the one --scene names), runs one frame,
// then reads a line a frame: key names held, Object.Method words sent as a button's click, an optional
// count of frames first.
// After each line it prints what the screen shows, in text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main (string[] args) {
		string platform = Option (args, "--platform");
		if (platform != null) {
			Application.platform = (RuntimePlatform)Enum.Parse (typeof(RuntimePlatform), platform);
		}
		Game.Setup ();
		Engine.LoadLevel (Option (args, "--scene") ?? "LoadGameScene");
		Engine.Frame ();
		ShowNewScene ();
		PrintScreen ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (RunLine (line)) {
				PrintScreen ();
			}
		}
	}

	/// <summary>The value after that option, as in --platform Android or --scene Scene_Menu (a scene opened to play).</summary>
	static string Option (string[] args, string name) {
		int at = Array.IndexOf (args, name);
		return at >= 0 ? args[at + 1] : null;
	}

	static bool RunLine (string line) {
		string[] words = line.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		if (words.Length > 0 && int.TryParse (words[0], out frames)) {
			words = words.Skip (1).ToArray ();
		} else {
			frames = 1;
		}
		var keys = new List<KeyCode> ();
		var clicks = new List<KeyValuePair<GameObject, string>> ();
		foreach (string word in words) {
			KeyCode key;
			int dot = word.LastIndexOf ('.');
			GameObject target = dot > 0 ? GameObject.Find (word.Substring (0, dot)) : null;
			if (target != null) {
				clicks.Add (new KeyValuePair<GameObject, string> (target, word.Substring (dot + 1)));
			} else if (!char.IsDigit (word[0]) && Enum.TryParse (word, out key)) {
				keys.Add (key);
			} else {
				Console.WriteLine ("can't read '" + word + "': the line is skipped");
				return false;
			}
		}
		foreach (var click in clicks) {
			click.Key.SendMessage (click.Value);
		}
		for (int i = 0; i < frames; i++) {
			Engine.Frame (keys.ToArray ());
		}
		ShowNewScene ();
		return true;
	}

	/// <summary>A scene loaded at the end of the last frame is shown once its first frame has run, as Unity draws it.</summary>
	static void ShowNewScene () {
		if (UnityEngine.Object.FindObjectsOfType<Transform> ().First () != shown) {
			Engine.Frame ();
		}
		shown = UnityEngine.Object.FindObjectsOfType<Transform> ().First ();
	}

	static Transform shown;

	static void PrintScreen () {
		Console.WriteLine ("== " + Application.loadedLevelName + ", frame " + Time.frameCount + (Camera.main == null ? "" : ", camera " + Camera.main.transform.position));
		foreach (GameObject unit in GameObject.FindGameObjectsWithTag ("Unit")) {
			Animator anim = unit.GetComponent<Animator> ();
			string state = anim.current != null ? anim.current.name : anim.GetBool ("isDefence") ? "Guard" : anim.GetBool ("isMove") ? "Move" : "Idle";
			Console.WriteLine ("  " + unit.name + " " + unit.transform.position + (unit.transform.localScale.x < 0 ? " left" : " right")
				+ " HP " + unit.GetComponent<UnitAction> ().currentHP + " " + state);
		}
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ()) {
			Console.WriteLine ("  " + Path (text) + ": " + text.text);
		}
		foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider> ().Where (s => s.transform.parent.parent == null)) {
			Console.WriteLine ("  " + Path (slider) + ": " + slider.value);
		}
		foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image> ()) {
			Console.WriteLine ("  " + Path (image) + ": " + image.sprite);
		}
	}

	static string Path (Component component) {
		return component.transform.parent == null ? component.name : Path (component.transform.parent) + "/" + component.name;
	}
}
