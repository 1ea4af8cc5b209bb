using UnityEngine;

/// <summary>
/// A grate that shuts a passage while the alarm door is open.
/// </summary>
public class GrateScript : MonoBehaviour {

	public void closeGrate() {
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		GetComponent<BoxCollider2D>().enabled = true;
	}

	public void openGrate() {
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		GetComponent<BoxCollider2D>().enabled = false;
	}
}
