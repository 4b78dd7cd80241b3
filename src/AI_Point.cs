using UnityEngine;

public class AI_Point : MonoBehaviour {
	//在Point中記錄UnitJump方向
	public int JumpDirection;
	//Pointer Stop
	public bool isEnd;
	//PointerHeight
	public int unitHeight;

	// Use this for initialization
	void Start () {
		// Sorts the point into height bands by world Y: below 65 is 1, 65 to 119 is 2, 120 to 159
		// is 3, and 160 or more is 4.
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
