using UnityEngine;

public class LoadGameScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Used as a boot scene that goes straight on to the menu.
		Application.LoadLevel ("MainMenu_Beta");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
