/*
 * Drives the Street_1 scene frame by frame through the Play helpers and checks the outcome with
 * assertions. Most tests call Enemy, which goes through Street, so the level starts empty, no
 * units spawn, and one unit_1 is placed and set up by hand. Each test then presses keys or calls
 * action methods directly and checks HP, velocity, animator state or spawned objects after a fixed
 * number of frames. The frame counts are timings the assertions rely on, so changing clip lengths
 * or speeds can break them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StreetTests : Play {

	/// <summary>Street_1 with no enemies and no new ones coming, so a test sets its own.</summary>
	static void Street () {
		Load ("Street_1");
		ClearEnemies ();
		Find<AI_Master> ("GameMaster").enabled = false;
	}

	/// <summary>A unit_1 that far right of the player, facing that way, ready to act, its AI off (nor
	/// guarding when hurt) so the test drives it.</summary>
	static UnitAction Enemy (float distance, float facing) {
		Street ();
		UnitAction enemy = Spawn ("Prefabs/unit_1", Player.transform.position.x + distance);
		AI ai = enemy.GetComponent<AI> ();
		ai.enabled = false;
		ai.Rate_Defence = 0;
		enemy.ActionDelayTimer = 0;
		enemy.CancelDefence ();
		// The enemy stands right of the player, so facing -1 turns it toward the player and 1
		// turns it away.
		enemy.transform.localScale = new Vector3 (facing, 1, 1);
		return enemy;
	}

	static bool Hurt (UnitAction unit) {
		// Any loss of HP, however small, counts as hurt.
		return unit.currentHP < unit.GetComponent<Unit> ().maxHP;
	}

	static Vector2 Speed (Component unit) {
		// Tests use the sign of x to tell which way a unit was pushed.
		return unit.GetComponent<Rigidbody2D> ().velocity;
	}

	[Fact]
	public void TheLevelFollowsThePlayerSetsLayersApartAndBringsTheFirstEnemyThroughAShadow () {
		Load ("Street_1");
		Assert.Same (GameObject.Find ("Player"), Find<GameMaster> ("GameMaster").player);
		Transform camera = Find<FllowTarget> ("Main Camera").transform;
		Shadow shadow = Object.FindObjectsOfType<Shadow> ().Single ();
		// Above 40 at load, the shadow's height falls to 16 after 30 frames, and it is gone after
		// 16 more.
		Assert.True (shadow.transform.position.y > 40);
		Frames (30);
		Assert.Equal (Player.transform.position.x, camera.position.x, 0);
		Assert.Equal (16, shadow.transform.position.y, 1);
		Frames (16);
		Assert.DoesNotContain (shadow, Object.FindObjectsOfType<Shadow> ());
		// The spawned unit_1 appears at the x where the shadow ended.
		Assert.Equal (shadow.transform.position.x, GameObject.Find ("unit_1(Clone)").transform.position.x);
		// A unit crossing (layer 12) falls through the platform (layer 13) it would land on.
		Vector3 platform = GameObject.Find ("Platform").transform.position;
		Player.EnableCross = true;
		Player.transform.position = platform + new Vector3 (0, 30, 0);
		Frames (20);
		Assert.True (Player.transform.position.y < platform.y);
	}

	[Fact]
	public void KeysMoveTurnIdleJumpTwiceGuardHitAndAttackWithEitherWeapon () {
		Street ();
		UnitAction player = Player;
		// Each pair is one scheme's left then right key: side 0 presses left, expecting scale -1
		// and negative x speed. One frame with no key then clears isMove.
		foreach (var keys in new[] { new[] { KeyCode.A, KeyCode.D }, new[] { KeyCode.LeftArrow, KeyCode.RightArrow } }) {
			for (int side = 0; side < 2; side++) {
				Frames (8, keys[side]);
				Assert.Equal (side == 0 ? -1 : 1, player.transform.localScale.x);
				Assert.Equal (side == 0, Speed (player).x < 0);
				Assert.True (player.anim.GetBool ("isMove"));
				Frames (1);
				Assert.False (player.anim.GetBool ("isMove"));
			}
		}
		// Only the first two of three Space presses set the y speed to JumpForce, so a third jump
		// in the air is refused.
		for (int jump = 0; jump < 3; jump++) {
			Frames (1, KeyCode.Space);
			Assert.Equal (jump < 2, Speed (player).y == player.GetComponent<Unit> ().JumpForce);
			Frames (1);
		}
		// The 100 frames let the player land before the guard test.
		Frames (100);
		// The guard holds only while K is down: one frame without it clears isDefence.
		Frames (3, KeyCode.K);
		Assert.True (player.anim.GetBool ("isDefence"));
		Frames (1);
		Assert.False (player.anim.GetBool ("isDefence"));
		Frames (1, KeyCode.L);
		Assert.Equal ("Hit", player.anim.current.name);
		Frames (30);
		Frames (1, KeyCode.J);
		Assert.StartsWith ("Attack_Blade", player.anim.current.name);
		Frames (30);
		Frames (1, KeyCode.RightShift);
		Assert.Equal ("Bow", player.transform.Find ("Arm_L/Weapon_L").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("Quiver", player.transform.Find ("Arm_R/Weapon_R").GetComponent<SpriteRenderer> ().sprite.name);
		Frames (1, KeyCode.J);
		Assert.Equal ("Attack_Bow", player.anim.current.name);
	}

	[Fact]
	public void ABladeDamagesPushesAndBloodiesAnEnemy () {
		// The enemy is 20 away and faces the player, and six frames let the blade connect and push
		// it away.
		UnitAction enemy = Enemy (20, -1);
		Frames (1, KeyCode.J);
		Frames (6);
		Assert.True (Hurt (enemy));
		Assert.True (Speed (enemy).x > 0);
		Assert.Contains (enemy.transform.Cast<Transform> (), child => child.name.StartsWith ("Blood_"));
	}

	[Fact]
	public void ShotsHurtOtherTeamsStopAtAFacingGuardAndEndOnTheGround () {
		UnitAction enemy = Enemy (100, -1);
		float x = Player.transform.position.x;
		// The enemy's shot crosses 100 units while the player holds K: the player takes no damage
		// but is pushed more than 10 to the left, and the shot is gone by then.
		enemy.Attack_3 ();
		Frames (40, KeyCode.K);
		Assert.False (Hurt (Player));
		Assert.True (Player.transform.position.x < x - 10);
		Assert.Empty (Object.FindObjectsOfType<MyBullet> ());
		// RightShift switches to the bow, and its arrow needs 30 frames to reach the enemy.
		Frames (1, KeyCode.RightShift);
		Frames (1, KeyCode.J);
		Frames (30);
		Assert.True (Hurt (enemy));
		Frames (30);
		// Fired in the air at the platform's height, the arrow ends on it long before its 3 s.
		Player.transform.position = new Vector3 (GameObject.Find ("Platform").transform.position.x - 150, Player.transform.position.y, 0);
		Frames (1, KeyCode.Space);
		// 19 frames put the player in the air before the shot, and the arrow is still in flight 12
		// frames after it.
		Frames (19);
		Frames (1, KeyCode.J);
		Frames (12);
		Assert.NotEmpty (Object.FindObjectsOfType<MyBullet> ());
		Frames (30);
		Assert.Empty (Object.FindObjectsOfType<MyBullet> ());
	}

	[Fact]
	public void ABladeSparesItsOwnTeam () {
		UnitAction enemy = Enemy (20, -1);
		// The shared TeamID is the only change from the damage test, and it stops the hit.
		enemy.GetComponent<Unit> ().TeamID = Player.GetComponent<Unit> ().TeamID;
		Frames (1, KeyCode.J);
		Frames (6);
		Assert.False (Hurt (enemy));
	}

	[Theory]
	[InlineData (-1, false)]
	[InlineData (1, true)]
	public void AGuardFacingTheBladeHoldsAndBothBounceButOneFacingAwayIsHurt (float facing, bool hurt) {
		UnitAction enemy = Enemy (20, facing);
		enemy.Defence ();
		Frames (1, KeyCode.J);
		Frames (6);
		Assert.Equal (hurt, Hurt (enemy));
		// A guard facing the blade bounces the player back with negative x speed, while the enemy
		// is pushed away in both cases.
		Assert.Equal (!hurt, Speed (Player).x < 0);
		Assert.True (Speed (enemy).x > 0);
	}

	[Fact]
	public void AHitBreaksAFacingGuard () {
		UnitAction enemy = Enemy (20, -1);
		enemy.Defence ();
		Frames (1, KeyCode.L);
		Frames (6);
		Assert.False (enemy.anim.GetBool ("isDefence"));
		Assert.Equal ("Hurt", enemy.anim.current.name);
		Assert.True (Speed (enemy).x > 0);
	}

	[Theory]
	[InlineData (-3, false)]
	[InlineData (3, true)]
	public void OfTwoAttackingUnitsTheOneFurtherIntoItsAttackWins (int start, bool hurt) {
		// The enemy swings away, so only the player's blade (a third into its clip) meets it: started
		// 3 frames earlier the enemy is further into its own clip and wins, 3 frames later it loses.
		UnitAction enemy = Enemy (20, 1);
		// This covers ten frames, i = -3 to 6. The player swings at i = 0, and the enemy swings at
		// i = start, either three frames before or three frames after the player.
		for (int i = -3; i < 7; i++) {
			if (i == 0) {
				Player.Attack_1 ();
			}
			if (i == start) {
				enemy.Attack_1 ();
			}
			Engine.Frame ();
		}
		Assert.Equal (hurt, Hurt (enemy));
	}

	[Theory]
	[InlineData (-1, false)]
	[InlineData (1, true)]
	public void AGuardFacingAnArrowTakesNoDamageButOneFacingAwayDoes (float facing, bool hurt) {
		UnitAction enemy = Enemy (100, facing);
		enemy.Defence ();
		Player.Attack_2 ();
		// The arrow crosses 100 units in 30 frames.
		Frames (30);
		Assert.Equal (hurt, Hurt (enemy));
	}
}
