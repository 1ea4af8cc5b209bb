/*
 * Switches a wall panel and its message between used and unused states, remembering the panel's
 * starting tag and sprite. backMessage reverses removeMessage. On a panel tagged Electrics, it
 * also restores the sprite and moves the linked door object back to its recorded world position.
 */
using UnityEngine;

public class PanelScript : MonoBehaviour
{

    public string doorName;
    public bool isUsed;
    public Sprite openPanelSprite;
    public Transform messageWithCode;

    private string prevTag;
    private Sprite prevSprite;
    private Vector3 laserLinePosition;

    void Start()
    {
        prevTag = this.tag;
        prevSprite = this.GetComponent<SpriteRenderer>().sprite;
        if (prevTag == "Electrics")
        {
            // Recorded only for Electrics panels, the only case in which backMessage restores it.
            laserLinePosition = GameObject.Find(doorName).transform.position;
        }
    }

    void Update()
    {

    }

    public void openPanel()
    {
        // Slides the panel 0.15 along local x and swaps in the open sprite.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x + 0.15f, this.transform.localPosition.y, this.transform.localPosition.z);
        this.GetComponent<SpriteRenderer>().sprite = openPanelSprite;
        this.tag = "Untagged";
    }

    public void removeMessage()
    {
        isUsed = true;
        this.tag = "Untagged";
        messageWithCode.tag = "Untagged";
    }

    public void backMessage()
    {
        isUsed = false;
        this.tag = prevTag;
        if (prevTag == "Electrics")
        {
            this.GetComponent<SpriteRenderer>().sprite = prevSprite;
            GameObject.Find(doorName).transform.position = laserLinePosition;
        }
        else
        {
            messageWithCode.tag = "Messages";
        }
    }

}
