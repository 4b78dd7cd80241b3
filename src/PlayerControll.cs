/*
 * Turns keyboard input into UnitAction calls each frame for the player's unit. It reads the scene
 * object named "GameMaster" and ignores all input while the game is paused or over, or while the
 * unit is frozen. Movement and defence follow held keys, while attack, hit, jump and weapon switch
 * fire once per press.
 */
using UnityEngine;

public class PlayerControll : MonoBehaviour {

	Animator anim;
	Unit unit;
	UnitAction unitAction;
	GameMaster gm;
    public GameObject Menu;
    public bool isPaused = false;
	// Use this for initialization
	void Start () {		
		gm = GameObject.Find ("GameMaster").GetComponent<GameMaster> ();		
		anim = GetComponent<Animator> ();
		unit = GetComponent<Unit> ();
		unitAction = GetComponent<UnitAction> ();
	}
	
	// Update is called once per frame
	void FixedUpdate () {

	}

	// Update is called once per frame
	void Update () {

		if(!unitAction.isFreeze && ! gm.isPaused && !gm.isGameOver){

		if (Input.GetKey(KeyCode.A)||Input.GetKey(KeyCode.LeftArrow)) {											
			unitAction.MoveLeft();
		}
					
		if (Input.GetKey(KeyCode.D)||Input.GetKey(KeyCode.RightArrow)) {						
			unitAction.MoveRight();					
		}

        if (Input.GetKeyDown(KeyCode.J))
        {
           
            // The switched-weapon flag picks Attack_1_ID or Attack_2_ID from Unit; the ID's value
            // then chooses the attack method, and IDs outside 1 to 3 do nothing.
            int AttackID = 0;

            if (!unitAction.isSwitchWeapon){
                AttackID = unit.Attack_1_ID;                
            }
            else{
                AttackID = unit.Attack_2_ID;                 
            }

            switch (AttackID)
            {
                case 1:
                    unitAction.Attack_1();
                    break;
                case 2:
                    unitAction.Attack_2();
                    break;
                case 3:
                    unitAction.Attack_3();
                    break;
                default:
                    break;
            }
          }

        // Defence is called on every frame K is held and CancelDefence on every other frame, so
        // releasing K ends blocking on the next update.
        if (Input.GetKey(KeyCode.K))
        {								
			unitAction.Defence();		
        }
        else{
	
			unitAction.CancelDefence();		
	
		}

        if (Input.GetKeyDown(KeyCode.L))
        {           
			unitAction.Hit();			
        }
				
		if (Input.GetKeyDown(KeyCode.Space))
		{									
			unitAction.JumpUp();		
		}

        if (Input.GetKeyDown(KeyCode.RightShift))
        {
			
			unitAction.SwitchWeapon();
        }
				
		//Idle
		if(Input.GetKeyUp(KeyCode.A)||Input.GetKeyUp(KeyCode.D)
		   ||Input.GetKeyUp(KeyCode.W)||Input.GetKeyUp(KeyCode.S)
		   ||Input.GetKeyUp(KeyCode.LeftArrow)||Input.GetKeyUp(KeyCode.RightArrow)
		   ||Input.GetKeyUp(KeyCode.UpArrow)||Input.GetKeyUp(KeyCode.DownArrow)){
			anim.SetBool("isMove", false);
		}
	}
	}
}
