/*
 * Plays the Street_1 battle frame by frame through the Play helpers and the engine stubs. It
 * checks how enemies choose, search and attack, how kills bring waves, how hurt units go down, how
 * the player jumps, and how the HUD countdown and game over behave. Most tests load the scene,
 * clear its enemies, set unit or GameMaster fields directly, then step Engine.Frame with the keys
 * held during that frame. They then read back fields, animator clips, HUD widgets, PlayerPrefs or
 * captured console output. Street positions go through At, so they stay relative to the central
 * platform wherever the scene puts it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : Play {

	static GameMaster Gm { get { return Find<GameMaster> ("GameMaster"); } }

	/// <summary>
	/// The wave logic sits on the same GameMaster object as GameMaster itself; both properties
	/// search again on every use, so they follow whichever scene was loaded last.
	/// </summary>
	static AI_Master Waves { get { return Find<AI_Master> ("GameMaster"); } }

	static Transform Hud { get { return GameObject.Find ("HUD").transform; } }

	/// <summary>An x on the street, measured as if its platform were centred at 400.</summary>
	static float At (float x) {
		// Example: with JumpPoint_Center at x 1000, At(280) gives 880, which is 120 left of the
		// platform's centre, just as 280 is 120 left of 400.
		return x - 400 + GameObject.Find ("JumpPoint_Center").transform.position.x;
	}

	static void Put (Component unit, float x, float y) {
		unit.transform.position = new Vector3 (x, y, 0);
	}

	/// <summary>An enemy from a prefab at x, in the scene but not started.</summary>
	static AI Enemy (string prefab, float x) {
		var unit = (GameObject)Object.Instantiate (Resources.Load (prefab), new Vector3 (x, 25, 0), Quaternion.identity);
		return unit.GetComponent<AI> ();
	}

	static string[] Shadows () {
		// Ordinal order puts uppercase before lowercase, so "Unit_2" sorts ahead of "unit_1",
		// which is the order the wave assertions expect.
		return Object.FindObjectsOfType<Shadow> ().Select (s => s.unitObject.name).OrderBy (n => n, System.StringComparer.Ordinal).ToArray ();
	}

	static string GameOverWith (int best, int kills) {
		// Best is stored before the scene loads, so the game-over screen compares the kills
		// against this value.
		PlayerPrefs.SetInt ("Best", best);
		Load ("Street_1");
		Gm.KillCount = kills;
		Gm.SetGameOver ();
		// Console output is captured for exactly one frame so the ExternalCall line can be
		// searched, and the finally block restores the console even if the frame throws.
		var console = System.Console.Out;
		var output = new StringWriter ();
		System.Console.SetOut (output);
		try {
			Engine.Frame ();
		} finally {
			System.Console.SetOut (console);
		}
		return output.ToString ();
	}

	[Fact]
	public void AnEnemySentToAttackClimbsByAJumpPointToThePlayerAndHurtsHim () {
		Load ("Street_1");
		ClearEnemies ();
		Put (Player, At (400), 110);
		var enemy = Spawn ("Prefabs/unit_1", At (280));
		// AI_State 1 marks the unit sent to attack; the player stands on the platform at y 110,
		// out of reach from the street.
		enemy.GetComponent<AI> ().AI_State = 1;
		Frames (5);
		// ActionState 2 is searching; after 100 frames the enemy is expected at the platform's
		// height and attacking, and 30 frames later the player has lost HP.
		Assert.Equal (2, enemy.GetComponent<AI> ().ActionState);
		Frames (95);
		Assert.Equal (110, enemy.transform.position.y, 1);
		Assert.Equal (1, enemy.GetComponent<AI> ().ActionState);
		Frames (30);
		Assert.True (Player.currentHP < 100);
	}

	[Fact]
	public void KillsBringAWaveWithARangedUnitAndTheClosestIsSentToAttack () {
		Load ("Street_1");
		ClearEnemies ();
		// Three kills are enough for a wave: shadows first mark where the units will appear, and
		// 125 frames later the clones stand there, the ranged one at AI_State 2 and the other sent
		// to attack.
		Gm.KillCount = 3;
		Frames (60);
		Assert.Equal (new[] { "Unit_2", "unit_1" }, Shadows ());
		Frames (125);
		var enemies = GameObject.FindGameObjectsWithTag ("Unit").Where (u => u.GetComponent<AI> () != null).ToList ();
		Assert.Equal (new[] { "Unit_2(Clone)", "unit_1(Clone)" }, enemies.Select (u => u.name).OrderBy (n => n, System.StringComparer.Ordinal));
		Assert.Equal (new[] { 2, 1 }, enemies.OrderBy (u => u.name, System.StringComparer.Ordinal).Select (u => u.GetComponent<AI> ().AI_State));
	}

	[Fact]
	public void AKilledEnemyGoesDownAndCountsAndThePlayersFallEndsTheGame60StepsLater () {
		Load ("Street_1");
		ClearEnemies ();
		var enemy = Spawn ("Prefabs/unit_1", At (270));
		enemy.currentHP = 10;
		// J held for one frame makes the player strike the enemy placed 130 left of the platform's
		// centre; at 10 HP one blow downs it and counts a kill.
		Engine.Frame (KeyCode.J);
		Frames (6);
		Assert.True (enemy.isDown);
		Assert.Equal ("Down", enemy.anim.current.name);
		Assert.Equal (1, Gm.KillCount);
		Frames (10); // the player's swing ends, or it would win the trade with the next enemy's
		Spawn ("Prefabs/unit_1", Player.transform.position.x + 20);
		Player.currentHP = 1;
		// The loop stops on the frame the player goes down, so the following 60 frames count from
		// the fall: game over is still false after them and true on the next one.
		for (int i = 0; i < 60 && !Player.isDown; i++) {
			Engine.Frame ();
		}
		Assert.True (Player.isDown);
		Assert.Equal ("Down", Player.anim.current.name);
		Frames (60);
		Assert.False (Gm.isGameOver);
		Engine.Frame ();
		Assert.True (Gm.isGameOver);
		Assert.NotNull (GameObject.Find ("GameOver_Layer(Clone)"));
	}

	[Fact]
	public void GameOverShowsKillsAndANewBestKeepsAndSubmitsItAndRRestarts () {
		// Kills 5 beat a stored best of 2, so 5 is shown, saved and submitted.
		string console = GameOverWith (2, 5);
		var layer = GameObject.Find ("GameOver_Layer(Clone)").transform;
		Assert.Equal ("KILLS:5", layer.Find ("Kills").GetComponent<Text> ().text);
		Assert.Equal ("BEST:5", layer.Find ("Best").GetComponent<Text> ().text);
		Assert.Equal (5, PlayerPrefs.GetInt ("Best", 0));
		Assert.Contains ("ExternalCall kongregate.stats.submit(\"Best\", 5)", console);
		// R held for one frame restarts the level: the overlay is gone and the kill count is back
		// at 0.
		Engine.Frame (KeyCode.R);
		Assert.Null (GameObject.Find ("GameOver_Layer(Clone)"));
		Assert.Equal (0, Gm.KillCount);
	}

	[Fact]
	public void TheHudShowsHpKillsAndCountdownAndEndsTheGameAtZero () {
		Load ("Street_1");
		Player.currentHP = 60;
		Gm.KillCount = 4;
		// A countdown of 47 is split into digit sprites: Timer_1 shows the tens, "4", and Timer_2
		// the units, "7".
		Find<Game_GUI> ("HUD").countDown = 47;
		Engine.Frame ();
		Assert.Equal (60, Hud.Find ("HP").GetComponent<Slider> ().value);
		Assert.Equal ("Kills:4", Hud.Find ("KillCount").GetComponent<Text> ().text);
		Assert.Equal ("4", Hud.Find ("Timer_1").GetComponent<Image> ().sprite.name);
		Assert.Equal ("7", Hud.Find ("Timer_2").GetComponent<Image> ().sprite.name);
		Find<Game_GUI> ("HUD").countDown = 0;
		Engine.Frame ();
		Assert.True (Gm.isGameOver);
		Assert.NotNull (GameObject.Find ("GameOver_Layer(Clone)"));
	}

	[Fact]
	public void TheActionDelayRefusesActionsCapsAt50AndFreezeClearsAStepAfterZero () {
		Load ("Street_1");
		ClearEnemies ();
		// After one frame a delay of 9999 reads 49, capped at 50 and counted down one step, while
		// the move, jump and attack keys held in that frame do nothing.
		Player.ActionDelayTimer = 9999;
		Engine.Frame (KeyCode.D, KeyCode.Space, KeyCode.J);
		Assert.Equal (49, Player.ActionDelayTimer);
		Assert.False (Player.anim.GetBool ("isMove"));
		Assert.Equal (0, Player.JumpCount);
		Assert.Null (Player.anim.current);
		// With the delay at 1, the next frame brings it to 0 but freeze remains; freeze clears
		// only on the frame after that, when D then moves the player.
		Player.ActionDelayTimer = 1;
		Player.isFreeze = true;
		Engine.Frame ();
		Assert.True (Player.isFreeze);
		Engine.Frame (KeyCode.D);
		Assert.False (Player.isFreeze);
		Assert.True (Player.anim.GetBool ("isMove"));
	}

	[Fact]
	public void JumpsStopAtMaxJumpAndHeightsFallIntoBands () {
		Load ("Street_1");
		ClearEnemies ();
		// The third Space comes one frame after the eight-frame wait, while the second jump is
		// still in the air; JumpCount stays at 2.
		foreach (int frame in new[] { 8, 8, 1 }) {
			Engine.Frame (KeyCode.Space);
			Frames (frame);
		}
		Assert.Equal (2, Player.JumpCount);
		Assert.True (Player.rigidbody2D.velocity.y < 400);
		// Each pair is a height and the band JumpState should give it: y 40 gives 1, 100 gives 2,
		// 140 gives 3 and 200 gives 4.
		foreach (var band in new[] { new[] { 40, 1 }, new[] { 100, 2 }, new[] { 140, 3 }, new[] { 200, 4 } }) {
			Put (Player, 250, band[0]);
			Player.JumpState ();
			Assert.Equal (band[1], Player.unitHeight);
		}
	}

	[Fact]
	public void HurtAboveZeroPlaysHurtAndMayRaiseAMeleeGuardAtZeroItGoesDownAndIsRemoved () {
		Load ("Street_1");
		ClearEnemies ();
		var melee = Spawn ("Prefabs/unit_1", 600);
		var ranged = Spawn ("Prefabs/Unit_2", 700);
		foreach (var unit in new[] { melee, ranged }) {
			// The guard is dropped first, so any guard seen later comes from Hurt; both units get
			// a 100 defence rate, yet only the melee unit is expected to raise it.
			unit.CancelDefence ();
			unit.GetComponent<AI> ().Rate_Defence = 100;
			unit.currentHP = 50;
			unit.Hurt ();
		}
		Engine.Frame ();
		Assert.Equal ("Hurt", melee.anim.current.name);
		Assert.True (melee.anim.GetBool ("isDefence"));
		Assert.False (ranged.anim.GetBool ("isDefence"));
		Assert.False (melee.isDown);
		// Below zero HP the unit goes down, its delay reads 49 after the frame, a kill is counted,
		// and within 500 frames it is gone from the scene.
		melee.currentHP = -5;
		melee.Hurt ();
		Engine.Frame ();
		Assert.True (melee.isDown);
		Assert.Equal (49, melee.ActionDelayTimer);
		Assert.Equal (1, Gm.KillCount);
		Frames (500);
		Assert.DoesNotContain (melee.gameObject, GameObject.FindGameObjectsWithTag ("Unit"));
	}

	[Fact]
	public void AnEnemyChoosesItsActionByRoleDistanceAndHeight () {
		// AI_State, player x, player y, the ActionState chosen: 0 StandBy, 1 Attack, 2 Search, 3 Ranged.
		foreach (var c in new[] { new[] { 0, 340, 25, 1 }, new[] { 0, 250, 25, 0 }, new[] { 0, 400, 110, 0 }, new[] { 1, 340, 25, 1 }, new[] { 1, 400, 110, 2 }, new[] { 2, 300, 25, 3 }, new[] { 2, 100, 25, 2 }, new[] { 2, 400, 110, 2 } }) {
			// Each case reloads the scene so no state leaks between them. For example, {2, 300,
			// 25, 3} puts a ranged-role unit 100 from the player on the same level, and it shoots,
			// while {2, 100, 25, 2} puts the player 300 away, and it searches.
			Load ("Street_1");
			ClearEnemies ();
			var ai = Spawn ("Prefabs/unit_1", At (400)).GetComponent<AI> ();
			ai.AI_State = c[0];
			Put (Player, At (c[1]), c[2]);
			Engine.Frame ();
			Assert.Equal (c[3], ai.ActionState);
		}
	}

	[Fact]
	public void ASearchingUnitBelowThePlayerKeepsFacingAJumpPointAheadAndTurnsWhenNoneIs () {
		// Each case gives the enemy's start x and the localScale.x expected after 61 frames, with
		// an extra AI_Point at 300 on the street and the player up on the platform.
		foreach (var c in new[] { new[] { 350, 1 }, new[] { 500, -1 } }) {
			Load ("Street_1");
			ClearEnemies ();
			var point = new GameObject ("AI_Point") { tag = "AI_Point" };
			point.AddComponent<AI_Point> ();
			point.transform.position = new Vector3 (At (300), 25, 0);
			Put (Player, At (400), 110);
			var enemy = Spawn ("Prefabs/unit_1", At (c[0]));
			enemy.GetComponent<AI> ().AI_State = 1;
			enemy.transform.localScale = new Vector3 (1, 1, 1);
			Frames (61);
			Assert.Equal (c[1], enemy.transform.localScale.x);
		}
	}

	[Fact]
	public void ASearchingUnitAboveThePlayerKeepsItsFacingWhenItsLevelHasNoEndPoint () {
		Load ("Street_1");
		ClearEnemies ();
		// Every AI_Point marked isEnd is destroyed, leaving the level above with no end point for
		// the searching unit to head for.
		foreach (var point in GameObject.FindGameObjectsWithTag ("AI_Point").Where (p => p.GetComponent<AI_Point> ().isEnd)) {
			Object.DestroyImmediate (point);
		}
		var enemy = Spawn ("Prefabs/unit_1", At (450));
		Put (enemy, At (450), 110);
		enemy.transform.localScale = new Vector3 (-1, 1, 1);
		enemy.GetComponent<AI> ().AI_State = 1;
		// The enemy starts on the platform facing -1; the delay of 50 holds it for its first
		// frames, and after 70 it is still at height band 2 with its facing unchanged.
		enemy.ActionDelayTimer = 50;
		Frames (70);
		Assert.Equal (2, enemy.unitHeight);
		Assert.Equal (-1, enemy.transform.localScale.x);
	}

	[Fact]
	public void AnEnemyHitsThePlayerWhoTouchesItsFront () {
		Load ("Street_1");
		ClearEnemies ();
		var enemy = Spawn ("Prefabs/Unit_2", At (400));
		Frames (30);
		// The player is put 15 left of the Unit_2 enemy and stopped dead, so the only contact is
		// with the enemy's front.
		Put (Player, At (385), 25);
		Player.rigidbody2D.velocity = new Vector2 (0, 0);
		Engine.Frame ();
		Assert.Equal ("Hit", enemy.anim.current.name);
	}

	[Fact]
	public void TheWaveIsHalfTheKillsUpToFiveAndFillsOnlyWhenFewerSurvive () {
		Load ("Street_1");
		ClearEnemies ();
		Gm.KillCount = 1;
		// One kill makes a wave of none, since half of 1 rounds down to zero.
		Waves.Check_GameState ();
		Assert.Empty (Shadows ());
		Gm.KillCount = 12;
		// Twelve kills cap the wave at five; five live units already fill it, so no shadow appears
		// until one of them is down.
		var units = Enumerable.Range (0, 5).Select (i => Enemy ("Prefabs/unit_1", 600 + 50 * i)).ToList ();
		Waves.Check_GameState ();
		Assert.Empty (Shadows ());
		units[0].GetComponent<UnitAction> ().isDown = true;
		Waves.Check_GameState ();
		Assert.Equal (new[] { "unit_1" }, Shadows ());
		// With every BronPoint removed there is nowhere to spawn, so downing a second unit adds no
		// shadow.
		foreach (var point in GameObject.FindGameObjectsWithTag ("BronPoint")) {
			Object.DestroyImmediate (point);
		}
		units[1].GetComponent<UnitAction> ().isDown = true;
		Waves.Check_GameState ();
		Waves.AI_RangeUnitCount ();
		Assert.Equal (new[] { "unit_1" }, Shadows ());
	}

	[Fact]
	public void TheClosestLiveMeleeEnemyIsSentToAttack () {
		Load ("Street_1");
		ClearEnemies ();
		var far = Enemy ("Prefabs/unit_1", At (600));
		var ranged = Enemy ("Prefabs/Unit_2", At (260));
		ranged.AI_State = 2;
		var down = Enemy ("Prefabs/unit_1", At (270));
		down.GetComponent<UnitAction> ().isDown = true;
		var near = Enemy ("Prefabs/unit_1", At (350));
		// The ranged unit keeps AI_State 2 and the downed one stays at 0; of the live melee units,
		// near (at 350) is sent rather than far (at 600).
		Waves.AI_TeamController ();
		Assert.Equal (new[] { 2, 0, 0, 1 }, new[] { ranged, down, far, near }.Select (ai => ai.AI_State));
	}

	[Fact]
	public void TheBestScoreOnlyGoesUp () {
		// Kills 5 fall short of the stored 9, so the best stays at 9, and 9 is still what gets
		// submitted.
		string console = GameOverWith (9, 5);
		Assert.Equal ("BEST:9", GameObject.Find ("GameOver_Layer(Clone)").transform.Find ("Best").GetComponent<Text> ().text);
		Assert.Equal (9, PlayerPrefs.GetInt ("Best", 0));
		Assert.Contains ("ExternalCall kongregate.stats.submit(\"Best\", 9)", console);
	}

	[Fact]
	public void TheCountdownTakesASecondEvery61StepsAndEndsTheGameAfterZero () {
		Load ("Street_1");
		var gui = Find<Game_GUI> ("HUD");
		gui.countDown = 1;
		// The tick timer starts at 0, so 60 frames leave the countdown at 1, the 61st takes it to
		// 0, and game over comes one frame later with Timer_2 showing "0".
		gui.countTimer = 0;
		Frames (60);
		Assert.Equal (1, gui.countDown);
		Engine.Frame ();
		Assert.Equal (0, gui.countDown);
		Assert.False (Gm.isGameOver);
		Engine.Frame ();
		Assert.Equal ("0", Hud.Find ("Timer_2").GetComponent<Image> ().sprite.name);
		Assert.True (Gm.isGameOver);
	}
}
