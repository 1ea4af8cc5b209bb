/*
 * Checks how a capture ends a France1 run. After the alarm, the first capture rewinds the level
 * and undoes the collected money, the target and the exit door, while a capture without the alarm,
 * or a second capture, loads LevelFail. The rewind test collects money and the target first so the
 * rewind has something to undo, and it checks the music clip on the LevelObjects AudioSource at
 * each stage.
 */
using UnityEngine;
using Xunit;

public class ScreensInputTests {
	[Fact]
	public void CaptureAfterTheAlarmRewindsTheLevel() {
		BobScript bob = LevelHost.Build("France1");
		ScreensInput screens = GameObject.Find("LevelObjects").GetComponent<ScreensInput>();
		AudioSource music = screens.GetComponent<AudioSource>();
		LevelAlertScript alertDoor = LevelHost.AlarmDoor();
		Host.Step();
		Assert.Same(screens.gameMusic, music.clip);
		alertDoor.startProgress();
		// 120 steps after startProgress, the alarm door is open and the alarm clip is playing.
		Host.Step(120);
		Assert.True(GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen);
		Assert.Same(screens.alarmMusic, music.clip);
		GameObject money = Host.Make("money1", 6, 0, "Money").Box(0.5f, 1, true).With<HiddenMoneyScript>();
		money.GetComponent<HiddenMoneyScript>().moneyAmount = 50;
		Host.Prefab("FlyMoney", Host.Make("FlyMoney").With<SpriteRenderer>().With<FlyMoneyScript>());
		bob.transform.position = new Vector3(6, 0, 0);
		// The hero is moved onto the money and holds Up for 3 frames; 120 steps later levelMoney
		// holds 50 and the money is untagged.
		Host.Step(5);
		Host.Key(KeyCode.UpArrow, 3);
		Host.Step(120);
		Assert.Equal("Untagged", money.tag);
		Assert.Equal(50, GlobalGameSettings.SharedInstance.levelMoney);
		GameObject target = GameObject.Find("levelTarget").Box(0.5f, 1, true), exit = GameObject.Find("endDoor");
		target.tag = "Targets";
		Host.Prefab("FlyTrophy", Host.Make("FlyTrophy").With<SpriteRenderer>().With<FlyTrophyScript>());
		bob.transform.position = new Vector3(30, 0, 0);
		Host.Step(5);
		// Two long holds of Up on the target, at x = 30, leave the exit door tagged endLevel.
		Host.Key(KeyCode.UpArrow, 120);
		Host.Key(KeyCode.UpArrow, 230);
		Assert.Equal("endLevel", exit.tag);

		GlobalGameSettings.SharedInstance.gameover = true;
		// The rewind starts between 110 and 130 steps after the capture and runs at timeScale 1.1
		// with the rewind clip playing.
		Host.Step(110);
		Assert.False(bob.rewind);
		Host.Step(20);
		Assert.True(bob.rewind);
		Assert.False(GlobalGameSettings.SharedInstance.gameover);
		Assert.Equal(1.1f, Time.timeScale);
		Assert.Same(screens.rewindMusic, music.clip);

		// Sixty steps later the rewind is over: normal timeScale and music, the hero back at x =
		// -0.15, and the money, the target and the exit as they were before, still in France1.
		Host.Step(60);
		Assert.False(bob.rewind);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(-0.15f, bob.transform.position.x, 3);
		Assert.Same(screens.gameMusic, music.clip);
		Assert.Equal("Money", money.tag);
		Assert.Equal(0, GlobalGameSettings.SharedInstance.levelMoney);
		Assert.Equal("Targets", target.tag);
		Assert.Equal("Untagged", exit.tag);
		Assert.Equal("France1", Application.loadedLevelName);

		// One rewind a level: a second capture after the alarm fails the level.
		alertDoor.startProgress();
		// After the second alarm, a capture leads to LevelFail within 130 steps.
		Host.Step(120);
		GlobalGameSettings.SharedInstance.gameover = true;
		Host.Step(130);
		Assert.Equal("LevelFail", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CaptureWithoutTheAlarmLoadsLevelFail() {
		BobScript bob = LevelHost.Build("France1");
		Host.Step();
		GlobalGameSettings.SharedInstance.gameover = true;
		Host.Step();
		// On the first Step after the capture, the hero takes the bobFear action with the
		// anim_afraid animation, and his Rigidbody2D stops being simulated.
		Assert.Equal("bobFear", bob.currentAction);
		Assert.Equal("anim_afraid", bob.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
		Assert.False(bob.GetComponent<Rigidbody2D>().simulated);
		// LevelFail loads between 110 and 130 steps after the capture.
		Host.Step(109);
		Assert.Equal("France1", Application.loadedLevelName);
		Host.Step(20);
		Assert.Equal("LevelFail", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}
}
