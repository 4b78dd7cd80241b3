/*
 * Updates the HUD each fixed step while time runs and the game is not over: health slider, kill
 * text and a two-digit countdown drawn with sprites. The countdown starts at 99 and ends the game
 * through GameMaster at zero.
 */
using UnityEngine;
using UnityEngine.UI;
public class Game_GUI : MonoBehaviour {
	public GameObject player;
	public Slider HP;
	public Slider MP;
	public Image Timer_1;
	public Image Timer_2;
	public int countDown;
	public int countTimer;
	Unit unit;
	GameMaster gm;
	Text killCount;
	public int currentHP;

	// Use this for initialization
	void Start () {
		unit = GameObject.Find ("Player").GetComponent<Unit>();
		HP = transform.Find ("HP").gameObject.GetComponent<Slider>();
		MP = transform.Find ("MP").gameObject.GetComponent<Slider> ();
		gm = GameObject.Find ("GameMaster").GetComponent<GameMaster> ();
		Timer_1 = transform.Find ("Timer_1").gameObject.GetComponent<Image> ();
		Timer_2 = transform.Find ("Timer_2").gameObject.GetComponent<Image> ();
		killCount = transform.Find ("KillCount").gameObject.GetComponent<Text> ();
		countDown = 99;
	}

	void FixedUpdate () {
		//static or gameover
		if(Time.timeScale != 0 & gm.isGameOver==false){
			setHP ();
			setTimer ();
			CountDown ();
			SetKillCount ();
		}
	}
	void setHP(){
		currentHP = GameObject.Find ("Player").GetComponent<UnitAction>().currentHP;
		HP.maxValue = unit.maxHP;
		HP.value = currentHP;
	}
	void setTimer(){
		if(countDown >= 0){
			Sprite[] TimerImage = Resources.LoadAll<Sprite> ("Sprite/Texture_GUI");
			string[] TimerName = new string[TimerImage.Length];
			for(int i = 0 ; i< TimerName.Length;i++){
				TimerName[i]=TimerImage[i].name;
			}
			// Digits come from integer division and remainder: 47 gives 4 and 7, each matched to
			// the Texture_GUI sprite named by that digit.
			int Num_1=countDown/10;
			string Num_1_ImageName = ""+Num_1;
			int Num_2=countDown%10;
			string Num_2_ImageName = ""+Num_2;

			Timer_1.sprite = TimerImage[System.Array.IndexOf(TimerName,Num_1_ImageName)];
			Timer_2.sprite = TimerImage[System.Array.IndexOf(TimerName,Num_2_ImageName)];
		}
	}
	void SetKillCount(){
		killCount.text = "Kills:" + gm.KillCount;
	}
	void CountDown(){
		// One unit drops every 61 fixed steps. At 0, SetGameOver runs once and the count goes to
		// -1, which also stops setTimer.
		if(countDown>0){
			if(countTimer < 60){
				countTimer ++;
			}
			else{
				countTimer = 0;
				countDown--;
			}
		}
		else if(countDown == 0){
			gm.SetGameOver();
			countDown--;
		}
	}
}
