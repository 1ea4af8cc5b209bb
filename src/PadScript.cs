/*
 * Links a padlock to a side door. Start records the padlock's tag and the door's local position.
 * openSidedoor untags the padlock, hides its sprite and moves the door to local y = 10, and
 * closeSidedoor restores all three.
 */
using UnityEngine;

public class PadScript : MonoBehaviour
{
    public string doorName;
    public int padLevel = 1;

    private Vector3 baseSidedoorPosition;

    private string prevTag;
    private SpriteRenderer padlockSprite;

    void Start()
    {
        prevTag = this.tag;
        baseSidedoorPosition = GameObject.Find(doorName).transform.localPosition;
        padlockSprite = this.GetComponent<SpriteRenderer>();
    }

    void Update()
    {

    }

    public void openSidedoor()
    {
        this.tag = "Untagged";
        GameObject.Find(doorName).transform.localPosition = new Vector3(baseSidedoorPosition.x, 10f, 0f);
        padlockSprite.color = new Color(1, 1, 1, 0);
    }

    public void closeSidedoor()
    {
        this.tag = prevTag;
        GameObject.Find(doorName).transform.localPosition = baseSidedoorPosition;
        padlockSprite.color = new Color(1, 1, 1, 1);
    }
}
