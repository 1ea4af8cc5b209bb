using UnityEngine;

/// <summary>
/// A storage place of the trophy shop: a trophy new to the place grows in from nothing.
/// </summary>
public class TrophyAppearScript : MonoBehaviour {

	private int shownTrophy = 0;
	private bool appear = false;
	private float scaleSpeed = 0.1f;

	/// <summary>
	/// The same trophy shown again in the same place does not appear again.
	/// </summary>
	public void startNewTrophy(int trophyId) {
		if (trophyId != shownTrophy) {
			shownTrophy = trophyId;
			transform.localScale = new Vector3(0f, 0f, 1f);
			appear = true;
		}
	}

	void Update () {
		if (appear) {
			transform.localScale = new Vector3(transform.localScale.x + scaleSpeed, transform.localScale.y + scaleSpeed, 1f);
			if (transform.localScale.x >= 1f) {
				transform.localScale = new Vector3(1f, 1f, 1f);
				appear = false;
			}
		}
	}
}
