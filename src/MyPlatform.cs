using UnityEngine;

public class MyPlatform : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Only logs collision events, along with the bounds of this object's sprite.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col){
		print ("Enter");
		print (this.gameObject.GetComponent<SpriteRenderer> ().sprite.bounds);
	}
	void OnCollisionStay2D(Collision2D col){
		print ("Stay");
	}
	void OnCollisionExit2D(Collision2D col){
		print ("Exit");
	}
}
