using UnityEngine;
using Xunit;

public class ScreensInputTests {
	[Fact]
	public void CaptureAfterTheAlarmRewindsTheLevel() {
		BobScript bob = LevelHost.Build("France1");
		ScreensInput screens = GameObject.Find("LevelObjects").GetComponent<ScreensInput>();
		AudioSource music = screens.GetComponent<AudioSource>();
		LevelAlertScript alertDoor = GameObject.Find("alertDoor").GetComponent<LevelAlertScript>();
		alertDoor.stairName = "stair1";
		Host.Make("stair1", 2, 0).With<StairsScript>().GetComponent<StairsScript>().exitStair = Host.Make("stair2", 2, 3).With<StairsScript>().transform;
		Host.Step();
		Assert.Same(screens.gameMusic, music.clip);
		alertDoor.startProgress();
		Host.Step(120);
		Assert.True(GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen);
		Assert.Same(screens.alarmMusic, music.clip);
		GameObject money = Host.Make("money1", 6, 0, "Money").Box(0.5f, 1, true).With<HiddenMoneyScript>();
		money.GetComponent<HiddenMoneyScript>().moneyAmount = 50;
		Host.Prefab("FlyMoney", Host.Make("FlyMoney").With<SpriteRenderer>().With<FlyMoneyScript>());
		bob.transform.position = new Vector3(6, 0, 0);
		Host.Step(5);
		Host.Key(KeyCode.UpArrow, 3);
		Host.Step(120);
		Assert.Equal("Untagged", money.tag);
		Assert.Equal(50, GlobalGameSettings.SharedInstance.levelMoney);

		GlobalGameSettings.SharedInstance.gameover = true;
		Host.Step(110);
		Assert.False(bob.rewind);
		Host.Step(20);
		Assert.True(bob.rewind);
		Assert.False(GlobalGameSettings.SharedInstance.gameover);
		Assert.Equal(1.1f, Time.timeScale);
		Assert.Same(screens.rewindMusic, music.clip);

		Host.Step(60);
		Assert.False(bob.rewind);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(-0.15f, bob.transform.position.x, 3);
		Assert.Same(screens.alarmMusic, music.clip);
		Assert.Equal("Money", money.tag);
		Assert.Equal(0, GlobalGameSettings.SharedInstance.levelMoney);
		Assert.Equal("France1", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CaptureWithoutTheAlarmLoadsLevelFail() {
		BobScript bob = LevelHost.Build("France1");
		Host.Step();
		GlobalGameSettings.SharedInstance.gameover = true;
		Host.Step();
		Assert.Equal("bobFear", bob.currentAction);
		Assert.Equal("anim_afraid", bob.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
		Assert.False(bob.GetComponent<Rigidbody2D>().simulated);
		Host.Step(109);
		Assert.Equal("France1", Application.loadedLevelName);
		Host.Step(20);
		Assert.Equal("LevelFail", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}
}
