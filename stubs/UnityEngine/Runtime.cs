// Stand-in for the Unity engine's services (UnityEngine): time, input as the host sets it, scenes, resources, saved
// preferences, logging, the camera, renderers, audio (state without sound), the animator and WWW (a real HTTP GET).
// Only the members the game's scripts use, plus the host's setters (Input.Click/PressKey/ReleaseKey, Resources.Register,
// PlayerPrefs.path, Application.isMobilePlatform, Camera.WorldToScreenPoint).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.frameTime;
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode {
		None, Backspace, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, G, M,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9
	}

	// What the host sets is seen on the next frame: a press is "down" for one frame, a release "up" for one frame.
	public static class Input {
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static int mouse; // 1 down this frame, 2 up next frame
		public static Vector3 mousePosition { get; set; }
		public static bool anyKeyDown { get { return down.Count > 0 || mouse == 1; } }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse == 1; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouse == 2; }

		public static void Click() { mouse = 1; }
		public static void PressKey(KeyCode k) { down.Add(k); }
		public static void ReleaseKey(KeyCode k) { up.Add(k); }

		internal static void EndFrame() { down.Clear(); up.Clear(); mouse = mouse == 1 ? 2 : 0; }
		internal static void Clear() { EndFrame(); mouse = 0; mousePosition = new Vector3(0, 0, 0); }
	}

	public class AsyncOperation : YieldInstruction { }

	// Loading a scene records its name; at the end of the frame (an async load: Engine.asyncLoadFrames later) the
	// current scene's objects are cleared. The new scene's contents are the host's part.
	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isMobilePlatform { get; set; }
		public static void LoadLevel(string name) { Engine.Load(name, 0); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.Load(name, Engine.asyncLoadFrames); return new AsyncOperation(); }
	}

	public static class Resources {
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path) { return prefabs.TryGetValue(path, out GameObject go) ? go : null; }

		/// <summary>Takes the object and its children out of the scene and keeps it as the prefab named so.</summary>
		public static void Register(string name, GameObject prefab) {
			Engine.RemoveFromScene(prefab);
			prefabs[name] = prefab;
		}
	}

	// Kept in a plain file of "key<TAB>value" lines, written on every change, so progress survives a restart.
	public static class PlayerPrefs {
		static string _path = "PlayerPrefs.prefs";
		static Dictionary<string, string> values;

		public static string path { get { return _path; } set { _path = value; values = null; } }

		static Dictionary<string, string> Values() {
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(_path))
				foreach (string line in File.ReadAllLines(_path)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return values;
		}

		static void Set(string key, string value) { Values()[key] = value; Save(); }

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static int GetInt(string key, int defaultValue = 0) {
			return Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") {
			return Values().TryGetValue(key, out string v) ? v : defaultValue;
		}
		public static void Save() {
			List<string> lines = new List<string>();
			foreach (var pair in Values()) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(_path, lines);
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Orthographic: orthographicSize is half the view's height in world units.
	public sealed class Camera : Behaviour {
		public float orthographicSize = 5;
		public int pixelWidth = 1280, pixelHeight = 720;

		float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (p.y - c.y) / UnitsPerPixel + pixelHeight / 2f, p.z - c.z);
		}
	}

	public class Renderer : Component {
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object {
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite(); }
	}

	public sealed class GUISkin : Object { }

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class AudioListener : Behaviour {
		public static float volume { get; set; } = 1;
	}

	public class Animator : Behaviour {
		public void SetBool(string name, bool value) { }
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A real HTTP GET; done when the answer (or the failure) arrives. error is null on success, data holds the body.
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool done;
		public string error { get; private set; }
		public string data { get; private set; }
		public bool isDone { get { return done; } }

		public WWW(string url) {
			client.GetStringAsync(url).ContinueWith(t => {
				if (t.IsCompletedSuccessfully) data = t.Result;
				else error = t.Exception?.GetBaseException().Message ?? "failed";
				done = true;
			});
		}
	}
}
