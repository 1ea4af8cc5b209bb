/*
 * Drives the main menu from first launch into the training level. Menu builds the objects that the
 * menu scripts look up by name. The test waits for the time answer, taps play, waits out the comic
 * fade, then skips and taps. It checks that Level0 is loaded exactly once, first for an
 * uninitialised player and then with settings already initialised.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrontEndTests {
	/// <summary>The main menu's objects; its async loads take 5 frames, as a real load takes a while.</summary>
	static SpriteRenderer Menu(bool init) {
		// With init false, initVariables is not called here; the test still expects initComplete
		// once the time answer has come.
		Host.Begin("MainMenu", init);
		Engine.asyncLoadFrames = 5;
		Host.Camera();
		SpriteRenderer comic = Host.Make("franceComix", 16, 0).With<SpriteRenderer>().GetComponent<SpriteRenderer>();
		comic.color = new Color(0, 0, 0);
		Host.Make("LoadingText").With<Text>();
		Host.Make("menuPlayButton").Box(2, 1);
		Host.Make("skipButton", 19, -4).Box();
		Host.Make("MainMenu").AddComponent<MainMenuInputManager>().url = TimeServer.Start();
		return comic;
	}

	[Fact]
	public void NewPlayerTapsPlayThenTheComicAndGetsTrainingOnce() {
		SpriteRenderer comic = Menu(false);
		Camera camera = GameObject.Find("MainCamera").GetComponent<Camera>();
		GlobalGameSettings settings = GlobalGameSettings.SharedInstance;

		Host.StepUntil(() => settings.timestamp != "0");
		Assert.True(settings.initComplete);
		Assert.Equal(settings.currentTime, settings.timestamp);
		Host.Tap(0, 0);
		Assert.Equal(16f, camera.transform.position.x);
		// The comic was made black in Menu; this waits up to 200 frames for its red channel to
		// reach 1.
		Host.StepUntil(() => comic.color.r >= 1, 200);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Tap(19, -4);
		Host.Tap(16, 0);
		// The scene is still MainMenu because the load takes asyncLoadFrames, here 5, to land.
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Step(5);
		Assert.Equal("Level0", Application.loadedLevelName);
		Assert.Equal(0, settings.currentLevelNumber);
		Assert.Equal(new[] { "Level0" }, Engine.loads);
		Assert.Empty(Engine.errors);

		// Skip during the fade, then a tap while Level0 loads.
		Menu(true);
		Host.Tap(0, 0);
		Host.Tap(19, -4);
		Host.Tap(16, 0);
		Host.Step(5);
		Assert.Equal(new[] { "Level0" }, Engine.loads);
		Assert.Empty(Engine.errors);
	}
}
