using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test plays through the example's scenes and assets on the stand-in's frames.</summary>
public abstract class Play {

	protected Play () {
		Application.platform = RuntimePlatform.LinuxPlayer;
		Random.seed = 7;
		Game.Setup ();
	}

	/// <summary>Loads a scene and runs its first frame, so every script has started.</summary>
	protected static void Load (string level) {
		Engine.LoadLevel (level);
		Engine.Frame ();
	}

	protected static void Frames (int count, params KeyCode[] keys) {
		for (int i = 0; i < count; i++) {
			Engine.Frame (keys);
		}
	}

	protected static T Find<T> (string name) where T : Component {
		return GameObject.Find (name).GetComponent<T> ();
	}

	protected static UnitAction Player { get { return Find<UnitAction> ("Player"); } }

	/// <summary>An enemy from a prefab, standing on the ground at x, started.</summary>
	protected static UnitAction Spawn (string prefab, float x) {
		var unit = (GameObject)Object.Instantiate (Resources.Load (prefab), new Vector3 (x, 25, 0), Quaternion.identity);
		Engine.Frame ();
		return unit.GetComponent<UnitAction> ();
	}

	/// <summary>Removes the enemies and shadows the level brought in, so a test sets its own.</summary>
	protected static void ClearEnemies () {
		foreach (var go in GameObject.FindGameObjectsWithTag ("Unit").Where (u => u.name != "Player").Concat (Object.FindObjectsOfType<Shadow> ().Select (s => s.gameObject))) {
			Object.DestroyImmediate (go);
		}
	}
}
