using UnityEngine;

/// <summary>
/// Pushes anything it touches that has a 2D rigidbody and is not tagged Ground.
/// </summary>
public class Weapon : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.tag != "Ground" && col.gameObject.rigidbody2D != null) {
			print (col.gameObject.name);
			Vector2 force = new Vector2 (200, 0);
			// Always pushes toward +x, whichever way the weapon faces.
			col.gameObject.rigidbody2D.AddForce (force);
		}
	}
}
