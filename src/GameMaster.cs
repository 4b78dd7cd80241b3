/*
 * Holds the shared state other scripts read and set: the player, the kill count and the game-over
 * flags. At start it adds a virtual-button prefab on iPhone and Android, attaches a follow
 * component to the main camera and turns off 2D collisions between several layer pairs. Game over
 * is two-staged: a request flag starts a delay, after which the game-over layer is created.
 */
using UnityEngine;
public class GameMaster : MonoBehaviour {

	Camera mainCamera;
	public GameObject player;
	public bool isPaused;
	public bool isGameOver;
	public bool isWaitForGameOver;
	int Timer_GameOver_1;
	public int KillCount;
	public int GameMode;

	void Start () {
		print (Application.platform);
		player = GameObject.Find ("Player");
		mainCamera = Camera.main;

		//根據裝置加入虛擬按鈕
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			GameObject VButton= Resources.Load ("Prefabs/System/VirtualButton") as GameObject;
			Instantiate (VButton);
		}

		//攝影機綁定Player
		mainCamera.gameObject.AddComponent("FllowTarget");

		Physics2D.IgnoreLayerCollision(12,13,true);

		Physics2D.IgnoreLayerCollision(9,14,true);
		Physics2D.IgnoreLayerCollision(12,14,true);
		Physics2D.IgnoreLayerCollision(0,14,true);
		Physics2D.IgnoreLayerCollision(18,14,true);
	}
	void FixedUpdate () {
		WaitForGameOver ();
	}
	void SetPause(){
		isPaused = true;
	}
	void SetResume(){
		isPaused = false;
	}
	void WaitForGameOver(){
		if(isWaitForGameOver){
			// After a request, 60 fixed steps pass before SetGameOver. The counter then moves to
			// 61, so it fires only once.
			if(Timer_GameOver_1 < 60 ){
				Timer_GameOver_1++;
			}
			else if(Timer_GameOver_1 == 60){
				SetGameOver();
				Timer_GameOver_1++;
			}
		}
	}
	public void PlayerDown(){
		if(!isGameOver){
			isWaitForGameOver = true;
		}
	}
	public void SetGameOver(){
		isGameOver = true;
		Instantiate (Resources.Load ("Prefabs/System/GameOver_Layer"));
	}
	public void AddKillCount(){
		KillCount+=1;
		print ("Kill Count: " + KillCount);
	}
}
