using UnityEngine;

public class Test : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Spawns an explosion at this object's position whenever it collides with something tagged
	/// Unit.
	/// </summary>
	void OnCollisionEnter2D (Collision2D col) {
		if (col.gameObject.tag == "Unit") {
			GameObject myExplosion = Instantiate (Resources.Load ("Prefabs/Bullet/Explosion_1_1"), new Vector3 (transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler (0f, 0f, 0f)) as GameObject;
		}
	}
}
