using UnityEngine;

public class MyMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// The scene names must be included in the build settings to load.
	/// </summary>
	public void LoadScene_Map(){
		Application.LoadLevel ("Scene_Map");
	}
	public void LoadScene_MainMenu(){
		Application.LoadLevel ("Scene_Menu");
	}
	void LoadPlayerData(){}
}
