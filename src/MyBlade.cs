/*
 * A short-lived melee hitbox spawned beside a unit. It removes itself 0.08 s after waking, and
 * SetBlade must bind it to its wielder: SetBlade places it AttackDistance ahead in the facing
 * direction, parents it to the wielder, may lunge the wielder forward and adds to the wielder's
 * action delay. When the trigger touches a "Unit", CheckTarget weighs attack timing, team and
 * blocking. AttackTarget then applies damage, knockback, sound and a blood effect.
 */
using UnityEngine;

public class MyBlade : MonoBehaviour{

    /// <summary>
    /// Built on each hit in AttackTarget from PushForce_X and PushForce_Y, with X negated when the
    /// wielder faces left.
    /// </summary>
    Vector2 PushForce;
    public int PushForce_X;
    public int PushForce_Y;  
    public int Move_X;
    public int Move_Y;
    /// <summary>
    /// Horizontal offset from the wielder's position where the blade is placed; the tutorial branch
    /// doubles it.
    /// </summary>
    public int AttackDistance;  
	/// <summary>
	/// When true, a blocked blade breaks the guard (see the branch in CheckTarget); when false, a
	/// block pushes both units apart instead.
	/// </summary>
	public bool isHit = false;

    GameObject UnitObject;
	Unit unit;
	AudioSource soundEffect;	
	Animator anim;
	UnitAction unitAction;

    public int TimeDelay;
    public int Damage;

    public Object audio_1;
    public Object audio_2;  

	void Awake(){
      // The timer starts in Awake, so the hitbox lasts 0.08 s counted from when it wakes, not from
      // when SetBlade is called.
      Destroy(this.gameObject,0.08f);
	}	

	// Use this for initialization
	public void SetBlade (GameObject obj) {		
		UnitObject = obj;
		unit = UnitObject.GetComponent<Unit> ();
		soundEffect = UnitObject.GetComponent<AudioSource> ();
		anim = UnitObject.GetComponent<Animator> ();
		unitAction = UnitObject.GetComponent<UnitAction> ();

		// Keeps the blade's trigger from touching its own wielder's collider.
		Physics2D.IgnoreCollision (UnitObject.collider2D, this.gameObject.collider2D);

		// Overwrites any Inspector value. With 10, the wielder's delay grows by 10 and
		// AttackTarget adds 20 to the target's delay.
		TimeDelay = 10;
		
		if (UnitObject.GetComponent<Tutorial_Unit> () != null) {
			Move_X = 0;
			Move_Y = 0;
			
			PushForce_X = 0;
			PushForce_Y = 0;

			this.transform.localScale = new Vector3(1,1,1);	
		}	

		// Facing counts as left only when scale x is exactly -1. For example, a wielder at x=5
		// with AttackDistance 3 facing left puts the blade at x=2.
		if (UnitObject.transform.localScale.x == -1) {
			this.transform.position = new Vector3 (UnitObject.transform.position.x - AttackDistance, UnitObject.transform.position.y, 0);
			this.transform.localScale = new Vector3 (-1, 1, 1);
		} else {
			this.transform.position = new Vector3 (UnitObject.transform.position.x + AttackDistance, UnitObject.transform.position.y, 0);
			this.transform.localScale = new Vector3 (1, 1, 1);
		}
			
		this.transform.parent = UnitObject.transform;

		// The lunge is set only when the wielder has no pending action delay, and the current y
		// velocity is kept.
		if (unitAction.ActionDelayTimer == 0) {
			if (UnitObject.transform.localScale.x == -1) {
				UnitObject.rigidbody2D.velocity = new Vector2 (-Move_X, UnitObject.rigidbody2D.velocity.y);
			} else {
				UnitObject.rigidbody2D.velocity = new Vector2 (Move_X, UnitObject.rigidbody2D.velocity.y);
			}
		}
			
		// The delay is added after the check above, so this swing's own delay never cancels its
		// own lunge.
		unitAction.ActionDelayTimer += TimeDelay;

		// Runs after placement, so for tutorial units the blade always ends up facing right at
		// twice AttackDistance, whatever the wielder's facing.
		if (UnitObject.GetComponent<Tutorial_Unit> () != null) {
			Move_X = 0;
			Move_Y = 0;
			
			PushForce_Y = 0;
			PushForce_X = 0;
			
			this.transform.localScale = new Vector3(1,1,1);	
			this.transform.position = new Vector3 (UnitObject.transform.position.x + 2* AttackDistance, UnitObject.transform.position.y, 0);
		}
	}	
	
	// Update is called once per frame
	void Update () {
	}

	void CheckTarget(Collider2D col){

        bool isTargetHit = false;

		// Reads layer 0 of the Animator on the touched object.
		AnimatorStateInfo targetState = col.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0); 
		AnimatorStateInfo wielderState = UnitObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
       
		// Timing matters only when the target is itself in an "Attack"-tagged state: the hit lands
		// only if the wielder is further along its animation. For example, target 0.3 against
		// wielder 0.6 lands; equal times or a target ahead leave isTargetHit false.
		if(targetState.IsTag("Attack"))
		{
			print("Blade Hit!!!!!!!!");
			print(UnitObject.name + "Attack-> " + col.gameObject.name);
			print(col.gameObject.name + " time: " + targetState.normalizedTime);
			print(UnitObject.name + " time: " + wielderState.normalizedTime);

			if(targetState.normalizedTime == 0){
				print(col.gameObject.name + " is freeze");
			}
			
			if(wielderState.normalizedTime == 0){
				print(UnitObject.name + " is freeze");
			}
			
			
            if (targetState.normalizedTime < wielderState.normalizedTime)
               {                   
				  isTargetHit = true;
			   }
			   else if(targetState.normalizedTime== wielderState.normalizedTime)
			   {                   
                  print("is Bug_2!!!!!");
			   }
			   else
			   {
				   isTargetHit = false;
                   print("is Bug_3!!!!!");
			   }

		}else{

			// A target that is not mid-attack can always be hit.
			isTargetHit = true;
		}

		// The non-short-circuit & evaluates all three operands. The hit goes ahead only against
		// another team, on a winning exchange, and while the wielder is not down.
		if (!(col.gameObject.GetComponent<Unit> ().TeamID == unit.TeamID) & isTargetHit & !UnitObject.GetComponent<UnitAction>().isDown) {
						
			if(col.gameObject.GetComponent<UnitAction>().anim.GetBool("isDefence")){

				// Equal x scales mean both units face the same way, so the defender's back is
				// turned and the block is ignored.
				if (col.gameObject.transform.localScale.x == UnitObject.transform.localScale.x) {                
                    AttackTarget (col); 
				} else{
							
					// When both the target and the blade face left, nothing happens, not even a
					// sound.
					if(col.gameObject.transform.localScale.x < 0 & this.transform.localScale.x < 0){

					}else{

						// isHit breaks the guard: the target loses its block, is stunned for
						// three times the delay and pushed back 250.
						if (isHit) {
							col.gameObject.GetComponent<UnitAction> ().ActionDelayTimer += TimeDelay*2;

                            col.gameObject.GetComponent<UnitAction>().anim.SetBool("isDefence", false);
                            col.gameObject.GetComponent<UnitAction>().Hurt();

							if (UnitObject.transform.localScale.x == -1) {
								col.gameObject.rigidbody2D.velocity = new Vector2 (-250, 10);
								col.gameObject.GetComponent<UnitAction> ().ActionDelayTimer += TimeDelay;
							} else {
								col.gameObject.rigidbody2D.velocity = new Vector2 (250, 10);
								col.gameObject.GetComponent<UnitAction> ().ActionDelayTimer += TimeDelay;
							}
						} else {
                            // Without a guard break, the wielder is pushed 150 away and the target
                            // 150 the other way with a small lift.
                            if (UnitObject.transform.localScale.x == -1)
                            {
                                UnitObject.rigidbody2D.velocity = new Vector2 (150, 0);
                                col.gameObject.rigidbody2D.velocity = new Vector2(-150, 10);
                            }
                            else
                            {
                                UnitObject.rigidbody2D.velocity = new Vector2(-150, 0);
                                col.gameObject.rigidbody2D.velocity = new Vector2(150, 10);
                            }
						}

							soundEffect.PlayOneShot(audio_2 as AudioClip, 1F);

					}

				}

			}else{      
				
				AttackTarget (col); 
			}
		}

	}

	void AttackTarget(Collider2D col){
        // Stuns the target for TimeDelay plus 10, which is 20 with the value SetBlade sets.
        col.gameObject.GetComponent<UnitAction>().ActionDelayTimer += TimeDelay + 10;
		col.gameObject.GetComponent<UnitAction> ().currentHP -= Damage;

				
		if (UnitObject.transform.localScale.x == -1) {
			PushForce = new Vector2 (-PushForce_X, PushForce_Y);
		} else {
			PushForce = new Vector2 (PushForce_X, PushForce_Y);
		}
		        
		soundEffect.PlayOneShot (audio_1 as AudioClip, 1F);
        
		col.gameObject.rigidbody2D.velocity = PushForce;
		col.gameObject.GetComponent<UnitAction>().Hurt ();
		
		// Random.Range with int arguments excludes its maximum, so this loads Blood_1 or Blood_2.
		GameObject BloodPrefab = Instantiate (Resources.Load ("Prefabs/FX/Blood_" + Random.Range (1, 3)), col.transform.position, Quaternion.identity) as GameObject;
		BloodPrefab.transform.parent = col.transform;		
		Destroy(BloodPrefab,0.3f);
	}

    void OnCollisionEnter2D(Collision2D col)
    {
    }

	/// <summary>
	/// Each trigger entry by a "Unit" can apply a hit, so one blade can strike several units during
	/// its short life.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col) {
		if (col.tag == "Unit") {			
            CheckTarget (col);
        }	
	}


	
}
