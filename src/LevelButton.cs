using UnityEngine;

public class LevelButton : MonoBehaviour {
	public string Scene_Name;
	public int LevelID;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void LoadLevel(){
		// This overwrites any scene name set in the Inspector, so every button loads Street_1.
		Scene_Name = "Street_1";
		Application.LoadLevel (Scene_Name);
	}
}
