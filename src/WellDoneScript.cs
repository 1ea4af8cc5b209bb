using UnityEngine;

/// <summary>
/// The win banner: it appears small and grows to full size when the exit is reached.
/// </summary>
public class WellDoneScript : MonoBehaviour {

	private bool grow = false;
	private float scaleSpeed = 0.05f;

	public void startWellDone() {
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		grow = true;
	}

	void Update () {
		if (grow) {
			transform.localScale = new Vector3(transform.localScale.x + scaleSpeed, transform.localScale.y + scaleSpeed, 1f);
			if (transform.localScale.x >= 1f) {
				transform.localScale = new Vector3(1f, 1f, 1f);
				grow = false;
			}
		}
	}
}
