// Stand-in for Unity's UI text and scene manager (UnityEngine.UI, UnityEngine.SceneManagement): the members the scripts use.
namespace UnityEngine.UI {
	public abstract class Graphic : MonoBehaviour {
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
