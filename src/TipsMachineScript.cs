using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one tutorial tip at a time on its sprite renderer.
/// </summary>
public class TipsMachineScript : MonoBehaviour {

	/// <summary>
	/// Tip pictures by tip number, 0 to 14.
	/// </summary>
	public List<Sprite> tips = new List<Sprite>();
	private SpriteRenderer tipSprite;

	void Start () {
		tipSprite = GetComponent<SpriteRenderer>();
		HideTip();
	}

	public void ShowTip(int tipNumber) {
		tipSprite.sprite = tips[tipNumber];
		tipSprite.color = new Color(1f, 1f, 1f, 1f);
	}

	// Hiding when no tip shows leaves it hidden.
	public void HideTip() {
		tipSprite.color = new Color(1f, 1f, 1f, 0f);
	}
}
