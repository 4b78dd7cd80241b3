/*
 * Fills the game-over screen when it appears. It keeps the highest kill count under the
 * PlayerPrefs key "Best", raising it only when the current count is higher. It uploads that best
 * through a KongregateAPI component on the same object and shows kills, best and a restart tip.
 * Pressing R reloads Street_1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {
	public GameObject AiTarget;
	private GameMaster gameMaster;
	public Text tip;
	public Text kills;
	public Text best;

	// Use this for initialization
	void Start () {
		gameMaster = GameObject.Find ("GameMaster").GetComponent<GameMaster> ();
		AiTarget = GameObject.Find ("Player");
		KongregateAPI kapi = (KongregateAPI)GetComponent ("KongregateAPI");
		string killString = "KILLS:" + gameMaster.KillCount;
		string bestString;
		int bestScore;
		// With no stored key, the current count becomes the best.
		if (PlayerPrefs.HasKey ("Best")) {
			bestScore = PlayerPrefs.GetInt ("Best", 0);
			if (bestScore < gameMaster.KillCount) {
				PlayerPrefs.SetInt ("Best", gameMaster.KillCount);
				PlayerPrefs.Save ();
			}
		}
		else{
			PlayerPrefs.SetInt ("Best", gameMaster.KillCount);
			PlayerPrefs.Save ();
		}
		kapi.UpLoadScore (PlayerPrefs.GetInt("Best",0));

		bestString = "BEST:" + PlayerPrefs.GetInt ("Best", 0);
		tip = transform.Find ("Tip").gameObject.GetComponent<Text>();
		best = transform.Find ("Best").gameObject.GetComponent<Text> ();
		kills = transform.Find ("Kills").gameObject.GetComponent<Text> ();
		tip.text = "Press R to Restart";
		kills.text = killString;
		best.text = bestString;
	}
	void Update(){
		if (Input.GetKeyDown (KeyCode.R)) {
			Application.LoadLevel ("Street_1");
		}
	}
	void SetGameOver(){
	}
}
