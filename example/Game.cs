// Plays Unity's part: the build settings (each scene in its plainest form) and the assets the scripts
// load. The scenes, prefabs and clips were Unity assets; art and sound here are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Game {

	/// <summary>
	/// Assets runs first and only once. Each AddLevel only stores a builder under its scene name,
	/// and Engine.LoadLevel calls that builder later. A name registered twice keeps the last
	/// builder.
	/// </summary>
	public static void Setup () {
		// Everything Assets makes is built with GameObject.Prefab, outside the scene list.
		// LoadLevel clears only that list, so these prefabs stay in place for every level.
		Assets ();
		Engine.AddLevel ("LoadGameScene", () => new GameObject ("LoadGameScene").AddComponent<LoadGameScene> ());
		Engine.AddLevel ("MainMenu_Beta", MainMenu);
		Engine.AddLevel ("Scene_Menu", () => new GameObject ("Menu").AddComponent<MyMenu> ());
		Engine.AddLevel ("Scene_Map", Map);
		Engine.AddLevel ("Tutorial", Tutorial);
		Engine.AddLevel ("Street_1", Street);
	}

	static void MainMenu () {
		GameObject menu = new GameObject ("MainMenu");
		menu.AddComponent<MainMenu_Bata> ();
		menu.AddComponent<AudioSource> ();
		// The StartGame clip needs the StartGame trigger and lasts one second. Its event time
		// equals its length, so the StartGame message goes out in the same frame the clip ends.
		Clip (menu.AddComponent<Animator> (), "StartGame", "StartGame", 1, null, "StartGame", 1);
	}

	static void Map () {
		new GameObject ("Menu").AddComponent<MyMenu> ();
		new GameObject ("Level_1").AddComponent<LevelButton> ();
		GameObject headLine = new GameObject ("HeadLine");
		MyHeadLine myHeadLine = headLine.AddComponent<MyHeadLine> ();
		myHeadLine.Power_F = Blank ("Power_F");
		myHeadLine.Power_E = Blank ("Power_E");
		// Each path gives a chain of children, e.g. HeadLine/KillCount/Text, with the Text on the
		// last one.
		foreach (string text in new[] { "KillCount/Text", "Coin/Text", "Gem/Text" }) {
			Part<Text> (headLine, text);
		}
		for (int i = 1; i <= 10; i++) {
			// The first call makes the Power child. The other nine find it and add only their
			// numbered child, giving Power/1 to Power/10.
			Part<Image> (headLine, "Power/" + i);
		}
	}

	static void Tutorial () {
		new GameObject ("MyTutorial").AddComponent<MyTutorial> ();
		Level (80);
		for (int id = 1; id <= 6; id++) {
			GameObject unit = MakeUnit (new GameObject ("Unit_" + id), 1);
			unit.AddComponent<Tutorial_Unit> ().UnitID = id;
			// These units are on team 1, the player's team. They stand at x = 850 + 60 * id, so
			// from 910 up to 1210, at the player's ground height of 25.
			unit.transform.position = new Vector3 (850 + 60 * id, 25, 0);
		}
	}

	static void Street () {
		// Level returns the GameMaster object, so AI_Master joins GameMaster there.
		Level (80).AddComponent<AI_Master> ();
		GameObject platform = new GameObject ("Platform") { tag = "Ground", layer = 13 };
		platform.transform.position = new Vector3 (950, 90, 0);
		platform.AddComponent<MyPlatform> ();
		// The sprite's 120 by 10 bounds match the solid box added next. The platform's centre is
		// at x 950, so its edges sit at 890 and 1010.
		platform.AddComponent<SpriteRenderer> ().sprite = new Sprite ("Platform", new Bounds (Vector3.zero, new Vector3 (120, 10, 0)));
		Box (platform, 120, 10, false);
		// Two ground points just past the platform's edges face it: 880 jumps right and 1020 jumps
		// left. The third, at 1000,110, sits above the platform (y 90) and is marked as the end.
		Point (880, 25, JumpDirection.Right, false);
		Point (1020, 25, JumpDirection.Left, false);
		Point (1000, 110, JumpDirection.Right, true);
		new GameObject ("JumpPoint_Center").transform.position = new Vector3 (950, 25, 0);
		foreach (float x in new[] { 300f, 1400f }) {
			GameObject born = new GameObject ("BornPoint") { tag = "BronPoint" };
			born.transform.position = new Vector3 (x, 60, 0);
			born.AddComponent<MyBornPoint> ();
		}
		GameObject hud = new GameObject ("HUD");
		hud.AddComponent<Game_GUI> ();
		Part<Slider> (hud, "HP");
		Part<Slider> (hud, "MP");
		Part<Image> (hud, "Timer_1");
		Part<Image> (hud, "Timer_2");
		Part<Text> (hud, "KillCount");
	}

	/// <summary>What both fighting scenes hold: GameMaster, the player, the camera and the ground.</summary>
	static GameObject Level (int groundWidth) {
		GameObject gameMaster = new GameObject ("GameMaster");
		gameMaster.AddComponent<GameMaster> ();
		GameObject player = MakeUnit (new GameObject ("Player"), 1);
		player.AddComponent<PlayerControll> ();
		player.transform.position = new Vector3 (800, 25, 0);
		GameObject camera = new GameObject ("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera> ().orthographicSize = 60;
		camera.transform.position = new Vector3 (0, 35, -10);
		// The ground tile stays a prefab, out of the scene. MyGround gets it in obj, with
		// GroundWidth set, before BuildGround is called.
		GameObject tile = GameObject.Prefab ("Ground");
		tile.tag = "Ground";
		tile.layer = 13;
		Box (tile, 21.8f, 20, false);
		MyGround ground = new GameObject ("MyGround").AddComponent<MyGround> ();
		ground.GroundWidth = groundWidth;
		ground.obj = tile;
		ground.BuildGround ();
		return gameMaster;
	}

	static void Point (float x, float y, JumpDirection direction, bool isEnd) {
		GameObject point = new GameObject ("AI_Point") { tag = "AI_Point" };
		point.transform.position = new Vector3 (x, y, 0);
		AI_Point aiPoint = point.AddComponent<AI_Point> ();
		// AI_Point keeps the direction as an int, so Right becomes 2 and Left 0.
		aiPoint.JumpDirection = (int)direction;
		aiPoint.isEnd = isEnd;
		// A trigger box, 10 wide and 30 high, rather than a solid one.
		Box (point, 10, 30, true);
	}

	/// <summary>Units: the player, the enemies and the tutorial's demo units.</summary>
	static GameObject MakeUnit (GameObject go, int team, int maxHP = 100) {
		go.tag = "Unit";
		// Every clip added here has a trigger, so a unit has no default clip. Animator.current is
		// null between clips, and PrintScreen then shows Guard, Move or Idle from the bools.
		Animator anim = go.AddComponent<Animator> ();
		// The four attack clips share the Attack trigger and differ only in the Attack_ID value, 1
		// to 4, which the Animator needs set to the same number. Hit has its own trigger and no
		// int condition.
		Clip (anim, "Attack_Blade", "Attack", 0.3f, "Attack", "BladeActive", 0.1f, 1);
		Clip (anim, "Attack_Blade_2", "Attack", 0.3f, "Attack", "BladeActive", 0.1f, 2);
		Clip (anim, "Attack_Bow", "Attack", 0.4f, "Attack", "BowFire", 0.2f, 3);
		Clip (anim, "Attack_Fire", "Attack", 0.4f, "Attack", "BulletFire", 0.2f, 4);
		Clip (anim, "Hit", "Hit", 0.3f, "Attack", "HitActive", 0.1f);
		Clip (anim, "Hurt", "Hurt", 0.2f, "Hurt");
		Clip (anim, "Down", "Down", 10, "Down");
		go.AddComponent<AudioSource> ();
		Body (go, 60, 3);
		Box (go, 16, 30, false);
		Unit unit = go.AddComponent<Unit> ();
		unit.TeamID = team;
		unit.MoveSpeed = 100;
		unit.MoveForce = 750;
		unit.MaxJump = 2;
		unit.JumpForce = 500;
		// These IDs equal the attack IDs of the first two clips, Attack_Blade (1) and
		// Attack_Blade_2 (2).
		unit.Attack_1_ID = 1;
		unit.Attack_2_ID = 2;
		// This is 100 unless a caller passes another value, as Enemy does with 30.
		unit.maxHP = maxHP;
		unit.maxMP = 100;
		UnitAction action = go.AddComponent<UnitAction> ();
		// There are two weapon sets: shield and sword, then bow and quiver. The arm renderers
		// below start with the first set.
		action.Weapon_L_1 = Blank ("Shield");
		action.Weapon_R_1 = Blank ("Sword");
		action.Weapon_L_2 = Blank ("Bow");
		action.Weapon_R_2 = Blank ("Quiver");
		// PrintScreen lists only sliders whose parent has no parent. So this bar at Unit/UI/HP
		// stays out of the printout, while the HUD's HP and MP show.
		Part<Slider> (go, "UI/HP");
		Part<SpriteRenderer> (go, "Arm_L/Weapon_L").sprite = action.Weapon_L_1;
		Part<SpriteRenderer> (go, "Arm_R/Weapon_R").sprite = action.Weapon_R_1;
		return go;
	}

	static void Assets () {
		foreach (string sound in new[] { "StartGame", "j001", "a_s_1", "arrow_f", "arrow_h", "d_h_1" }) {
			Resources.Add ("Audio/" + sound, new AudioClip (sound));
		}
		// Ten blank sprites named 0 to 9, each kept at its own digit's index in one array.
		var digits = new Sprite[10];
		for (int i = 0; i < 10; i++) {
			digits[i] = Blank ("" + i);
		}
		Resources.Add ("Sprite/Texture_GUI", digits);

		Enemy ("unit_1", 0);
		Enemy ("Unit_2", 1);
		// The backup keeps full HP and position 1000,25. A copy made by Instantiate without a
		// position takes that position, since Engine.Copy falls back to the original's.
		GameObject backup = MakeUnit (GameObject.Prefab ("Unit"), 2);
		backup.AddComponent<AI_Backup> ();
		backup.transform.position = new Vector3 (1000, 25, 0);
		Resources.Add ("Prefabs/Unit", backup);

		GameObject shadow = GameObject.Prefab ("Shadow");
		shadow.AddComponent<Shadow> ();
		// As with StartGame, the SetInto event falls at the clip's end, 0.3 seconds in.
		Clip (shadow.AddComponent<Animator> (), "SetInto", "SetInto", 0.3f, null, "SetInto", 0.3f);
		shadow.AddComponent<SpriteRenderer> ();
		Body (shadow, 60, 3);
		Box (shadow, 16, 12, false);
		Resources.Add ("Prefabs/FX/Shadow", shadow);
		foreach (string fx in new[] { "Blood_1", "Blood_2", "Dust_1_1" }) {
			GameObject splash = GameObject.Prefab (fx);
			splash.AddComponent<SpriteRenderer> ();
			Resources.Add ("Prefabs/FX/" + fx, splash);
		}

		// Blade_1 to Blade_3 deal 10 damage. The Hit blade deals 5 and is the only one with isHit
		// set.
		for (int i = 1; i <= 3; i++) {
			Blade ("Blade_" + i, 10, false);
		}
		Blade ("Hit", 5, true);
		// Body(go, 0, 0) gives bullets no gravity and no drag.
		Bullet ("Arrow", 5);
		Bullet ("Fire_1_1", 15);
		GameObject explosion = GameObject.Prefab ("Explosion_1_1");
		explosion.AddComponent<MyExplosion> ();
		Box (explosion, 60, 60, true);
		// With a null trigger this is the default clip, which the Animator starts the first time
		// it advances. Its DestroyObject event falls at the clip's end, 0.5 seconds in.
		Clip (explosion.AddComponent<Animator> (), "Explosion", null, 0.5f, null, "DestroyObject", 0.5f);
		Resources.Add ("Prefabs/Bullet/Explosion_1_1", explosion);

		GameObject gameOver = GameObject.Prefab ("GameOver_Layer");
		gameOver.AddComponent<GameOver> ();
		gameOver.AddComponent<KongregateAPI> ();
		foreach (string text in new[] { "Tip", "Kills", "Best" }) {
			Part<Text> (gameOver, text);
		}
		Resources.Add ("Prefabs/System/GameOver_Layer", gameOver);
		GameObject virtualButton = GameObject.Prefab ("VirtualButton");
		virtualButton.AddComponent<VirtualButton> ();
		Resources.Add ("Prefabs/System/VirtualButton", virtualButton);
	}

	static void Enemy (string name, int unitState) {
		GameObject enemy = MakeUnit (GameObject.Prefab (name), 2, 30);
		enemy.AddComponent<AI> ().UnitState = unitState;
		Resources.Add ("Prefabs/" + name, enemy);
	}

	static void Blade (string name, int damage, bool isHit) {
		GameObject go = GameObject.Prefab (name);
		MyBlade blade = go.AddComponent<MyBlade> ();
		blade.Damage = damage;
		blade.isHit = isHit;
		blade.AttackDistance = 16;
		blade.Move_X = 120;
		blade.PushForce_X = 150;
		blade.PushForce_Y = 50;
		blade.audio_1 = new AudioClip ("blade_hit");
		blade.audio_2 = new AudioClip ("blade_guard");
		Box (go, 20, 24, true);
		Resources.Add ("Prefabs/Blade/" + name, go);
	}

	static void Bullet (string name, int damage) {
		GameObject go = GameObject.Prefab (name);
		go.AddComponent<MyBullet> ().Damage = damage;
		Body (go, 0, 0);
		Box (go, 10, 4, true);
		Resources.Add ("Prefabs/Bullet/" + name, go);
	}

	/// <summary>
	/// An attackID of 0 means no int condition; any other value makes Attack_ID equal to it a
	/// condition. Animator takes the first clip in list order whose trigger and int match, so order
	/// counts when two clips would both match.
	/// </summary>
	static void Clip (Animator anim, string name, string trigger, float length, string tag, string function = null, float eventTime = 0, int attackID = 0) {
		anim.clips.Add (new AnimationClip { name = name, trigger = trigger, length = length, tag = tag, functionName = function, eventTime = eventTime,
			intParameter = attackID == 0 ? null : "Attack_ID", intValue = attackID });
	}

	static void Body (GameObject go, float gravityScale, float drag) {
		Rigidbody2D body = go.AddComponent<Rigidbody2D> ();
		body.gravityScale = gravityScale;
		body.drag = drag;
	}

	static BoxCollider2D Box (GameObject go, float width, float height, bool isTrigger) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>Adds T to the child at that path, making the children it lacks.</summary>
	static T Part<T> (GameObject parent, string path) where T : Component, new() {
		Transform at = parent.transform;
		// Each segment is looked up as one name among the current children, so an existing child
		// is reused and a missing one is made.
		foreach (string name in path.Split ('/')) {
			Transform child = at.Find (name);
			if (child == null) {
				// A new GameObject joins the scene at once. Setting its parent to a prefab moves
				// it back out, because the parent setter matches the child's scene membership to
				// the parent's.
				child = new GameObject (name).transform;
				child.parent = at;
				// The parent setter keeps the world position, which for a new object is the
				// origin. Zeroing localPosition after it puts the child at its parent's place
				// instead.
				child.localPosition = Vector3.zero;
			}
			at = child;
		}
		// T is added on every call, so calling Part twice with the same path gives that child two
		// components of type T.
		return at.gameObject.AddComponent<T> ();
	}

	static Sprite Blank (string name) {
		// A default Bounds, of zero size at the origin.
		return new Sprite (name, new Bounds ());
	}
}
