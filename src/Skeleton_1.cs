using UnityEngine;

/// <summary>
/// Data-only component holding stats; it has no behaviour.
/// </summary>
public class Skeleton_1 : MonoBehaviour {

	public float MaxMoveSpeed;
    public int MaxJump;
	public float JumpForce;
	public int Attack_1_ID;
	public int Attack_2_ID;

	// Use this for initialization
	void Start () {
		
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
