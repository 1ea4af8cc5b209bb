using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine host's part in the tests: a fresh scene, save file and settings, objects named as the scripts look
/// them up, taps through MainCamera and frames.
/// </summary>
static class Host {
	public static void Begin(string scene, bool init = true) {
		Engine.Reset();
		string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");
		File.Delete(prefs);
		PlayerPrefs.path = prefs;
		GlobalGameSettings.SharedInstance = new GlobalGameSettings();
		if (init) GlobalGameSettings.SharedInstance.initVariables();
		UnityEngine.Random.InitState(1);
		Engine.NewScene(scene);
	}

	public static GameObject Make(string name, float x = 0, float y = 0, string tag = null) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>Adds the component with blank art in its empty inspector fields: each Sprite, AudioClip (named after
	/// the field) and List of Sprites (30 blanks).</summary>
	public static GameObject With<T>(this GameObject go) where T : Component, new() {
		T c = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.FieldType == typeof(Sprite) && f.GetValue(c) == null) f.SetValue(c, new Sprite { name = f.Name });
			if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null) f.SetValue(c, new AudioClip { name = f.Name });
			if (f.GetValue(c) is List<Sprite> list && list.Count == 0)
				for (int i = 0; i < 30; i++) list.Add(new Sprite { name = f.Name + i });
		}
		return go;
	}

	public static GameObject Box(this GameObject go, float w = 1, float h = 1, bool trigger = false) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return go;
	}

	public static GameObject Under(this GameObject go, GameObject parent) {
		go.transform.parent = parent.transform;
		return go;
	}

	public static Camera Camera() {
		GameObject go = Make("MainCamera").With<Camera>();
		go.transform.position = new Vector3(0, 0, -10);
		return go.GetComponent<Camera>();
	}

	public static GameObject Prefab(string name, GameObject go) {
		Resources.Register(name, go);
		return go;
	}

	/// <summary>Clicks the world point (x, y) as seen through MainCamera and runs the frame that sees it.</summary>
	public static void Tap(float x, float y) {
		Input.mousePosition = GameObject.Find("MainCamera").GetComponent<Camera>().WorldToScreenPoint(new Vector3(x, y, 0));
		Input.Click();
		Step();
	}

	/// <summary>Holds a key down for the given frames, then lets it go.</summary>
	public static void Key(KeyCode key, int frames = 1) {
		Input.PressKey(key);
		Step(frames);
		Input.ReleaseKey(key);
		Step();
	}

	public static void Step(int frames = 1) { Engine.Step(frames); }

	/// <summary>Steps frames until the condition holds (a real HTTP answer takes a little wall time).</summary>
	public static void StepUntil(Func<bool> done, int frames = 600) {
		for (int i = 0; i < frames && !done(); i++) { Step(); Thread.Sleep(5); }
	}
}
