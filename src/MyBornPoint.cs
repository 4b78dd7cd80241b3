using UnityEngine;

public class MyBornPoint : MonoBehaviour {
	public int unitHeight;


	// Use this for initialization
	void Start () {
		// Uses the same height bands as AI_Point: below 65, 65 to 119, 120 to 159, and 160 or
		// more.
		if(transform.position.y < 65){
			unitHeight = 1;
		}
		else if(transform.position.y >= 65 & transform.position.y < 120){
			unitHeight = 2;
		}
		else if(transform.position.y >= 120 & transform.position.y < 160){
			unitHeight = 3;
		}
		else if(transform.position.y >= 160){
			unitHeight = 4;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
