/*
 * Scenario tests for the game's enemies and gadgets, each running one level through the shared
 * helpers LevelHost and Host. Every test first builds a level, then places or adjusts enemies,
 * gadgets and settings, and only then advances frames and feeds keys. The checks read the enemy's
 * currentAction, the animation name on its SkeletonAnimation, tags, sorting layers and the shared
 * GlobalGameSettings.SharedInstance, whose gameover flag the tests also set by hand to force a
 * catch. Every test ends by asserting that Engine.errors is empty.
 */
using Spine.Unity;
using UnityEngine;
using Xunit;

public class EnemyTests {
	/// <summary>
	/// Gets the current animation name from the SkeletonAnimation on the same GameObject;
	/// GetComponent gives null when there is none, so an object without one makes this throw a
	/// NullReferenceException.
	/// </summary>
	static string Anim(Component c) { return c.GetComponent<SkeletonAnimation>().AnimationName; }

	/// <summary>
	/// Adds a guard at the given x and at y 3, then overrides its enemy type, facing and patrol
	/// ends (-10 to 10). The caller steps frames afterwards, so these values are in place for the
	/// guard's behaviour.
	/// </summary>
	internal static EnemyScript Guard(float x, string direction) {
		EnemyScript guard = LevelHost.Enemy<EnemyScript>("Guard", x, 3);
		guard.enemyType = EnemyScript.ComponentType.Security;
		guard.direction = direction;
		guard.leftEnd = -10;
		guard.rightEnd = 10;
		return guard;
	}

	[Fact]
	public void GuardPatrollingSeesTheHeroComeOnItsSideWarnsThenRaisesTheAlarm() {
		LevelHost.Build("France1");
		EnemyScript guard = Guard(3, "left");
		Host.Step(125);
		Assert.Equal("walk", guard.currentAction);
		Host.Key(KeyCode.RightArrow, 40);
		Assert.Equal("warning", guard.currentAction);
		Assert.Equal("anim_attention_yellow", Anim(guard));
		Assert.False(GlobalGameSettings.SharedInstance.gameover);
		Host.Step(90);
		// The window is one hundredth wide, so any change to how far or how fast the warning mask
		// rises fails this assertion.
		Assert.InRange(guard.warningMask.localPosition.y, 1.18f, 1.19f);
		Assert.Equal("anim_warning_red", Anim(guard));
		Assert.True(GlobalGameSettings.SharedInstance.gameover);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HeroKicksASecurityGuardFromBehindAndLeavesABody() {
		BobScript bob = LevelHost.Build("France1");
		EnemyScript guard = Guard(2, "right");
		Host.Step(125);
		Input.PressKey(KeyCode.RightArrow);
		// Holds RightArrow until the hero's action becomes bobKick (StepUntil is given 200 as its
		// bound), then releases the key so that the later check can find the hero back in bobStay.
		Host.StepUntil(() => bob.currentAction == "bobKick", 200);
		Input.ReleaseKey(KeyCode.RightArrow);
		Host.Step(30);
		// 30 steps after the kick the guard is renamed Body and untagged, so lookups by its old
		// name or tag no longer match it; the kicked action and the disabled animation are only
		// expected 30 steps later.
		Assert.Equal("Body", guard.name);
		Assert.Equal("Untagged", guard.tag);
		Host.Step(30);
		Assert.Equal("kicked", guard.currentAction);
		Assert.Equal("anim_disabled", Anim(guard));
		Assert.Equal("bobStay", bob.currentAction);
		Assert.False(GlobalGameSettings.SharedInstance.gameover);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DetectiveDropsInWhenItsTimerRunsOutAndCatchesTheHero() {
		BobScript bob = LevelHost.Build("France1", 48);
		// Looks the detective up by name, so the built level must hold an active object named
		// Detective; otherwise Find gives null and GetComponent throws.
		DetectiveScript detective = GameObject.Find("Detective").GetComponent<DetectiveScript>();
		detective.whereBobToGo = "left";
		Host.Step();
		// Still hidden, it catches no one who walks up to its x.
		Host.Key(KeyCode.RightArrow, 95);
		Assert.False(GlobalGameSettings.SharedInstance.gameover);
		// Bounds the hero's x to within 0.7 of 50 after the walk to the right, confirming that the
		// hero reached the detective's spot without being caught.
		Assert.InRange(bob.transform.position.x, 49.3f, 50.7f);
		Host.Key(KeyCode.LeftArrow, 95);
		// Calls GetReady directly; the detective is expected to reach ready after 590 steps and
		// fallDown 60 steps after that.
		detective.GetReady();
		Host.Step(590);
		Assert.Equal("ready", detective.currentAction);
		Host.Step(60);
		Assert.Equal("fallDown", detective.currentAction);
		Host.Step(200);
		// Checks both gameover and bob.detectiveCatch, so the test fails if the game ends for some
		// other reason than the detective's catch.
		Assert.True(GlobalGameSettings.SharedInstance.gameover);
		Assert.True(bob.detectiveCatch);
		Assert.Equal("alert", detective.currentAction);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DetectiveRidingALiftWhenTheHeroIsCaughtStaysHiddenAfterTheRewind() {
		LevelHost.Build("France1");
		LevelAlertScript alertDoor = LevelHost.AlarmDoor();
		DetectiveScript detective = GameObject.Find("Detective").Box(0.4f, 1, true).GetComponent<DetectiveScript>();
		detective.whereBobToGo = "left";
		detective.hideStopTime = 1;
		detective.checkPoints.Add("lift1");
		// The two lifts name each other through exitLift, so a ride on lift1, the detective's
		// added checkpoint, leads to lift2 at x -4 and back again.
		ElevatorScript lift = LevelTests.Lift("lift1", 0, 48), exit = LevelTests.Lift("lift2", -4, 48);
		lift.exitLift = exit.transform;
		exit.exitLift = lift.transform;
		Host.Step();
		alertDoor.startProgress();
		Host.Step(540);
		Assert.Equal("elevating", detective.currentAction);
		// Forces the caught state while the detective is still elevating; after 900 steps it must
		// be hidden, with a non-kinematic body, and back on the hero sorting layer.
		GlobalGameSettings.SharedInstance.gameover = true;
		Host.Step(900);
		Assert.Equal("hide", detective.currentAction);
		Assert.False(detective.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal("hero", detective.GetComponent<MeshRenderer>().sortingLayerName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void KickedRobotTurnsOffForGood() {
		LevelHost.Build("France2");
		RobotScript robot = LevelHost.Enemy<RobotScript>("Robot", 1, 3);
		// The Robot tag is set by hand so that the test can see the kick remove it; the robot
		// stands at x 1, in the hero's way to the right.
		robot.tag = "Robot";
		robot.direction = "left";
		Host.Key(KeyCode.RightArrow, 30);
		Host.Step(30);
		Assert.Equal("off", robot.currentAction);
		Assert.Equal("robot_off", Anim(robot));
		Assert.Equal("Untagged", robot.tag);
		Host.Step(300);
		Assert.Equal("off", robot.currentAction);
		// Exact equality holds only if nothing moves the robot at all once it is off, through the
		// 300 steps after the kick.
		Assert.Equal(1f, robot.transform.position.x);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MummySpotsTheHeroGetsAngryRunsAndCatchesHim() {
		LevelHost.Build("France8");
		// The mummy is placed at x 2 and y 4 and given patrol ends of -10 and 10; three steps are
		// enough for it to turn angry, and about 190 for it to run and catch the hero.
		MummyScript mummy = LevelHost.Enemy<MummyScript>("Mummy", 2, 4);
		mummy.leftEnd = -10;
		mummy.rightEnd = 10;
		Host.Step(3);
		Assert.Equal("anim_angry", Anim(mummy));
		Host.Step(100);
		Assert.Equal("run", mummy.currentAction);
		Assert.False(GlobalGameSettings.SharedInstance.gameover);
		Host.Step(90);
		Assert.True(GlobalGameSettings.SharedInstance.gameover);
		Assert.Equal("anim_attack", Anim(mummy));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void KickedMummyStaysOutThroughTheRewindThenGetsUp() {
		BobScript bob = LevelHost.Build("France8");
		GlobalGameSettings.SharedInstance.currentBobGameCostume = 14;
		LevelAlertScript alertDoor = LevelHost.AlarmDoor();
		MummyScript mummy = LevelHost.Enemy<MummyScript>("Mummy", 3, 2);
		mummy.direction = "right";
		mummy.rightEnd = 10;
		Host.Step();
		alertDoor.startProgress();
		Host.Step(130);
		// The hero catches it up from behind and kicks it out, for 3.6 s in costume 14.
		Host.Key(KeyCode.RightArrow, 160);
		Assert.Equal("kicked", mummy.currentAction);
		Assert.Equal("Untagged", mummy.tag);
		// Caught now, the hero is rewound at a time scale of 1.1 while the mummy is still out.
		GlobalGameSettings.SharedInstance.gameover = true;
		// 180 steps after the catch the hero's rewind is over while the mummy is still out; 40
		// steps later it gets up, with its Enemies tag and foreground sorting layer restored.
		Host.Step(180);
		Assert.False(bob.rewind);
		Assert.Equal("kicked", mummy.currentAction);
		Host.Step(40);
		Assert.Equal("backFromKick", mummy.currentAction);
		Assert.Equal("Enemies", mummy.tag);
		Assert.Equal("foreground", mummy.GetComponent<MeshRenderer>().sortingLayerName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PhotoGadgetPutsThePhotoBeforeTheNearbyCamera() {
		BobScript bob = LevelHost.Build("France4");
		// Sets levels[3] to 2 and puts gadget 2 into the first slot; pressing Alpha1 must then
		// leave that slot at 0, so using the gadget empties its slot.
		GlobalGameSettings.SharedInstance.levels[3] = 2;
		GlobalGameSettings.SharedInstance.gadgetSlots[0] = 2;
		CameraScript camera = Host.Make("camera1", 0, 2).With<CameraScript>().GetComponent<CameraScript>();
		camera.cameraView = Host.Make("cameraView");
		camera.cameraPhoto = Host.Make("cameraPhoto");
		camera.cameraPhoto.SetActive(false);
		// The camera place sits at x 0.2 with a box and names camera1 through its camera field;
		// after 110 steps the camera's view must be hidden and its photo shown.
		Host.Make("cameraPlace1", 0.2f, 0, "camera_place").Box(1, 1, true).With<CameraPlaceScript>().GetComponent<CameraPlaceScript>().camera = camera.gameObject;
		Host.Step(2);
		Assert.Equal("tipSprite", GameObject.Find("tip1").GetComponent<SpriteRenderer>().sprite.name);
		Host.Key(KeyCode.Alpha1);
		Assert.Equal("anim_photo_side", Anim(bob));
		Assert.Equal(0, GlobalGameSettings.SharedInstance.gadgetSlots[0]);
		Host.Step(110);
		Assert.False(camera.cameraView.activeInHierarchy);
		Assert.True(camera.cameraPhoto.activeInHierarchy);
		Assert.Equal("bobStay", bob.currentAction);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void GadgetBarShowsTheSlotsAndTwoUsedGadgetsEmptyThemUntilTheRewindOrTheFail() {
		BobScript bob = LevelHost.Build("France2");
		// slots refers to the same array as the settings, so every assertion below reads the live
		// values that the scripts change.
		int[] slots = GlobalGameSettings.SharedInstance.gadgetSlots = new[] { 5, 3, 6 };
		LevelAlertScript alertDoor = LevelHost.AlarmDoor();
		Host.Step();
		// Already after one step the slot that held 3 reads 0 while 5 and 6 stay, and each slot's
		// sprite name ends with the gadget number it holds.
		Assert.Equal(new[] { 5, 0, 6 }, slots);
		Assert.Equal("gadgetsSprites5", GameObject.Find("gadgetSlot1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("gadgetsSprites6", GameObject.Find("gadgetSlot3").GetComponent<SpriteRenderer>().sprite.name);
		alertDoor.startProgress();
		Host.Step(120);
		// Runs the same gadget use twice, so the refill to 5, 0, 6 is checked once per way back
		// into the level; after the second catch the loaded level must be LevelFail.
		for (int round = 0; round < 2; round++) {
			Host.Key(KeyCode.Alpha1);
			Assert.Equal("anim_attack_shocker2", Anim(bob));
			Host.Step(80);
			Host.Key(KeyCode.Alpha3);
			Host.Step(80);
			Assert.Equal("anim_umbrella_idle", Anim(bob));
			Assert.True(bob.bobInShadow);
			Host.Key(KeyCode.Alpha3);
			Host.Step(20);
			Assert.Equal(new[] { 0, 0, 0 }, slots);
			Assert.Equal("gadgetsSprites0", GameObject.Find("gadgetSlot3").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("bobStay", bob.currentAction);
			// Caught: the first time after the alarm the rewind refills the used slots, the second the fail does.
			GlobalGameSettings.SharedInstance.gameover = true;
			Host.Step(190);
			Assert.Equal(new[] { 5, 0, 6 }, slots);
		}
		Assert.Equal("LevelFail", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}
}
