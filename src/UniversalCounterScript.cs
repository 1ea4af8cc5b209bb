using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a number with digit sprites; leading zeros are hidden, the ones digit always shows.
/// </summary>
public class UniversalCounterScript : MonoBehaviour {

	/// <summary>
	/// The ten digit sprites in order, index 0 to 9.
	/// </summary>
	public List<Sprite> digits = new List<Sprite>();
	/// <summary>
	/// The digit places, ones first.
	/// </summary>
	public List<SpriteRenderer> counterDigits = new List<SpriteRenderer>();

	public void showScore(int score) {
		int rest = score;
		for (int i = 0; i < counterDigits.Count; i++) {
			counterDigits[i].sprite = digits[rest % 10];
			if (i == 0 || rest > 0) {
				counterDigits[i].color = new Color(1f, 1f, 1f, 1f);
			} else {
				counterDigits[i].color = new Color(1f, 1f, 1f, 0f);
			}
			rest /= 10;
		}
	}
}
