/*
 * Offers public move, jump, attack, defence, hit and die methods, plus a constructor and Start.
 * All of them have empty bodies, so calling any of them has no effect.
 */
using UnityEngine;

public class SkeletonAction : MonoBehaviour {

    public SkeletonAction()
    {
        
    }

	// Use this for initialization
	public void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

        
	}


    public void MoveLeft()
    {



    }

    public void MoveRight()
    {



    }

    public void StopMoving()
    {

        


    }

    public void JumpUp()
    {


    }

    public void JumpDown()
    {


    }

    public void Attack_1()
    {



    }

    public void Attack_2()
    {




    }

    public void Defence()
    {



    }


    public void Hit()
    {



    }

    public void Die()
    {


        

    }      
}
