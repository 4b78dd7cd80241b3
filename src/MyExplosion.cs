/*
 * Every physics step a "Unit" overlaps this trigger, it sets that unit's velocity to 300 away from
 * the centre and 400 up and calls Hurt, so Hurt repeats for as long as the overlap lasts.
 * DestroyObject removes the explosion.
 */
using UnityEngine;

public class MyExplosion : MonoBehaviour {

	// Use this for initialization

    public float radius = 5.0F;
    public float power = 10.0F;

	void Start () {


	}
	
	// Update is called once per frame
	void Update () {

	
	}

	void DestroyObject () {

		Destroy (this.gameObject,0);
	
	}
    
    void OnTriggerStay2D (Collider2D col) {
        if(col.tag=="Unit"){        	
            Vector3 explosionPos = col.transform.position;            
            // A unit exactly level with the centre is sent left.
            if(explosionPos.x > this.transform.position.x){
                col.gameObject.rigidbody2D.velocity = new Vector2(300,400);
            }else{
                col.gameObject.rigidbody2D.velocity = new Vector2(-300,400);
            }
            col.gameObject.GetComponent<UnitAction>().Hurt();
        }	
    }
}
