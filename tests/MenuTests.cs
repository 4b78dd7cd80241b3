/*
 * Walks through the boot, main menu, map and tutorial scenes. It sends key presses or the messages
 * a button would send, then checks Application.loadedLevelName and what the next scene shows. A
 * level change requested during a frame is observed after Engine.Frame returns.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void BootGoesOnToTheMainMenu () {
		Load ("LoadGameScene");
		Assert.Equal ("MainMenu_Beta", Application.loadedLevelName);
	}

	[Fact]
	public void ReturnPlaysTheStartGameClipWhoseEndLoadsTheTutorial () {
		Load ("MainMenu_Beta");
		// Return starts the StartGame clip; the scene changes only when the clip ends, still the
		// main menu after 40 frames and the tutorial by 60.
		Engine.Frame (KeyCode.Return);
		Assert.Equal ("StartGame", Find<Animator> ("MainMenu").current.name);
		Frames (40);
		Assert.Equal ("MainMenu_Beta", Application.loadedLevelName);
		Frames (20);
		Assert.Equal ("Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void MenuButtonsMoveBetweenTheMenuTheMapAndTheStreet () {
		Load ("Scene_Menu");
		// SendMessage calls the handler a menu button would call; the new level is in place once
		// the following frame has run.
		GameObject.Find ("Menu").SendMessage ("LoadScene_Map");
		Engine.Frame ();
		Assert.Equal ("Scene_Map", Application.loadedLevelName);
		Engine.Frame ();
		// One more frame lets the map's header fill in: the coin text reads "000", and power slot
		// 4 shows Power_F while slot 5 shows Power_E.
		Assert.Equal ("000", GameObject.Find ("HeadLine").transform.Find ("Coin/Text").GetComponent<Text> ().text);
		Assert.Equal ("Power_F", GameObject.Find ("HeadLine").transform.Find ("Power/4").GetComponent<Image> ().sprite.name);
		Assert.Equal ("Power_E", GameObject.Find ("HeadLine").transform.Find ("Power/5").GetComponent<Image> ().sprite.name);
		GameObject.Find ("Menu").SendMessage ("LoadScene_MainMenu");
		Engine.Frame ();
		Assert.Equal ("Scene_Menu", Application.loadedLevelName);
		Load ("Scene_Map");
		GameObject.Find ("Level_1").SendMessage ("LoadLevel");
		Engine.Frame ();
		Assert.Equal ("Street_1", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialUnitsRepeatTheirActionsAndReturnGoesOnToTheStreet () {
		Load ("Tutorial");
		bool attacked = false, hit = false, jumped = false;
		// The flags are OR-ed over 70 frames because the tutorial units repeat their actions, and
		// a check on a single frame could fall between clips; ?. covers frames with no clip
		// playing.
		for (int i = 0; i < 70; i++) {
			Engine.Frame ();
			attacked |= Find<Animator> ("Unit_2").current?.name == "Attack_Blade" || Find<Animator> ("Unit_2").current?.name == "Attack_Blade_2";
			hit |= Find<Animator> ("Unit_4").current?.name == "Hit";
			jumped |= GameObject.Find ("Unit_6").transform.position.y > 40;
		}
		Assert.True (Find<Animator> ("Unit_1").GetBool ("isMove"));
		Assert.True (attacked && hit && jumped);
		Assert.True (Find<Animator> ("Unit_3").GetBool ("isDefence"));
		Assert.True (Find<UnitAction> ("Unit_5").isSwitchWeapon);
		Assert.Equal ("Bow", GameObject.Find ("Unit_5").transform.Find ("Arm_L/Weapon_L").GetComponent<SpriteRenderer> ().sprite.name);
		Engine.Frame (KeyCode.Return);
		Assert.Equal ("Street_1", Application.loadedLevelName);
	}
}
