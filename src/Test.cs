/*
 * Spawns the Explosion_1_1 prefab from Resources at this object's position whenever it collides
 * with anything tagged Unit.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	void OnCollisionEnter2D (Collision2D col) {
		if (col.gameObject.tag == "Unit") {
			Instantiate (Resources.Load ("Prefabs/Bullet/Explosion_1_1"), transform.position, Quaternion.identity);
		}
	}
}
