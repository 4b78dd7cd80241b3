/*
 * Sets the header texts to "000" at start and fills ten power icons, children Power/1 to Power/10,
 * with the full sprite up to PowerNumber and the empty sprite after it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyHeadLine : MonoBehaviour {
	Text KillCount;
	Text Coin;
	Text Gem;
	public Sprite Power_F;
	public Sprite Power_E;

	// Use this for initialization
	void Start () {
		KillCount = transform.Find ("KillCount/Text").gameObject.GetComponent<Text>();
		Coin = transform.Find ("Coin/Text").gameObject.GetComponent<Text>();
		Gem = transform.Find ("Gem/Text").gameObject.GetComponent<Text>();
		SetHeadLine ();
	}
	void SetHeadLine(){
		KillCount.text = "000";
		Coin.text = "000";
		Gem.text = "000";
		// With PowerNumber 4, icons 1 to 4 get Power_F and icons 5 to 10 get Power_E.
		int PowerNumber = 4;
		for(int i = 1 ; i <= 10 ; i++){
			if(i<=PowerNumber){
				transform.Find ("Power/"+i).gameObject.GetComponent<Image>().sprite = Power_F;
			}
			else{
				transform.Find ("Power/"+i).gameObject.GetComponent<Image>().sprite = Power_E;
			}
		}
	}
	void LoadPlayerData(){
	}
	// Update is called once per frame
	void Update () {
	}
}
