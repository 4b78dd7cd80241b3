using UnityEngine;

public class MyTutorial : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Enter leaves the tutorial for the first level.
		if(Input.GetKeyDown(KeyCode.Return)){
			Application.LoadLevel ("Street_1");
		}
	}
}
