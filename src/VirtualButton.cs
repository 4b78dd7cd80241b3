/*
 * Connects on-screen buttons to the object named Player. Down and Up handlers set held flags or
 * call UnitAction directly, and FixedUpdate keeps calling MoveLeft or MoveRight while a move
 * button stays held. Starting an action is skipped while unitAction.isFreeze is true, but
 * releasing a move or defence button always takes effect.
 */
using UnityEngine;

public class VirtualButton : MonoBehaviour {

	[HideInInspector]
	public bool MoveLeft_isPressed = false;
	[HideInInspector]
	public bool MoveRight_isPressed = false;
	[HideInInspector]
	public bool Jump_isPressed = false;
	[HideInInspector]
	public bool Attack_isPressed = false;
	[HideInInspector]
	public bool Defence_isPressed = false;
	[HideInInspector]
	public bool Pause_isPressed = false;

	private Animator anim;
	private Unit unit;
	private UnitAction unitAction;
	public GameObject Player;



	void Awake () {

	}

	/// <summary>
	/// Player must exist under that exact name when Start runs, because every handler uses the
	/// components cached here.
	/// </summary>
	void Start () {
		//Load Player
		Player = GameObject.Find ("Player");
		//Load Component
		anim = Player.GetComponent <Animator> ();
		unit = Player.GetComponent <Unit> ();
		unitAction = Player.GetComponent <UnitAction> ();
	}

	//Load Status
	void FixedUpdate () {
		// Movement is applied again each fixed step because UnitAction adds force once per call
		// and caps the speed itself.
		MoveLeft_State ();
		MoveRight_State ();
	}
	

	//Left
	public void MoveLeft_State () {
		if (MoveLeft_isPressed) {
			MoveLeft_Pressed();
		}
	}

	public void MoveLeft_Down () {
		MoveLeft_isPressed = true;
		print ("Left Down");
	}
	
	public void MoveLeft_Up () {
		MoveLeft_isPressed = false;
		print ("Left Up");
		// Releasing the button stops the walk animation directly, since MoveLeft only ever
		// switches it on.
		anim.SetBool("isMove", false);
	}

	public void MoveLeft_Pressed () {
		if (unitAction.isFreeze == false) {
		unitAction.MoveLeft();
		}
	}
	//--- MoveLeft_End ---

	//right
	public void MoveRight_State () {
		if (MoveRight_isPressed) {
			MoveRight_Pressed();
		}
	}
	
	public void MoveRight_Down () {
		MoveRight_isPressed = true;
	}
	
	public void MoveRight_Up () {
		MoveRight_isPressed = false;
		anim.SetBool("isMove", false);
	}

	public void MoveRight_Pressed () {
		if (unitAction.isFreeze == false) {
		unitAction.MoveRight ();
		}
	}
	//--- MoveRight_End ---

	public void Jump () {
		if (unitAction.isFreeze == false) {
			unitAction.JumpUp ();
		}
	}

	public void Defence_State () {
	}

	public void Defence_Down () {
		if (unitAction.isFreeze == false) {
			unitAction.Defence ();
		}
	}

	public void Defence_Up () {
		// Not gated by isFreeze, so letting go always lowers the guard and unlocks flipping.
		unitAction.CancelDefence ();
	}

	public void Defence_Pressed () {
	}

	public void Hit_Down () {
		if (unitAction.isFreeze == false) {
			unitAction.Hit ();
		}
	}

	public void Hit_Up () {
	}

	public void buttonTest () {
		print ("Pressed Button");
	}
	
	public void Pause () {
		// Spawns the Prefabs/Unit resource at its default position.
		Instantiate (Resources.Load ("Prefabs/Unit"));
	}

	public void Attack_Down () {
		if (unitAction.isFreeze == false) {
			unitAction.Attack_1();
		}
	}

}
