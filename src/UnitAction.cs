/*
 * Carries out a unit's movement, jumps, attacks, defence, hurt and down reactions by driving its
 * Rigidbody2D, Animator and AudioSource and by spawning bullet or blade prefabs. Input buttons and
 * tutorial scripts call the public actions, and most of these do nothing while ActionDelayTimer is
 * nonzero. Unless GameMaster reports a pause, FixedUpdate recomputes ground and jump state, counts
 * the delay timer down and copies currentHP onto the HP slider. Attacks, hits and hurts set
 * isFreeze, which clears only once the timer is back at zero, so callers that check isFreeze stay
 * locked out until then.
 */
using UnityEngine;

public class UnitAction : MonoBehaviour {
	
	public Animator anim;
	private GameMaster gm;
	private AudioSource soundEffect;
	private Unit unit;

	//Regist Action
	float PushForce_X;
	float PushForce_Y;
	Vector2 PushForce;
	
	public int ActionDelayTimer;

	//HP
	private UnityEngine.UI.Slider HP_UI;

	public Object Bullet;

	public int JumpCount;
	public bool OnGround;
	public bool EnableJump;
	public bool FlipLock;
	public int TriggerID;
	public bool isFreeze;
	public bool EnableCross;
	public bool isAfterAction;
	public int unitHeight;
	private int LastAttackID;
	public bool isDown;
	public int currentHP;
	public int currentMP;
	public Sprite Weapon_L_1;
	public Sprite Weapon_R_1;
	public Sprite Weapon_L_2;
	public Sprite Weapon_R_2;
	public bool isSwitchWeapon;


	/// <summary>
	/// Needs an object named GameMaster and a child UI/HP that holds a Slider. HP starts full at
	/// unit.maxHP, and the slider's range is 0 to maxHP.
	/// </summary>
	void Start () {
		//Set Component
		gm = GameObject.Find("GameMaster").GetComponent<GameMaster>();
		anim = GetComponent<Animator> ();
		unit = GetComponent <Unit>();
		soundEffect = GetComponent <AudioSource>();
		//Load UI Component
		HP_UI = transform.Find("UI/HP").gameObject.GetComponent<UnityEngine.UI.Slider>();
		// LastAttackID starts at 1, so BladeActive loads Blade_1 if no Attack_1 has run yet.
		LastAttackID = 1;
		currentHP = unit.maxHP;
		HP_UI.maxValue = unit.maxHP;
		HP_UI.minValue = 0;
		JumpCount = 0;

	}

	void Awake () {
	
	}

	void FixedUpdate () {
		if (!gm.isPaused) {
			JumpState();
			ActionDelayCount();
			HP_UI.value = currentHP;
		}
		// This check sits outside the pause test, so a game over stops the walk animation even
		// while paused.
		if (gm.isGameOver) {
			anim.SetBool("isMove", false);
		}
	}

	void UnitState () {
	}

	/// <summary>
	/// Toggles both arm sprites between the _1 and _2 pairs, tracked by isSwitchWeapon. Nothing
	/// happens while ActionDelayTimer is nonzero.
	/// </summary>
	public void SwitchWeapon() {
		print ("switch weapon");
		if (ActionDelayTimer == 0) {
			if (isSwitchWeapon == false) {
				transform.Find("Arm_L/Weapon_L").gameObject.GetComponent<SpriteRenderer>().sprite = Weapon_L_2;
				transform.Find("Arm_R/Weapon_R").gameObject.GetComponent<SpriteRenderer>().sprite = Weapon_R_2;
				isSwitchWeapon = true;
			} else {
				isSwitchWeapon = false;
				transform.Find("Arm_L/Weapon_L").gameObject.GetComponent<SpriteRenderer>().sprite = Weapon_L_1;
				transform.Find("Arm_R/Weapon_R").gameObject.GetComponent<SpriteRenderer>().sprite = Weapon_R_1;
			}
		}
	}

	public void MoveLeft () {
		if (ActionDelayTimer == 0) {
			//Set Animetor
			anim.SetBool ("isMove", true);
			//Set Movement
			if (rigidbody2D.velocity.x > -100f) {
				// Force is added only while leftward speed is under 100, which caps walking speed.
				// For example, at velocity.x -120 no force is applied.
				rigidbody2D.AddForce (new Vector2 (-750f, 0));
			}
			//Flip
			if (!FlipLock) {
				// The UI child is flipped too, so its combined world scale stays 1 and the HP bar
				// does not appear mirrored.
				transform.localScale = new Vector3 (-1, 1, 1);
				transform.Find("UI").localScale = new Vector3 (-1, 1, 1);
			}
		} else {
			// During an action delay the walk animation is switched off instead of moving.
			StopMoving ();
		}
	}
	
	public void MoveRight () {
		if (ActionDelayTimer == 0) {
			//Set Animetor
			anim.SetBool ("isMove", true);
			//Set Movement
			if (rigidbody2D.velocity.x < 100f) {
				rigidbody2D.AddForce (new Vector2 (750f, 0));
			}
			//Flip
			if (!FlipLock) {
				transform.localScale = new Vector3 (1, 1, 1);
				transform.Find("UI").localScale = new Vector3 (1, 1, 1);
			}
		} else {
			StopMoving();
		}
	}

	public void StopMoving () {
		anim.SetBool ("isMove", false);
	}
	
	/// <summary>
	/// Sets vertical velocity to unit.JumpForce directly instead of adding force, keeps the
	/// horizontal speed, and counts the jump toward unit.MaxJump.
	/// </summary>
	public void JumpUp () {

		if (EnableJump == true & ActionDelayTimer == 0) {
			//Sound
			soundEffect.PlayOneShot((AudioClip)Resources.Load ("Audio/j001"), 3);
			//Movement
			Vector2 MovementActionForce = new Vector2 (rigidbody2D.velocity.x, unit.JumpForce);
			rigidbody2D.velocity = MovementActionForce;
			JumpCount++;
		}
	}

	public void JumpRight () {
		
		if (EnableJump == true & ActionDelayTimer == 0) {
			//Sound
			soundEffect.PlayOneShot((AudioClip)Resources.Load ("Audio/j001"), 3);
			//Movement
			Vector2 MovementActionForce = new Vector2 (100f, unit.JumpForce);
			// Side jumps replace the horizontal speed with a fixed 100 toward that side.
			rigidbody2D.velocity = MovementActionForce;
			JumpCount++;
		}
	}

	public void JumpLeft () {
		
		if (EnableJump == true & ActionDelayTimer == 0) {
			//Sound
			soundEffect.PlayOneShot((AudioClip)Resources.Load ("Audio/j001"), 3);
			//Movement
			Vector2 MovementActionForce = new Vector2 (-100f, unit.JumpForce);
			rigidbody2D.velocity = MovementActionForce;
			JumpCount++;
		}
	}
	
	public void JumpState () {
		//JumpState
		Vector2 velocity = rigidbody2D.velocity;
		// A vertical speed under 1 in magnitude counts as grounded, and zeroing JumpCount here
		// refills the jumps.
		if (Mathf.Abs(velocity.y) < 1) {
			anim.SetBool("onGround", true);
			EnableJump = true;
			OnGround = true;
			JumpCount = 0;
		} else {
			// While airborne, rising or EnableCross puts the unit on layer 12, and falling without
			// EnableCross puts it on layer 9.
			if (rigidbody2D.velocity.y > 0 || EnableCross == true) {
				gameObject.layer = 12;
			} else if (rigidbody2D.velocity.y <= 0 & EnableCross == false) {
				gameObject.layer = 9;
			}
			// Example with MaxJump 2: after one jump JumpCount is 1, so a second jump is allowed.
			// After the second, JumpCount is 2 and EnableJump stays false until the unit is
			// grounded.
			if (JumpCount < unit.MaxJump) {
				EnableJump = true;
			} else {
				EnableJump = false;
			}
			OnGround = false;
			anim.SetBool("onGround", false);
		}
		// Runs after the layer choice, so a unit at 0 HP or below always ends on layer 14.
		if (currentHP <= 0) {
			gameObject.layer = 14;
		}

		//Unit Hight
		if (transform.position.y < 65) {
			// Bands by y: below 65 gives 1, between 65 and 130 gives 2, between 130 and 160 gives
			// 3, and above 160 gives 4. At exactly 65, 130 or 160 no branch matches and the
			// previous value stays.
			unitHeight = 1;
		} else if (transform.position.y > 65 & transform.position.y < 130) {
			unitHeight = 2;
		} else if (transform.position.y > 130 & transform.position.y < 160) {
			unitHeight = 3;
		} else if (transform.position.y > 160) {
			unitHeight = 4;
		}
	}
	
	public void Attack_1 () {
		if (ActionDelayTimer == 0) {
			TriggerID = 0;
			isFreeze = true;
			//Random Select Attack Action
			int AI_Atk= Random.Range(1, 4);
			// Random.Range with ints excludes the upper bound, giving 1, 2 or 3. Rolls 1 and 2
			// both play Attack_ID 1 and 3 plays Attack_ID 2, so the first animation comes up two
			// times in three. The roll is kept for BladeActive.
			LastAttackID = AI_Atk;
			switch(AI_Atk){
			case 1:
				anim.SetInteger ("Attack_ID", 1);
				break;
			case 2:
				anim.SetInteger ("Attack_ID", 1);
				break;
			case 3:
				anim.SetInteger ("Attack_ID", 2);
				break;
			}
			anim.SetTrigger ("Attack");
			//play sound
			soundEffect.PlayOneShot((AudioClip)Resources.Load ("Audio/a_s_1"), 1);

			anim.SetBool("isMove", false);
		}
	}

	public void Attack_2 () {
		if (ActionDelayTimer == 0) {
			anim.SetInteger ("Attack_ID", 3);
			anim.SetTrigger ("Attack");
			//play sound
			soundEffect.PlayOneShot((AudioClip)Resources.Load ("Audio/a_s_1"), 1);
			anim.SetBool("isMove", false);
		}
	}
	
	/// <summary>
	/// Unlike the other attacks, this one is not gated by ActionDelayTimer. It adds 30 to the
	/// delay, which then drops by one per FixedUpdate.
	/// </summary>
	public void Attack_3 () {
		ActionDelayTimer = ActionDelayTimer + 30;
		anim.SetInteger ("Attack_ID", 4);
		anim.SetTrigger ("Attack");
		anim.SetBool("isMove", false);
	}

	public void Idle () {
		// Sorting order 0 here and 1 in BowLoad decide whether the left weapon sprite draws below
		// or above other sprites on its sorting layer.
		transform.Find("Arm_L/Weapon_L").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 0;  
	}

	public void BowLoad () {
		transform.Find("Arm_L/Weapon_L").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1;  
	}

	public void BowFire() {
		soundEffect.PlayOneShot((AudioClip)Resources.Load ("Audio/arrow_f"), 1);

		
		// A localScale.x of -1 means facing left, as MoveLeft sets it. The arrow is flipped
		// vertically and sent left at 450.
		if (transform.localScale.x == -1) {
			GameObject myBullet = Instantiate (Resources.Load ("Prefabs/Bullet/Arrow")) as GameObject;
			myBullet.transform.position = new Vector3 (transform.position.x, transform.position.y, 0f);
			myBullet.transform.localScale = new Vector3 (1, -1, 1);
			myBullet.rigidbody2D.velocity = new Vector2 (-450f, 0f);
			myBullet.GetComponent<MyBullet> ().Master = gameObject;
		} else {
			GameObject myBullet = Instantiate (Resources.Load ("Prefabs/Bullet/Arrow")) as GameObject;
			myBullet.transform.position = new Vector3 (transform.position.x, transform.position.y, 0f);
			transform.localScale = new Vector3 (1, 1, 1);
			myBullet.rigidbody2D.velocity = new Vector2 (450f, 0f);
			myBullet.GetComponent<MyBullet> ().Master = gameObject;
		}
	}

	public void BladeActive () {
		// The blade prefab follows the last Attack_1 roll, so LastAttackID 3 loads
		// Prefabs/Blade/Blade_3. SetBlade then hands the blade this unit.
		GameObject myBlade = Instantiate (Resources.Load ("Prefabs/Blade/Blade_" + LastAttackID)) as GameObject;
		myBlade.GetComponent <MyBlade>().SetBlade(gameObject);
	}

	public void HitActive () {
		GameObject myBlade = Instantiate (Resources.Load ("Prefabs/Blade/Hit")) as GameObject;
		myBlade.GetComponent <MyBlade>().SetBlade(gameObject);
	}

	public void BulletFire () {
		// Same facing test as BowFire, with a slower projectile speed of 300.
		if (transform.localScale.x == -1) {
			GameObject myBullet = Instantiate (Resources.Load ("Prefabs/Bullet/Fire_1_1")) as GameObject;
			myBullet.transform.position = new Vector3 (transform.position.x, transform.position.y, 0f);
			myBullet.transform.localScale = new Vector3 (1, -1, 1);
			myBullet.rigidbody2D.velocity = new Vector2 (-300f, 0f);
			myBullet.GetComponent<MyBullet>().Master = gameObject;
		} else {
			GameObject myBullet = Instantiate (Resources.Load ("Prefabs/Bullet/Fire_1_1")) as GameObject;
			myBullet.transform.position = new Vector3 (transform.position.x, transform.position.y, 0f);
			transform.localScale = new Vector3 (1, 1, 1);
			myBullet.rigidbody2D.velocity = new Vector2 (300f, 0f);
			myBullet.GetComponent<MyBullet>().Master = gameObject;
		}
	}

	public void Defence () {
		anim.SetBool ("isDefence", true);
		// FlipLock stops MoveLeft and MoveRight from turning the unit while it defends.
		FlipLock = true;
	}

	public void CancelDefence () {
		anim.SetBool ("isDefence", false);
		FlipLock = false;
	}
	
	public void Hit () {
		if (ActionDelayTimer == 0) {
			TriggerID = 1;
			isFreeze = true;
			//Set Animetor
			anim.SetTrigger ("Hit");
			anim.SetBool("isMove", false);
		}
	}

	public void Die () {
		
	}
	
	public void Hurt () {
		isFreeze = true;
		if (currentHP <= 0) {
			// ActionDelayCount cuts this to 50 on its next tick, so the downed unit stays delayed
			// for about 50 fixed steps.
			ActionDelayTimer = ActionDelayTimer + 9999;
			Down ();
		} else {
			//Random Hurt
			int HurtID = Random.Range (0, 2);
			// Random.Range(0, 2) yields 0 or 1, which picks one of two hurt animations.
			anim.SetInteger ("Hurt_ID", HurtID);
			anim.SetTrigger ("Hurt");
			anim.SetBool("isMove", false);
		}


		//AI-Mode
		if (gameObject.GetComponent<AI>() != null) {
			// An attached AI is told about every hurt, including the fatal one.
			gameObject.GetComponent<AI>().Hurt();
		}

	}

	public void Down () {
		// The Down animation plays only at 0 HP or below. The AI, or GameMaster for the object
		// named Player, is notified either way.
		if (currentHP <= 0) {
			anim.SetTrigger ("Down");
			isDown = true;
		}

		if (gameObject.GetComponent<AI>() != null) {
			gameObject.GetComponent<AI>().Down();
		} else if (gameObject.name == "Player") {
			gm.PlayerDown();
		}

	}

	public void AfterAction () {

	}

	public void ActionDelayCount () {
		// Values over 50 are cut to 50 before the decrement, so 80 becomes 49 after one tick.
		// isFreeze clears only on a tick where the timer is already 0, one step after it reaches
		// zero.
		if (ActionDelayTimer != 0) {
			if (ActionDelayTimer > 50) {
				ActionDelayTimer = 50;
			}
			ActionDelayTimer--;
		} else {
			isFreeze = false;
		}
	}
}
