/*
 * A projectile owned by a Master unit. Start reads the master's UnitAction, schedules the bullet's
 * removal after 3 seconds and adds 10 to the master's action delay. Touching "Ground" removes it.
 * Touching a "Unit" of another team removes it and spawns dust; a blocker facing the right way
 * then deflects it, and any other target goes to AttackTarget for damage and knockback.
 */
using UnityEngine;

public class MyBullet : MonoBehaviour {

    public int Bullet_ID;
    public int BulletSpeed;
    public bool isFlipX;
	/// <summary>
	/// Must be assigned before Start runs, since Start and CheckTarget read its components.
	/// </summary>
	public GameObject Master;

    UnitAction unitAction;

    public int Damage;
    public int TimeDelay;

    void Start()
    {
        unitAction = Master.GetComponent<UnitAction>();
		Destroy (this.gameObject, 3);
        // Overwrites any Inspector value, so each bullet adds 10 to the master's delay.
        TimeDelay = 10;
        unitAction.ActionDelayTimer += TimeDelay;
    }

	// Use this for initialization
	void Awake () {

    }
	
	// Update is called once per frame
	void FixedUpdate () {
        
    }


    void CheckTarget(Collider2D col) {

        if (col.gameObject.GetComponent<Unit>().TeamID != Master.gameObject.GetComponent<Unit>().TeamID)
        {

            // A zero delay still lets the rest of this method run; the object is removed at the
            // end of the frame.
            Destroy(this.gameObject, 0);
			GameObject dustPrefab = Instantiate (Resources.Load("Prefabs/FX/Dust_1_1"), 
			                                      new Vector3(this.transform.position.x+2,this.transform.position.y+0.1f,this.transform.position.z),
			                                      Quaternion.identity) as GameObject;
			Destroy (dustPrefab,0.65f);
            if (col.gameObject.GetComponent<Animator>().GetBool("isDefence"))
            {
                // The block works only for these two pairings of the defender's facing and the
                // bullet's y scale. The defender is then knocked 200 sideways with a lift of 50
                // and takes no damage; any other pairing lets the hit land.
                if (((col.transform.localScale.x == 1 & this.transform.localScale.y == -1)))
                {

                    col.gameObject.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Audio/d_h_1") as AudioClip, 0.5f);

                    col.gameObject.rigidbody2D.velocity = new Vector2(-200, 50);
                }
                else if (((col.transform.localScale.x == -1 & this.transform.localScale.y == 1)))
                {

                    col.gameObject.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Audio/d_h_1") as AudioClip, 0.5f);

                    col.gameObject.rigidbody2D.velocity = new Vector2(200, 50);
                }
                else
                {

                    AttackTarget(col);
                }
            }
            else
            {

                AttackTarget(col);
            }
        }
    }

    void AttackTarget(Collider2D col)
    {

        col.gameObject.GetComponent<UnitAction>().ActionDelayTimer += 10;
        
        col.gameObject.GetComponent<UnitAction>().currentHP -= Damage;
		col.gameObject.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Audio/arrow_h") as AudioClip, 0.5f);
		col.gameObject.GetComponent<UnitAction>().Hurt();
	
		// Knockback direction comes from the bullet's y scale, not its velocity: -1 sends the
		// target left.
		if (this.transform.localScale.y == -1)
		{
			col.gameObject.rigidbody2D.velocity = new Vector2(-300, 200);
		}
		else
		{
			col.gameObject.rigidbody2D.velocity = new Vector2(300, 200);
		}

    }

	void OnTriggerEnter2D (Collider2D col) {

		if (col.tag == "Ground")
		{
			Destroy(this.gameObject, 0);
		}
		else if (col.tag == "Unit"){

            CheckTarget(col);                     
        }
    }

	void OnTriggerStay2D (Collider2D col) {
}
}
