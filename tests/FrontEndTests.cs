using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrontEndTests {
	[Fact]
	public void NewPlayerTapsPlayThenTheComicAndGetsTraining() {
		Host.Begin("MainMenu", false);
		Camera camera = Host.Camera();
		SpriteRenderer comic = Host.Make("franceComix", 16, 0).With<SpriteRenderer>().GetComponent<SpriteRenderer>();
		comic.color = new Color(0, 0, 0);
		Host.Make("LoadingText").With<Text>();
		Host.Make("menuPlayButton").Box(2, 1);
		Host.Make("skipButton", 3, -4).Box();
		MainMenuInputManager menu = Host.Make("MainMenu").AddComponent<MainMenuInputManager>();
		menu.url = TimeServer.Start();
		GlobalGameSettings settings = GlobalGameSettings.SharedInstance;

		Host.StepUntil(() => settings.timestamp != "0");
		Assert.True(settings.initComplete);
		Assert.Equal(settings.currentTime, settings.timestamp);
		Host.Tap(0, 0);
		Assert.Equal(16f, camera.transform.position.x);
		Host.StepUntil(() => comic.color.r >= 1, 200);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Tap(16, 0);
		Assert.Equal("Level0", Application.loadedLevelName);
		Assert.Equal(0, settings.currentLevelNumber);
		Assert.Empty(Engine.errors);
	}
}
