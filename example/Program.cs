using System;
using UnityEngine;
using UnityEngine.UI;

// Plays the engine's part for the main menu: builds the objects MainMenuInputManager looks up, steps frames, clicks
// menuPlayButton and then the comic, and prints what it saw.
static class Program {
	static void Click(float x, float y) {
		// Projected through the camera where it stands now, so a click after the camera has moved
		// still lands on the given world point.
		Input.mousePosition = GameObject.Find("MainCamera").GetComponent<Camera>().WorldToScreenPoint(new Vector3(x, y, 0));
		Input.Click();
		Engine.Step();
	}

	static void Main() {
		string url = TimeServer.Start();
		Engine.NewScene("MainMenu");
		GameObject camera = new GameObject("MainCamera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		GameObject comic = new GameObject("franceComix");
		comic.transform.position = new Vector3(16, 0, 0);
		comic.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0);
		new GameObject("LoadingText").AddComponent<Text>();
		new GameObject("menuPlayButton").AddComponent<BoxCollider2D>();
		GameObject skip = new GameObject("skipButton");
		skip.transform.position = new Vector3(3, -4, 0);
		skip.AddComponent<BoxCollider2D>();
		new GameObject("MainMenu").AddComponent<MainMenuInputManager>().url = url;

		GlobalGameSettings settings = GlobalGameSettings.SharedInstance;
		// A "0" currentTime means no answer yet. It waits at most 500 frames with 5 ms sleeps,
		// about 2.5 s plus frame time.
		for (int i = 0; i < 500 && settings.currentTime == "0"; i++) { Engine.Step(); System.Threading.Thread.Sleep(5); }
		Console.WriteLine("server time read: " + settings.currentTime + " (saved timestamp " + settings.timestamp + ")");

		Click(0, 0);
		int frames = 0;
		while (comic.GetComponent<SpriteRenderer>().color.r < 1 && frames++ < 200) Engine.Step();
		Console.WriteLine("comic shown after " + frames + " frames");
		Click(16, 0);
		Console.WriteLine("scene loaded: " + Application.loadedLevelName);
	}
}
