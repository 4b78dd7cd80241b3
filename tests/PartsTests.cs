/*
 * Tests the game's smaller parts in Street_1 and Scene_Menu. These include the phone buttons, the
 * backup unit Pause brings in, hazards, the weapon table, the ground builder, point height bands
 * and the platform's contact log. Backup and Buttons prepare a scene for their groups of tests,
 * and Make builds single boxed pieces by hand so a component can be tried alone. Results are read
 * from the player's position, velocity, flags and animator, from the pieces' own fields, and from
 * captured console output. Application.platform is a static field, so a value set here carries
 * over to later tests unless they set it again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : Play {

	/// <summary>The street's middle: the platform over the central jump point, between two jump points.</summary>
	static float Mid { get { return GameObject.Find ("JumpPoint_Center").transform.position.x; } }

	static float PlayerX { get { return Player.transform.position.x; } }

	/// <summary>Street_1 with no enemies or waves, and the unit Pause brings in, started at Mid + dx.</summary>
	static AI_Backup Backup (float dx) {
		Load ("Street_1");
		ClearEnemies ();
		Find<AI_Master> ("GameMaster").enabled = false;
		var unit = (GameObject)Object.Instantiate (Resources.Load ("Prefabs/Unit"), new Vector3 (Mid + dx, 25, 0), Quaternion.identity);
		Engine.Frame ();
		return unit.GetComponent<AI_Backup> ();
	}

	static GameObject Buttons () {
		// The platform is set before the scene loads, since the virtual buttons are added only on
		// phones, as OnlyPhonesGetTheButtons checks.
		Application.platform = RuntimePlatform.Android;
		Load ("Street_1");
		ClearEnemies ();
		return GameObject.Find ("VirtualButton(Clone)");
	}

	/// <summary>A piece made by hand: a square box, solid or a trigger, and the script.</summary>
	static T Make<T> (float x, float y, float size, bool isTrigger) where T : Component, new() {
		var go = new GameObject (typeof(T).Name);
		go.transform.position = new Vector3 (x, y, 0);
		BoxCollider2D box = go.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (size, size);
		box.isTrigger = isTrigger;
		return go.AddComponent<T> ();
	}

	[Fact]
	public void PhoneButtonsMoveJumpGuardHitAndAttackAndPauseBringsInAUnit () {
		GameObject buttons = Buttons ();
		Animator anim = Find<Animator> ("Player");
		float x = PlayerX;
		// Holding the left button for 10 frames should move the player more than 5 left and turn
		// him to face -1.
		buttons.SendMessage ("MoveLeft_Down");
		Frames (10);
		Assert.True (PlayerX < x - 5 && Player.transform.localScale.x == -1);
		buttons.SendMessage ("MoveLeft_Up");
		Engine.Frame ();
		Assert.False (anim.GetBool ("isMove"));
		buttons.SendMessage ("Jump");
		Engine.Frame ();
		Assert.True (Player.transform.position.y > 30);
		// The wait lets the jump land first; the guard buttons act at once, without a frame, while
		// Hit and Attack appear after the frame runs.
		Frames (60);
		buttons.SendMessage ("Defence_Down");
		Assert.True (anim.GetBool ("isDefence"));
		buttons.SendMessage ("Defence_Up");
		Assert.False (anim.GetBool ("isDefence"));
		buttons.SendMessage ("Hit_Down");
		Engine.Frame ();
		Assert.Equal ("Hit", anim.current.name);
		Frames (20);
		buttons.SendMessage ("Attack_Down");
		Engine.Frame ();
		Assert.StartsWith ("Attack_Blade", anim.current.name);
		// Pause instantiates the backup unit immediately, with no frame needed.
		buttons.SendMessage ("Pause");
		Assert.NotNull (GameObject.Find ("Unit(Clone)").GetComponent<AI_Backup> ());
	}

	[Fact]
	public void OnlyPhonesGetTheButtons () {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Load ("Street_1");
		Assert.NotNull (GameObject.Find ("VirtualButton(Clone)"));
		Application.platform = RuntimePlatform.WindowsPlayer;
		Load ("Street_1");
		Assert.Null (GameObject.Find ("VirtualButton(Clone)"));
	}

	[Fact]
	public void TheRightButtonWalksRightUntilReleased () {
		GameObject buttons = Buttons ();
		float x = PlayerX;
		buttons.SendMessage ("MoveRight_Down");
		Frames (10);
		Assert.True (PlayerX > x + 5);
		buttons.SendMessage ("MoveRight_Up");
		Engine.Frame ();
		Assert.False (Find<Animator> ("Player").GetBool ("isMove"));
	}

	[Fact]
	public void AFrozenPlayerIgnoresTheButtons () {
		GameObject buttons = Buttons ();
		Player.isFreeze = true;
		// Every button is tried while the player is frozen: no guard, no move, no velocity, and no
		// clip after the frame.
		foreach (string button in new[] { "Jump", "Defence_Down", "Hit_Down", "Attack_Down", "MoveLeft_Pressed" }) {
			buttons.SendMessage (button);
		}
		Animator anim = Find<Animator> ("Player");
		Assert.False (anim.GetBool ("isDefence") || anim.GetBool ("isMove"));
		Assert.Equal (new Vector2 (0, 0), Player.rigidbody2D.velocity);
		Engine.Frame ();
		Assert.Null (anim.current);
	}

	[Fact]
	public void TheUnitPauseBringsInClosesInAndAttacks () {
		AI_Backup unit = Backup (-50);
		Frames (100);
		// Starting 50 left of Mid, within 100 frames the unit hurts the player and ends up more
		// than 100 left of Mid.
		Assert.True (Player.currentHP < 100 && unit.transform.position.x < Mid - 100);
	}

	[Fact]
	public void InAlertItBacksAwayFacingThePlayerAndRaisesAndDropsItsGuard () {
		AI_Backup unit = Backup (-100);
		Animator anim = unit.GetComponent<Animator> ();
		bool up = false, down = false;
		for (int i = 0; i < 30; i++) {
			// The fields are reset every frame to keep the unit in alert at 150 with a full guard
			// timer; over 30 frames it should both raise and drop the guard and end right of Mid -
			// 70, facing -1.
			unit.ActionState = 0;
			unit.AlertDistance = 150;
			unit.DefenceTimer = unit.Defence;
			Engine.Frame ();
			up |= anim.GetBool ("isDefence");
			down |= !anim.GetBool ("isDefence");
		}
		Assert.True (unit.transform.position.x > Mid - 70 && unit.transform.localScale.x == -1 && up && down);
	}

	[Fact]
	public void ItJumpsAtJumpPointsUpToAPlayerAboveOrOffTheEndPointWhenAlert () {
		AI_Backup unit = Backup (-100);
		// With the player above the platform, the unit 100 left of Mid should reach the platform's
		// height of 110 within 40 frames.
		Player.transform.position = new Vector3 (Mid, 130, 0);
		Frames (40);
		Assert.Equal (110, unit.transform.position.y, 1);
		unit = Backup (20);
		unit.transform.position = new Vector3 (Mid + 20, 120, 0);
		// The unit itself sets AlertDistance to 50 when it jumps off the end point, which ends the
		// loop; at that moment it is moving right and up.
		for (int i = 0; i < 60 && unit.AlertDistance != 50; i++) {
			unit.ActionState = 0;
			unit.AlertDistance = 500;
			Engine.Frame ();
		}
		Assert.Equal (50, unit.AlertDistance);
		Assert.True (unit.rigidbody2D.velocity.x > 0 && unit.rigidbody2D.velocity.y > 0);
	}

	[Fact]
	public void ItHeadsForTheCentralJumpPointWhenThePlayerIsOutOfReachAbove () {
		AI_Backup unit = Backup (-40);
		// Zero gravity keeps the player hanging at 200, out of reach, so the unit loses its target
		// and heads right past Mid - 10 for the central jump point.
		Player.rigidbody2D.gravityScale = 0;
		Player.transform.position = new Vector3 (PlayerX, 200, 0);
		unit.LostTargetTimer = 30;
		Frames (40);
		Assert.True (unit.isLostTarget && unit.transform.position.x > Mid - 10);
	}

	[Fact]
	public void ItLeavesThePlayerAloneWhenDownOrAtGameOver () {
		AI_Backup unit = Backup (-50);
		// At 0 HP the unit's ActionState becomes 4 and the player keeps all 100 HP; at game over
		// it neither hurts him nor closes in from its start at Mid - 50.
		unit.GetComponent<UnitAction> ().currentHP = 0;
		Frames (100);
		Assert.True (unit.ActionState == 4 && Player.currentHP == 100);
		unit = Backup (-50);
		Find<GameMaster> ("GameMaster").isGameOver = true;
		Frames (100);
		Assert.True (Player.currentHP == 100 && unit.transform.position.x > Mid - 55);
	}

	[Fact]
	public void HazardsHurtOtherTeamsPushAndExplode () {
		Load ("Street_1");
		ClearEnemies ();
		UnitAction enemy = Spawn ("Prefabs/unit_1", Mid + 100);
		// The trigger ball starts on the player and takes team 1 on the first frame; moved onto
		// the enemy, it freezes it and removes itself.
		MyGameObject ball = Make<MyGameObject> (PlayerX, 25, 10, true);
		Engine.Frame ();
		Assert.Equal (1, ball.TeamID);
		ball.transform.position = enemy.transform.position;
		Engine.Frame ();
		Assert.True (enemy.isFreeze && GameObject.Find ("MyGameObject") == null);
		Weapon weapon = Make<Weapon> (PlayerX + 12, 25, 10, true);
		Engine.Frame ();
		Assert.True (Player.rigidbody2D.velocity.x > 0);
		Object.DestroyImmediate (weapon.gameObject);
		// A solid Test box 12 right of the player throws him left and up and plays Hurt; its
		// explosion is up about 20 frames later and gone 5 frames after that.
		Make<Test> (PlayerX + 12, 25, 10, false);
		Frames (3);
		Assert.True (Player.rigidbody2D.velocity.x < 0 && Player.rigidbody2D.velocity.y > 0);
		Assert.Equal ("Hurt", Player.anim.current.name);
		Frames (20);
		Assert.NotNull (GameObject.Find ("Explosion_1_1(Clone)"));
		Frames (5);
		Assert.Null (GameObject.Find ("Explosion_1_1(Clone)"));
	}

	[Fact]
	public void TestGoesOffOnlyForUnitsAndItsBlastThrowsUnitsAwayFromItsCentre () {
		Load ("Street_1");
		ClearEnemies ();
		// A body with no unit script sets nothing off; the second Test, 12 left of the player,
		// throws him right, away from its centre, and freezes him.
		Make<Rigidbody2D> (Mid + 200, 60, 10, false);
		Make<Test> (Mid + 200, 60, 10, false);
		Frames (2);
		Assert.Null (GameObject.Find ("Explosion_1_1(Clone)"));
		Make<Test> (PlayerX - 12, 25, 10, false);
		Frames (3);
		Assert.True (Player.rigidbody2D.velocity.x > 0 && Player.isFreeze);
	}

	[Fact]
	public void MyGameObjectSparesItsOwnTeamAndEndsOnTheGroundWhichWeaponLeavesAlone () {
		Load ("Street_1");
		ClearEnemies ();
		float x = PlayerX;
		MyGameObject ball = Make<MyGameObject> (x, 25, 10, true);
		Engine.Frame ();
		// Moving the ball off and back onto its own player freezes nothing; dropped at y 5 with a
		// gravity-free body, it is gone after one frame, with the Weapon box nearby.
		ball.transform.position = new Vector3 (x, 60, 0);
		Engine.Frame ();
		ball.transform.position = new Vector3 (x, 25, 0);
		Engine.Frame ();
		Assert.False (Player.isFreeze);
		ball.transform.position = new Vector3 (x - 150, 5, 0);
		ball.gameObject.AddComponent<Rigidbody2D> ().gravityScale = 0;
		Make<Weapon> (x - 100, 5, 10, true).gameObject.AddComponent<Rigidbody2D> ().gravityScale = 0;
		Engine.Frame ();
		Assert.Null (GameObject.Find ("MyGameObject"));
	}

	[Fact]
	public void UnitsStartOnTheWeaponTable () {
		Load ("Street_1"); // Unit.Start throws without the table
		var table = (TextAsset)Resources.Load ("CSV/Weapon", typeof(TextAsset));
		// Row 0 is the header; row 1 is the first weapon's five fields.
		Assert.Equal (new[] { "1", "1", "Blade", "Blade_1", "Blood_1" }, table.text.Split ('\n')[1].Split (','));
	}

	[Fact]
	public void TheGroundIsLaidAgainFromScratch () {
		Load ("Street_1");
		MyGround ground = Find<MyGround> ("MyGround");
		// Building again first removes the old tiles: the child count equals GroundWidth, and one
		// more object carries the Ground tag; tile i sits at 21.8 × i, so the third is at 43.6.
		ground.BuildGround ();
		Assert.Equal (ground.GroundWidth, ground.transform.childCount);
		Assert.Equal (ground.GroundWidth + 1, GameObject.FindGameObjectsWithTag ("Ground").Length);
		int i = 0;
		foreach (Transform tile in ground.transform) {
			Assert.Equal (21.8f * i++, tile.position.x);
		}
	}

	[Fact]
	public void PointsSortThemselvesIntoHeightBands () {
		Load ("Scene_Menu");
		// The heights sit on either side of each edge: 64.9 is band 1 and 65 band 2, 119.9 is 2
		// and 120 is 3, 159.9 is 3 and 160 is 4, the same for both point kinds.
		var heights = new[] { 64.9f, 65, 119.9f, 120, 159.9f, 160 };
		var points = heights.Select (y => Make<AI_Point> (0, y, 1, true)).ToArray ();
		var born = heights.Select (y => Make<MyBornPoint> (0, y, 1, true)).ToArray ();
		Engine.Frame ();
		Assert.Equal (new[] { 1, 2, 2, 3, 3, 4 }, points.Select (p => p.unitHeight));
		Assert.Equal (new[] { 1, 2, 2, 3, 3, 4 }, born.Select (p => p.unitHeight));
	}

	[Fact]
	public void ThePlatformLogsItsContactsWithItsSpriteBounds () {
		Load ("Street_1");
		var log = new StringWriter ();
		TextWriter console = System.Console.Out;
		System.Console.SetOut (log);
		try {
			// The player is dropped onto the platform and left 30 frames to land and stay, then
			// moved to the street, which ends the contact.
			Player.transform.position = new Vector3 (Mid, 130, 0);
			Frames (30);
			Player.transform.position = new Vector3 (Mid - 150, 25, 0);
			Engine.Frame ();
		} finally {
			System.Console.SetOut (console);
		}
		var lines = log.ToString ().Split (System.Environment.NewLine).ToList ();
		// The line after "Enter" is the platform sprite's bounds; "Stay" lines follow it, and the
		// last "Exit" comes after the last "Stay".
		int enter = lines.IndexOf ("Enter");
		Assert.Equal (Find<SpriteRenderer> ("Platform").sprite.bounds.ToString (), lines[enter + 1]);
		Assert.True (lines.IndexOf ("Stay") > enter && lines.LastIndexOf ("Exit") > lines.LastIndexOf ("Stay"));
	}
}
