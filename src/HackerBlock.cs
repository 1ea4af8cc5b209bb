using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared sprite holder for every piece of the puzzle; block_sprites order is fixed by callers: 0
/// block, 1 target, 2 reached target, 3 marker.
/// </summary>
public class HackerBlock : MonoBehaviour {

	private SpriteRenderer alpha;
	private float deltaAlpha;
	public List<Sprite> block_sprites = new List<Sprite>();

	void Start () {
		alpha = gameObject.GetComponent<SpriteRenderer>();
		deltaAlpha = 1;
	}
	
	void Update () {
		if(name == "markerAlpha"){
			// Fades about 0.03 per frame, so a trail copy vanishes after roughly 34 frames
			// regardless of frame rate.
			deltaAlpha -= 0.03f;
			alpha.color = new Color(1,1,1,deltaAlpha);
			if(deltaAlpha <= 0){
				Destroy(gameObject);
			}
		}
	}

	public void setBlock(int i){
		gameObject.GetComponent<SpriteRenderer>().sprite = block_sprites[i];
	}
}
