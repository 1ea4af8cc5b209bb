/*
 * Shows one puzzle tile: setBlock swaps in the sprite at index i of block_sprites, and an instance
 * named markerAlpha fades by 0.03 alpha each frame, destroying itself at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class HackerBlock : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	private float alpha;
	public List<Sprite> block_sprites = new List<Sprite>();

	void Start () {
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		alpha = 1;
	}
	
	void Update () {
		if(name == "markerAlpha"){
			alpha -= 0.03f;
			spriteRenderer.color = new Color(1,1,1,alpha);
			if(alpha <= 0){
				Destroy(gameObject);
			}
		}
	}

	public void setBlock(int i){
		gameObject.GetComponent<SpriteRenderer>().sprite = block_sprites[i];
	}
}
