/*
 * Builds the level map, the fail screen and the level-complete screen by hand, then checks what
 * taps and elapsed steps do: which scene loads next, what is saved to PlayerPrefs, and which
 * objects move or vanish. Map makes the objects the map input looks up, with the reset dialog
 * parked at y = -20, and Sprite adds a sprite child under a parent. Each test calls Host.Begin
 * with the scene name before building, and Settings reads the shared GlobalGameSettings instance,
 * which the tests fill before their first Step.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests {
	static GlobalGameSettings Settings { get { return GlobalGameSettings.SharedInstance; } }

	/// <summary>The level map's objects that MapInputManagerScript looks up; the reset dialog starts hidden.</summary>
	static Camera Map() {
		Camera camera = Host.Camera();
		Host.Make("LoadingText").With<Text>();
		Host.Make("MapBuilds").With<AudioSource>();
		Host.Make("levelsSecretRoom", -4, 2).Box();
		// The dialog starts at y = -20 with its buttons one unit below it at x = -1 and x = 1.
		// Raised to y = 0, it puts them at (-1,-1) and (1,-1), which is where the reset test taps.
		GameObject dialog = Host.Make("clearProgressConfirm", 0, -20);
		Host.Make("progressConfirmButton", -1, -21).Box().Under(dialog);
		Host.Make("progressCloseButton", 1, -21).Box().Under(dialog);
		Host.Make("clearTheProgress", 5, 3).Box();
		Host.Make("MapInput").With<MapInputManagerScript>();
		return camera;
	}

	static SpriteRenderer Sprite(string name, GameObject parent) {
		return Host.Make(name).With<SpriteRenderer>().Under(parent).GetComponent<SpriteRenderer>();
	}

	[Fact]
	public void MapTapOnAnOpenBuildingLoadsItsLevel() {
		Host.Begin("LevelMap");
		Settings.levels[2] = 1;
		Camera camera = Map();
		// Building 3 sits at (2,1), where the tap lands; levels[2] = 1 is the open state the test
		// name refers to.
		Host.Make("levelBuildNumber3", 2, 1).Box();
		Text loading = GameObject.Find("LoadingText").GetComponent<Text>();
		Host.Step();

		Host.Tap(2, 1);
		Assert.Equal(3, Settings.currentLevelNumber);
		// The tap moves the camera to (14,0,-10) and shows the loading text before France3 loads.
		Assert.Equal(new Vector3(14, 0, -10), camera.transform.position);
		Assert.Equal("加载中...", loading.text);
		Assert.Equal("France3", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MapResetCancelledThenConfirmedClearsProgressAndReloadsOnce() {
		Host.Begin("LevelMap");
		// With asyncLoadFrames set to 3, the reload has not finished at the confirm tap but has
		// finished four Steps later.
		Engine.asyncLoadFrames = 3;
		Settings.levels[0] = 2;
		Settings.totalMoney = 900;
		Settings.currentLevelNumber = 5;
		Map();
		Text loading = GameObject.Find("LoadingText").GetComponent<Text>();
		Transform dialog = GameObject.Find("clearProgressConfirm").transform;
		Host.Step();

		// Tapping clearTheProgress raises the dialog to y = 0; the close button at (1,-1) sends it
		// back and leaves the progress alone.
		Host.Tap(5, 3);
		Assert.Equal(0f, dialog.position.y);
		Host.Tap(1, -1);
		Assert.Equal(-20f, dialog.position.y);
		Assert.Equal(2, Settings.levels[0]);

		Host.Tap(5, 3);
		// The confirm button at (-1,-1) at once clears levels, money and the current level and
		// saves levels_0 as 0.
		Host.Tap(-1, -1);
		Assert.Equal(0, Settings.levels[0]);
		Assert.Equal(0, Settings.totalMoney);
		Assert.Equal(0, PlayerPrefs.GetInt("bob4_levels_0", -1));
		Assert.Equal(0, Settings.currentLevelNumber);
		Assert.Equal("请稍后...", loading.text);
		// Four steps later the map objects are gone, and LevelMap has been loaded exactly once.
		Host.Step(4);
		Assert.Null(GameObject.Find("MapInput"));
		Assert.Equal("LevelMap", Application.loadedLevelName);
		Assert.Equal(new[] { "LevelMap" }, Engine.loads);

		// A map rebuilt after the reload sees clearIsComplete as false and keeps its MapInput.
		Map();
		Host.Step(3);
		Assert.False(Settings.clearIsComplete);
		Assert.NotNull(GameObject.Find("MapInput"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MapRevealsTheNewBuildingAndTheRoomAndShowsStars() {
		Host.Begin("LevelMap");
		Settings.levels[0] = 1;
		Settings.levelsStars[0] = 2;
		Map();
		GameObject build = Host.Make("levelBuild1", 3, 0).With<MapBuildScript>().With<GetStars>();
		build.GetComponent<MapBuildScript>().levelNumber = 1;
		// fencesKol is 3, matching the three front and back fences made below; the secret room
		// gets 2 for its four fences.
		build.GetComponent<MapBuildScript>().fencesKol = 3;
		GetStars stars = build.GetComponent<GetStars>();
		stars.levelNumber = 1;
		for (int i = 1; i <= 3; i++) {
			Sprite("level1FenceFront" + i, build);
			Sprite("level1FenceBack" + i, build);
			Sprite("mapStar" + i + "1", build);
		}
		Transform number = Host.Make("levelBuildNumber1").Box().Under(build).transform;
		GameObject room = Host.Make("secretRoom", -4, 2).With<OpenSecretRoomScript>();
		room.GetComponent<OpenSecretRoomScript>().fencesKol = 2;
		foreach (string f in new[] { "Front1", "Front2", "Back1", "Back2" }) Sprite("secretRoomFence" + f, room);
		Transform roomBuild = GameObject.Find("levelsSecretRoom").transform;

		// After the first Step the building number is hidden at local y = -20, and the first-open
		// flags are set and saved. levelsStars[0] = 2 fills mapStar11 and mapStar21 but not
		// mapStar31.
		Host.Step();
		Assert.Equal(-20f, number.localPosition.y);
		Assert.Equal(1, Settings.firstOpenLevel[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("bob4_firstOpenSecretRoom"));
		Assert.Same(stars.starFull, GameObject.Find("mapStar11").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(stars.starFull, GameObject.Find("mapStar21").GetComponent<SpriteRenderer>().sprite);
		Assert.NotSame(stars.starFull, GameObject.Find("mapStar31").GetComponent<SpriteRenderer>().sprite);

		// 120 steps later the number is back at its origin, the fences are destroyed, and
		// levelsSecretRoom has risen to local y = 0.6.
		Host.Step(120);
		Assert.Equal(new Vector3(0, 0, 0), number.localPosition);
		Assert.Null(GameObject.Find("level1FenceFront1"));
		Assert.Null(GameObject.Find("level1FenceBack3"));
		Assert.Equal(0.6f, roomBuild.localPosition.y);
		Assert.Null(GameObject.Find("secretRoomFenceBack1"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FailScreenNextAfterFiveSecondsShowsLoadingAndGoesToTheMap() {
		Host.Begin("LevelFail");
		Host.Camera();
		Text loading = Host.Make("LoadingText").With<Text>().GetComponent<Text>();
		SpriteRenderer back = Host.Make("failBackground").With<SpriteRenderer>().GetComponent<SpriteRenderer>();
		foreach (string name in new[] { "restartButton", "nextButton" }) {
			GameObject button = Host.Make(name, name == "nextButton" ? 3 : -3, -3).Box().With<SpriteRenderer>().With<AudioSource>().With<ButtonScript>();
			// Each button is given its own object as buttonName.
			button.GetComponent<ButtonScript>().buttonName = button;
		}
		Host.Make("LevelFail").With<LevelFailInputScript>();
		// 360 steps, past the five seconds the test name speaks of, run before Next is tapped.
		Host.Step(360);

		Host.Tap(3, -3);
		// Next turns the background black, shows the loading text, keeps the listener volume at 1,
		// and loads LevelMap.
		Assert.Equal(new Color(0, 0, 0, 1), back.color);
		Assert.Equal("加载中...", loading.text);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("LevelMap", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LevelCompleteSavesShowsTrophyThenSkipsToScoreAndGoesToTheRoom() {
		Host.Begin("LevelComplete");
		// The level is 4, with 1250 money and 2 stars; levels[3] = 1 is saved under bob4_levels_3
		// on the first Step.
		Settings.levels[3] = 1;
		Settings.currentLevelNumber = 4;
		Settings.levelMoney = 1250;
		Settings.currentLevelStars = 2;
		Host.Camera();
		Host.Make("TVBack");
		Host.Make("TVDictor").With<Animator>().With<DictorSpeakingControlScript>();
		Transform trophy = Host.Make("StolenTrophy", 4, 4).transform;
		Host.Make("nextButton", 5, -3).Box();
		Host.Make("LevelComplete").With<LevelCompleteInputScript>();
		GameObject tv = Host.Make("TVScore").With<AudioSource>().With<MoneyCounterScript>().With<GetStars>().With<TVScoreScript>();
		for (int i = 1; i <= 6; i++) Sprite("mdc" + i, tv);
		for (int i = 1; i <= 3; i++) Host.Make("tvStar" + i).With<Spine.Unity.SkeletonAnimation>().Under(tv);
		Host.Prefab("TVScore", tv);

		Host.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("bob4_levels_3"));
		// 150 steps on, TVDictor is destroyed and the stolen trophy has moved from (4,4) to
		// (-0.3,-0.6).
		Host.Step(150);
		Assert.Null(GameObject.Find("TVDictor"));
		Assert.Equal(new Vector3(-0.3f, -0.6f, 0), trophy.position);

		// The first Next tap spawns the score screen at once and removes the trophy.
		Host.Tap(5, -3);
		Assert.NotNull(GameObject.Find("TVScore(Clone)"));
		Assert.Null(GameObject.Find("StolenTrophy"));
		// Forty steps later mdc2 and mdc3 show the digits5 and digits2 sprites, tvStar2 plays
		// action, and tvStar3 has no animation.
		Host.Step(40);
		Assert.Equal("digits5", GameObject.Find("mdc2").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("digits2", GameObject.Find("mdc3").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("action", GameObject.Find("tvStar2").GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
		Assert.Null(GameObject.Find("tvStar3").GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);

		// A second Next tap goes to BobsRoom.
		Host.Tap(5, -3);
		Assert.Equal("BobsRoom", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DictorTalksThenShowsTheScoreOnce() {
		Host.Begin("LevelComplete");
		Host.Make("TVBack");
		Host.Make("TVDictor").With<Animator>().With<DictorSpeakingControlScript>();
		// The TVScore prefab carries the Finish tag so its copies can be counted.
		Host.Prefab("TVScore", Host.Make("TVScore", tag: "Finish"));
		// After 470 steps TVBack is gone and exactly one Finish-tagged object is found, so the
		// score is shown just once.
		Host.Step(470);
		Assert.Null(GameObject.Find("TVBack"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Finish"));
		Assert.Empty(Engine.errors);
	}
}
