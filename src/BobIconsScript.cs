using UnityEngine;
using System.Collections.Generic;

public class BobIconsScript : MonoBehaviour {

    public List<Sprite> icons = new List<Sprite>();
    private SpriteRenderer iconSprite;

	// Use this for initialization
	void Start () {
        iconSprite = gameObject.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// iconNumber indexes icons directly, and 0 is the hidden state used by hideIcon.
    /// </summary>
    public void showIcon(int iconNumber)
    {
        iconSprite.sprite = icons[iconNumber];
    }

    public void hideIcon()
    {
        iconSprite.sprite = icons[0];
    }
}
