// Stand-ins for outside code the scripts name: the Firebase and Heyzap SDK types (only the ones used; as no ad shows,
// no ad listener is kept), the ads bridge CcClass, which shows no ad (a rewarded video runs its reward callback, as one
// watched to its end would), and the ScreenCapture plug-in, which returns at once a blank texture of the camera's pixel
// size.
using System;
using UnityEngine;

namespace Firebase {
	public enum DependencyStatus { Available, UnavailableOther }
}

namespace Firebase.Database {
	public static class FirebaseDatabase { }
}

namespace Heyzap {
	public static class HZInterstitialAd {
		public delegate void AdDisplayListener(string adState, string adTag);
		public static void SetDisplayListener(AdDisplayListener listener) { }
	}
}

public static class CcClass {
	public static void CreateInstance() { }
	public static void post_show_inter(int type, int delay) { }
	public static void post_show_banner(int type, int delay) { }
	public static void post_show_video(Action onReward, int delay) { onReward(); }
}

public enum CaptureMethod { RenderToTex_Synch }

public class ScreenCapture : MonoBehaviour {
	public Texture2D GetScreenshot(CaptureMethod method, int option) {
		Camera camera = GameObject.Find("MainCamera").GetComponent<Camera>();
		return new Texture2D(camera.pixelWidth, camera.pixelHeight);
	}
}
