/*
 * Exercises level mechanics frame by frame on a scene from LevelHost.Build, with the hero placed
 * at a given x. Each test adds the triggers it needs: stairs, lifts, shadows, tips, coins, target,
 * alarm door or exit. It then holds keys or taps and checks the hero's action, position and the
 * settings after fixed frame counts. Every test ends expecting no engine errors.
 */
using UnityEngine;
using Xunit;

public class LevelTests {
	static GlobalGameSettings Settings { get { return GlobalGameSettings.SharedInstance; } }

	/// <summary>
	/// A 0.5 by 1 trigger box at (x, y), with the optional tag that the test chooses.
	/// </summary>
	static GameObject Trigger(string name, float x, float y = 0, string tag = null) {
		return Host.Make(name, x, y, tag).Box(0.5f, 1, true);
	}

	static void HoldUp(int frames) {
		Input.PressKey(KeyCode.UpArrow);
		Host.Step(frames);
		Input.ReleaseKey(KeyCode.UpArrow);
		Host.Step();
	}

	[Fact]
	public void StartDoorOpensLetsTheHeroOutAndCloses() {
		BobScript bob = LevelHost.Build("France1");
		// With noStartDoor false the hero must come out through the start door, built here as
		// startDoor and startDoorFrame.
		bob.noStartDoor = false;
		Transform door = Host.Make("startDoor").transform;
		ExitDoorScript start = Host.Make("startDoorFrame").With<ExitDoorScript>().GetComponent<ExitDoorScript>();
		start.doorType = "start";
		start.whereToSlide = "left";
		Host.Step();
		Assert.True(bob.isBusy);
		Host.Step(35);
		// After 36 frames the door has slid left to −0.7 and the hero is lifting out. After 30
		// more he stands with physics on, and 80 more bring the door back to 0.
		Assert.Equal(-0.7f, door.position.x, 1);
		Assert.Equal("bobLiftOut", bob.currentAction);
		Host.Step(30);
		Assert.Equal("bobStay", bob.currentAction);
		Assert.False(bob.isBusy);
		Assert.True(bob.GetComponent<Rigidbody2D>().simulated);
		Host.Step(80);
		Assert.Equal(0f, door.position.x, 1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ArrowKeysWalkTheHeroToASidedoorAndTheMobileCrossWalksHimBack() {
		BobScript bob = LevelHost.Build("France1");
		// A sidedoor 0.2 wide at x 2 has its left face at 1.9. The hero's 0.4 box reaches 0.2 each
		// side, so he stops at 1.7.
		Host.Make("sidedoor", 2, 0, "Sidedoor").Box(0.2f, 2);
		Host.Step();
		Host.Key(KeyCode.RightArrow, 30);
		Assert.Equal(0.8f, bob.transform.position.x, 1);
		// No frame is stepped after the release, so the asserts read the state of the last held
		// frame.
		Input.PressKey(KeyCode.RightArrow);
		Host.Step(60);
		Input.ReleaseKey(KeyCode.RightArrow);
		Assert.True(bob.wallRight);
		Assert.Equal(1.7f, bob.transform.position.x, 1);

		// With mobileControl on, a tap left of the hero turns him left and walks him to x −1. He
		// stops there and the cross is hidden.
		Settings.mobileControl = true;
		Host.Tap(-1, 0);
		Assert.Equal("left", bob.getDirection());
		Host.Step(120);
		Assert.Equal(-1f, bob.transform.position.x, 0);
		Assert.Equal("bobStay", bob.currentAction);
		Assert.False(GameObject.Find("LevelObjects").GetComponent<ScreensInput>().isCrossShow);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void UpAtAStairTakesTheHeroToTheExitStair() {
		BobScript bob = LevelHost.Build("France1", 2);
		StairsScript down = Trigger("stair1", 2, 0, "Stairs").With<StairsScript>().GetComponent<StairsScript>();
		StairsScript up = Trigger("stair2", 2, 3, "Stairs").With<StairsScript>().GetComponent<StairsScript>();
		down.exitStair = up.transform;
		up.exitStair = down.transform;
		// Two frames pass before up is pressed, with the hero already standing in stair1's
		// trigger.
		Host.Step(2);
		HoldUp(3);
		Assert.Equal("bobStairIn", bob.currentAction);
		Assert.True(up.isBusy);
		Host.Step(40);
		Assert.Equal("bobStay", bob.currentAction);
		// He lands at y 2.3 on the upper floor, not at stair2's y of 3.
		Assert.Equal(2.3f, bob.transform.position.y, 2);
		Assert.False(up.isBusy || bob.isBusy);
		Assert.Empty(Engine.errors);
	}

	internal static ElevatorScript Lift(string name, float y, float x = 2) {
		GameObject lift = Trigger(name, x, y, "Elevators").With<AudioSource>().With<ElevatorScript>();
		ElevatorScript script = lift.GetComponent<ElevatorScript>();
		// The door transforms sit 0.2 either side of the lift; doorStatus reports them as opened
		// or closed.
		script.leftDoor = Host.Make(name + "Left", x - 0.2f, y).transform;
		script.rightDoor = Host.Make(name + "Right", x + 0.2f, y).transform;
		return script;
	}

	[Fact]
	public void UpInALiftRidesTheHeroToTheOtherFloor() {
		BobScript bob = LevelHost.Build("France1", 2);
		ElevatorScript down = Lift("lift1", 0), up = Lift("lift2", 3);
		down.exitLift = up.transform;
		up.exitLift = down.transform;
		// Fifteen frames with the hero standing in lift1 let its doors open before he presses up.
		Host.Step(15);
		Assert.Equal("opened", down.doorStatus);
		HoldUp(3);
		// The destination lift records the rider during the ride and goes back to none on arrival.
		Assert.Equal("bob", up.someOneInLift);
		Host.Step(250);
		Assert.Equal("bobStay", bob.currentAction);
		Assert.Equal(2.3f, bob.transform.position.y, 1);
		Assert.Equal("closed", down.doorStatus);
		Assert.Equal("opened", up.doorStatus);
		Assert.Equal("none", up.someOneInLift);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void StandingStillInAShadowHidesTheHeroFromAGuardAndWalkingLeavesIt() {
		BobScript bob = LevelHost.Build("France1");
		// The shadow and a stair share the hero's spot, so he can hide and later leave upward from
		// there. The guard at 1.5 faces him.
		Trigger("shadow1", 0, 0, "Shadows");
		StairsScript down = Trigger("stair1", 0, 0, "Stairs").With<StairsScript>().GetComponent<StairsScript>();
		StairsScript up = Trigger("stair2", 0, 3, "Stairs").With<StairsScript>().GetComponent<StairsScript>();
		down.exitStair = up.transform;
		up.exitStair = down.transform;
		EnemiesSensorScript sensor = EnemyTests.Guard(1.5f, "left").sensor;
		MeshRenderer look = bob.GetComponent<MeshRenderer>();
		// After 30 still frames he is hidden: drawn on the enemies layer with physics off. The
		// guard's bobHere misses him, but he stays flagged for the detective.
		Host.Step(30);
		Assert.True(bob.bobInShadow);
		Assert.Equal("bobInShadow", bob.currentAction);
		Assert.Equal("enemies", look.sortingLayerName);
		Assert.False(bob.GetComponent<Rigidbody2D>().simulated);
		Assert.False(sensor.bobHere);
		Assert.True(sensor.bobHereForDetective);
		// A further 120 frames inside the guard's view must not set gameover.
		Host.Step(120);
		Assert.False(GlobalGameSettings.SharedInstance.gameover);
		Host.Key(KeyCode.RightArrow, 40);
		Assert.False(bob.bobInShadow);
		Assert.Equal("hero", look.sortingLayerName);
		Assert.Equal("none", bob.shadowNearBobName);
		// Hidden again, he leaves by the stair there: the sensor lets him go.
		Host.Key(KeyCode.LeftArrow, 40);
		Host.Step(30);
		Assert.True(bob.bobInShadow && sensor.bobHereForDetective);
		HoldUp(3);
		Host.Step(40);
		Assert.Equal(2.3f, bob.transform.position.y, 2);
		Assert.False(sensor.bobHereForDetective);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WalkingThroughTipTriggersShowsThenClosesTheTip() {
		LevelHost.Build("Level0");
		// gametip1 shows a tip and closetip1 hides it; each trigger is expected gone once passed.
		Trigger("gametip1", 0.6f);
		Trigger("closetip1", 1.6f);
		TipsMachineScript tips = GameObject.Find("TipsMachine").GetComponent<TipsMachineScript>();
		SpriteRenderer shown = tips.GetComponent<SpriteRenderer>();
		Host.Step();
		Input.PressKey(KeyCode.RightArrow);
		Host.Step(20);
		// Twenty frames of walking reach gametip1 at 0.6, and tips[1] is shown at full alpha.
		Assert.Same(tips.tips[1], shown.sprite);
		Assert.Equal(1f, shown.color.a);
		Assert.Null(GameObject.Find("gametip1"));
		Host.Step(40);
		Input.ReleaseKey(KeyCode.RightArrow);
		Assert.Equal(0f, shown.color.a);
		Assert.Null(GameObject.Find("closetip1"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TwoCoinsFlyToTheCounterAndAddToLevelMoney() {
		LevelHost.Build("France1");
		Trigger("money1", 0, 0, "Money").With<HiddenMoneyScript>().GetComponent<HiddenMoneyScript>().moneyAmount = 40;
		Trigger("money2", 1.2f, 0, "Money").With<HiddenMoneyScript>().GetComponent<HiddenMoneyScript>().moneyAmount = 60;
		// Registered as a prefab so that a pickup can instantiate it; the copies are named
		// FlyMoney(Clone).
		Host.Prefab("FlyMoney", Host.Make("FlyMoney").With<SpriteRenderer>().With<FlyMoneyScript>());
		Host.Step(2);
		HoldUp(3);
		Assert.Null(GameObject.Find("money1"));
		Assert.NotNull(GameObject.Find("FlyMoney(Clone)"));
		// The hero walks right to money2 at 1.2 and waits before taking the second coin.
		Host.Key(KeyCode.RightArrow, 45);
		Host.Step(15);
		HoldUp(3);
		Assert.Null(GameObject.Find("money2"));
		Host.Step(80);
		// 40 + 60 = 100 once both flights have landed and their copies are gone.
		Assert.Equal(100, Settings.levelMoney);
		Assert.Null(GameObject.Find("FlyMoney(Clone)"));
		Assert.Equal("digits1", GameObject.Find("mdc3").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HoldingUpAtTheTargetStealsTheTrophyAndShowsTheExit() {
		BobScript bob = LevelHost.Build("France1", 30);
		Settings.currentLevelNumber = 1;
		GameObject target = GameObject.Find("levelTarget").Box(0.5f, 1, true);
		target.tag = "Targets";
		Host.Prefab("FlyTrophy", Host.Make("FlyTrophy").With<SpriteRenderer>().With<FlyTrophyScript>());
		Host.Step(2);
		// Holding up for 120 frames does not finish the steal: after release isProgress is false
		// and the target remains. Holding for 230 frames does finish it.
		HoldUp(120);
		Host.Step();
		Assert.False(target.GetComponent<LevelTargetScript>().isProgress);
		Assert.True(target.activeInHierarchy);
		HoldUp(230);
		Assert.False(target.activeInHierarchy);
		Assert.NotNull(GameObject.Find("FlyTrophy"));
		Assert.Equal(1, Settings.currentLevelTrophy);
		// Taking the trophy retags endDoor as endLevel, the tag the exit test starts from.
		Assert.Equal("endLevel", GameObject.Find("endDoor").tag);
		Assert.Equal(1f, GameObject.Find("exitTarget1").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal("bobStay", bob.currentAction);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HoldingUpAtTheAlarmDoorOpensItClosesGratesAndStartsRecording() {
		BobScript bob = LevelHost.Build("France1", 40);
		// stairName names stair1, which starts untagged and is expected to be tagged Stairs once
		// the door opens.
		GameObject door = GameObject.Find("alertDoor").Box(0.5f, 1, true);
		door.tag = "Alerts";
		door.GetComponent<LevelAlertScript>().stairName = "stair1";
		StairsScript stair = Host.Make("stair1", 41, 0).Box(0.5f, 1, true).With<StairsScript>().GetComponent<StairsScript>();
		stair.exitStair = Host.Make("stair2", 41, 3).With<StairsScript>().transform;
		GameObject grate = Host.Make("grate1", 45, 0).With<SpriteRenderer>().With<GrateScript>().Box().Under(GameObject.Find("Grates"));
		// The grate's collider starts off and should be on once the alarm door opens.
		grate.GetComponent<BoxCollider2D>().enabled = false;
		Host.Step(2);
		HoldUp(115);
		Assert.True(Settings.levelAlertDoorIsOpen);
		Host.Step(30);
		Assert.Equal("Untagged", door.tag);
		Assert.Equal("Stairs", stair.tag);
		Assert.True(grate.GetComponent<BoxCollider2D>().enabled);
		// The door has slid from 40 to 40.7. The hero is now recording, with stop as the first
		// event tag, and stands at the stair.
		Assert.Equal(40.7f, door.transform.position.x, 1);
		Assert.True(bob.recOn);
		Assert.Equal("stop", bob.thisEventTags[0]);
		Assert.Equal("Stairs", bob.objectNearBobName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ReachingTheExitWinsTheLevelAndLoadsLevelComplete() {
		BobScript bob = LevelHost.Build("France1", 60);
		Settings.currentLevelNumber = 1;
		Settings.currentLevelTrophy = 1;
		Settings.totalMoney = 500;
		// These two Money-tagged objects make the hidden stash 2 after the first frame.
		Host.Make("money1", 20, 0, "Money");
		Host.Make("money2", 21, 0, "Money");
		GameObject.Find("endDoor").Box(0.5f, 1, true).tag = "endLevel";
		Host.Step();
		// Set after that first frame; the win adds it to totalMoney, 500 + 150 = 650.
		Settings.levelMoney = 150;
		Assert.Equal(2, Settings.hidden_stash);
		Host.Step(60);
		Assert.Equal("bobYes", bob.currentAction);
		Host.Step(70);
		Assert.Equal("LevelComplete", Application.loadedLevelName);
		Assert.Equal(650, Settings.totalMoney);
		Assert.Equal(2, Settings.levels[0]);
		Assert.Equal(1, Settings.levels[1]);
		Assert.Equal(1, Settings.trophiesInStorage[0]);
		Assert.Equal(2, Settings.levelsStars[0]);
		Assert.Equal(1, Settings.lifetime_wins);
		Assert.Empty(Engine.errors);
	}
}
