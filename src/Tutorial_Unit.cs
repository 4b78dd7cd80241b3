/*
 * Plays back one demo action picked by UnitID. 1 walks without stopping, 2 to 6 repeat a
 * UnitAction or animator step on a frame counter, and any other ID does nothing.
 */
using UnityEngine;

public class Tutorial_Unit : MonoBehaviour {

	public int UnitID = 0;
	Animator anim;
	int Timer_Action;


	void Start () {
		anim = gameObject.GetComponent<Animator> ();
	}

	void Update () {
		switch (UnitID) {
		case 1:
			//Walk
			anim.SetBool ("isMove", true);
			break;
		case 2:
			//Attack
			if (Timer_Action < 50) {
				Timer_Action ++;
			} else {
				Timer_Action = 0;
				gameObject.GetComponent<UnitAction>().Attack_1();
			}
			break;
		case 3:
			//Defence
			if (Timer_Action < 60) {
				Timer_Action ++;
			} else {
				Timer_Action = 0;
				if (anim.GetBool ("isDefence")) {
					anim.SetBool ("isDefence", false);
				} else {
					anim.SetBool ("isDefence", true);
				}
			}
			break;
		case 4:
			//Hit
			if (Timer_Action < 50) {
				Timer_Action ++;
			} else {
				Timer_Action = 0;
				gameObject.GetComponent<UnitAction>().Hit();
			}
			break;
		case 5:
			//Switch Weapon
			if (Timer_Action < 50) {
				Timer_Action ++;
			} else {
				Timer_Action = 0;
				gameObject.GetComponent<UnitAction>().SwitchWeapon();
			}
			break;
		case 6:
			//Jump
			if (Timer_Action < 60) {
				Timer_Action ++;
			} else {
				Timer_Action = 0;
				anim.SetBool ("isMove", true);
				gameObject.GetComponent<UnitAction>().JumpUp();
			}
			break;
		}
	
	}
}
