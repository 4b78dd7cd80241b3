using UnityEngine;

public class MainMenu_Bata : MonoBehaviour {
	Animator anim;
	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Return)){
				AudioClip ButtonClip = Resources.Load ("Audio/StartGame")as AudioClip;
				gameObject.GetComponent<AudioSource> ().PlayOneShot (ButtonClip,20F);
				// The scene is not loaded here; the "StartGame" animation is expected to call
				// StartGame.
				anim.SetTrigger ("StartGame");
			}
	}
	public void StartGame(){
		Application.LoadLevel ("Tutorial");
	}
}
