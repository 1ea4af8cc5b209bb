using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of the 8x8 wires puzzle. Types: 1 to 4 corners, 7 horizontal, 8 vertical (also the
/// start circle), 5 and 6 the vertical and horizontal crossings laid over a used cell. An empty
/// cell has type 9 and no steps.
/// </summary>
public class WireBlock : MonoBehaviour {

	// Set here and not in Start: WiresScript reads a new cell right after Instantiate, before its
	// Start runs.
	public int wireType = 9;
	// How many pieces were laid on the cell since the last reset.
	public int stepCount = 0;

	/// <summary>
	/// Piece sprites by type: index 0 for type 1 up to index 7 for type 8.
	/// </summary>
	public List<Sprite> wireSprites = new List<Sprite>();

	public void setupBlock(int type) {
		wireType = type;
		stepCount++;
		GetComponent<SpriteRenderer>().sprite = wireSprites[type - 1];
	}

	public void resetBlock() {
		wireType = 9;
		stepCount = 0;
		GetComponent<SpriteRenderer>().sprite = null;
	}
}
