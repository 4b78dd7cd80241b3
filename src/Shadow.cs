/*
 * Keeps its sprite and animator off until it lands on anything tagged Ground, which starts the
 * animation, and makes every other collider pass through it. AddUnitToScene, which SetInto calls,
 * spawns unitObject at this position and then removes the shadow.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	bool isActive;
	public bool isInto;
	public GameObject unitObject;
	Animator anim;

	void Start () {
		anim = gameObject.GetComponent<Animator> ();
		gameObject.GetComponent<SpriteRenderer> ().enabled = false;
		anim.enabled = false;
	}

	void Update () {
	
	}

	void SetUnit () {

	}

	void AddUnitToScene () {
		Instantiate (unitObject, transform.position, Quaternion.identity);
		Destroy (gameObject, 0f);
	}

	void SetInto () {
		AddUnitToScene ();
	}

	void SetOut () {
		print ("Out");
	}

	void OnCollisionEnter2D (Collision2D col) {
		if (col.gameObject.tag == "Ground") {
			anim.enabled = true;
		} else {
			Physics2D.IgnoreCollision (col.gameObject.collider2D, gameObject.collider2D, true);
		}
	}
}
