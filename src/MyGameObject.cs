/*
 * A thrown object that lives 3 seconds and, if tagged "Bullet", is launched horizontally in Start.
 * A TeamID of 0 means unowned: the first "Unit" it touches only hands over its team. After that, a
 * unit of another team is hurt and pushed away, and the object is removed. Touching "Ground" also
 * removes it.
 */
using UnityEngine;

public class MyGameObject : MonoBehaviour {

    public float BulletSpeed;
    public int TeamID;

	// Use this for initialization
	void Start () {

        if (this.gameObject.tag == "Bullet")
        {
            BulletStart();
        }
        Destroy(this.gameObject, 3);
	}
	
	// Update is called once per frame
	void Update () {

	


	}

    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.tag == "Unit")
        {
            if (TeamID == 0)
            {
                if (col.gameObject.tag == "Unit")
                {
                    TeamID = col.gameObject.GetComponent<Unit>().TeamID;
                }
            }
            else
            if (!(TeamID==0) & !(TeamID == col.gameObject.GetComponent<Unit>().TeamID))
            {
                col.gameObject.GetComponent<UnitAction>().Hurt();                
                Destroy(this.gameObject, 0);

                // Applies a single force of 150 away from this object rather than setting velocity
                // as the other scripts do.
                if (col.transform.position.x > this.transform.position.x)
                {

                    col.gameObject.rigidbody2D.AddForce(new Vector2(150, 0));
                }
                else
                {
                    col.gameObject.rigidbody2D.AddForce(new Vector2(-150, 0));
                }

            }

          

        }
        else if(col.gameObject.tag == "Ground")
        {
            Destroy(this.gameObject, 0);
        }

    }

    void OnCollisionExit2D(Collision2D col)
    {
    }

    void OnCollisionEnter2D(Collision2D col)
    {
    }

    void BulletStart()
    {

        // Reads the quaternion's z component, not an angle in degrees: a positive value fires
        // right at BulletSpeed, and zero or negative fires left.
        if (transform.rotation.z > 0)
        {
            gameObject.rigidbody2D.velocity = new Vector2(BulletSpeed, 0);
        }
        else
        {
            gameObject.rigidbody2D.velocity = new Vector2(-BulletSpeed, 0);
        }
    }
}
