/*
 * Drives enemy spawning and targeting on a fixed-step clock. Every 61 FixedUpdate calls it
 * recounts live enemies and spawns a melee unit when fewer survive than a kill-based limit. It
 * also marks ranged enemies, spawning one when none live, and picks a single attacker when none is
 * attacking. Units are found by the "Unit" tag each time, and an enemy is one with an AI component
 * whose UnitAction is not down. Spawns go through a Shadow effect placed at a spawn point far from
 * the player.
 */
using UnityEngine;

public class AI_Master : MonoBehaviour {

	private GameMaster gameMaster;
	public int timer;
	public GameObject[] AllUnit;
	public GameObject[] AllAI;
	public int SurvialCount;
	public int WaveCount;
	Transform LastBronPoint;

	void Start(){
		gameMaster = gameObject.GetComponent<GameMaster> ();
		AllUnit = GameObject.FindGameObjectsWithTag ("Unit");
		foreach (GameObject AIobj in AllUnit) {
		}
		LastBronPoint = gameMaster.player.transform;
		AddUnitToScene (FindBronPoint());
	}
	void FixedUpdate(){
		// timer counts from 0 to 59 on this branch, so the checks run when it reaches 60 and it
		// then resets: one cycle per 61 fixed steps.
		if (timer < 60*1) {
			timer++;
		} else if (timer == 30) {
			timer++;
		}
		else{
			timer = 0;
			Check_GameState ();
			AI_RangeUnitCount();
			// A new attacker is chosen only when no live enemy is in Attack, so this path promotes
			// at most one per cycle.
			if(AI_AttackCount() <= 0){
				AI_TeamController ();
			}
		}
	}
	public void Check_GameState(){
		SurvialCount = 0;
		AllUnit = GameObject.FindGameObjectsWithTag ("Unit");
		foreach (GameObject unit in AllUnit) {
			if(unit.GetComponent<AI>() != null & !unit.GetComponent<UnitAction>().isDown){
				SurvialCount += 1;
			}
		}
		// The limit grows by one for each two kills and stops at 5. For example, 7 kills give 3,
		// and 13 kills give 6, which is capped to 5. With 0 or 1 kill it is 0, so this check
		// spawns nothing.
		int WaveLimit = gameMaster.KillCount/2;
		if(WaveLimit >= 5){
			WaveLimit = 5;
		}
		// At most one unit is added per cycle, so a shortfall of several fills over several
		// cycles.
		if (SurvialCount < WaveLimit){
			AddUnitToScene(FindBronPoint ());
		}
	}
	enum AI_States{
		Guard,
		Attack,
		Ranged
	}
	void SetGameOver(){
		if(SurvialCount==0&!gameMaster.isGameOver){
			gameMaster.isWaitForGameOver = true;
		}
	}
	/// <summary>
	/// Looks at each BronPoint once, from a random one on, for one more than 200 units from the
	/// player; null when no point qualifies.
	/// </summary>
	Transform FindBronPoint(){
		GameObject[] points = GameObject.FindGameObjectsWithTag ("BronPoint");
		Transform BronPoint = null;
		print ("BronPoint count: " + points.Length);
		int firstNumber = Random.Range(0,points.Length);
		for (int i = 0; BronPoint == null & i < points.Length; i++){
			// The modulo wraps the index so each point is visited once: with 4 points and a start
			// of 2 the order is 2, 3, 0, 1.
			int pointNumber = (firstNumber + i) % points.Length;
			if(Vector3.Distance(gameMaster.player.transform.position, points[pointNumber].transform.position) > 200){
				BronPoint = points[pointNumber].transform;
			}
		}
		return BronPoint;
	}
	void AddUnitToScene(Transform bronPoint){
		if(bronPoint == null){
			return;
		}
		// The unit is not created here; the Shadow object is handed the unit_1 prefab, and the
		// SetInto trigger starts its animation.
		GameObject shadow = Instantiate (Resources.Load("Prefabs/FX/Shadow"), bronPoint.position, Quaternion.identity) as GameObject;
		shadow.GetComponent<Shadow>().unitObject = Resources.Load("Prefabs/unit_1") as GameObject;
		shadow.GetComponent<Animator>().SetTrigger("SetInto");
	}

	/// <summary>
	/// Only live enemies with UnitState 0 are compared. Units that lose the comparison are set back
	/// to Guard, and the final winner gets Attack.
	/// </summary>
	public void AI_TeamController(){
		AllUnit = GameObject.FindGameObjectsWithTag ("Unit");
		GameObject ClosestUnit = null;
		foreach (GameObject unit in AllUnit) {
			//活著&&是AI
			if(unit.GetComponent<AI>() != null && !unit.GetComponent<UnitAction>().isDown && unit.GetComponent<AI>().UnitState == 0){
				//沒有Closet
				if(ClosestUnit == null){
					ClosestUnit = unit;
					print ("NO Closest Unit");
				}
				//可比較Distance
				else if(Vector3.Distance(gameMaster.player.transform.position,ClosestUnit.transform.position)>Vector3.Distance (gameMaster.player.transform.position,unit.transform.position)){
					ClosestUnit = unit;
					print ("Get New ClosestUnit");
				}
				else{
					unit.GetComponent<AI>().AI_State = (int)AI_States.Guard;
				}
			} else {
				print ("No any ClosestUnit");
			}
		}
		if(ClosestUnit!= null){
			ClosestUnit.GetComponent<AI>().AI_State = (int)AI_States.Attack;
		}
		else{
			print ("No any ClosestUnit");
		}
	}
	public int AI_AttackCount(){
		int attackNum = 0;
		AllUnit = GameObject.FindGameObjectsWithTag ("Unit");
		foreach (GameObject unit in AllUnit) {
			//活著&&是AI&&戰鬥狀態
			if(unit.GetComponent<AI>() != null & !unit.GetComponent<UnitAction>().isDown){
				if(unit.GetComponent<AI>().AI_State == (int)AI_States.Attack){
					attackNum++;
				}
			}
		}
		print ("AttackUnit Count: " + attackNum);
		return attackNum;
	}
	public void AI_RangeUnitCount(){
		// Runs only when the kill count is a multiple of 3, including 0, so before the first kill
		// it runs every cycle.
		if(gameMaster.KillCount%3== 0){
			int rangeNum = 0;
			AllUnit = GameObject.FindGameObjectsWithTag ("Unit");
			//抓遠距離的單位
			foreach (GameObject unit in AllUnit) {
				//活著&&是AI&&遠戰
				if(unit.GetComponent<AI>() != null & !unit.GetComponent<UnitAction>().isDown && unit.GetComponent<AI>().UnitState == 1){
					rangeNum++;
					// Every live ranged enemy is put in Ranged; a new ranged enemy spawns only
					// when none are alive.
					unit.GetComponent<AI>().AI_State = (int)AI_States.Ranged;
				}
			}
			Transform bronPoint = rangeNum <= 0 ? FindBronPoint() : null;
			if(bronPoint != null){
				GameObject shadow = Instantiate (Resources.Load("Prefabs/FX/Shadow"), bronPoint.position, Quaternion.identity) as GameObject;
				// Same Shadow spawn path as AddUnitToScene, but handing over the Unit_2 prefab.
				shadow.GetComponent<Shadow>().unitObject = Resources.Load("Prefabs/Unit_2") as GameObject;
				shadow.GetComponent<Animator>().SetTrigger("SetInto");
			}
		}

	}
}
