/*
 * A behaviour whose Start and Update hooks do nothing yet.
 */
using UnityEngine;

public class SwitchWeapon : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
