/*
 * Opens the door-like object named gameobjectName in the way that removeType selects. It first
 * records the event through BobScript.writeEventForRewind under a matching category. An unmatched
 * removeType does nothing.
 */
using UnityEngine;

public class RemoveDetectivePoint : MonoBehaviour {

    public string removeType;
    public string gameobjectName;
    private BobScript bob;

	// Use this for initialization
	void Start () {
        bob = GameObject.Find("BobHero").GetComponent<BobScript>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void openDoors()
    {
        if (removeType == "sidedoor")
        {
            bob.writeEventForRewind(gameobjectName, "Padlocks");
            GameObject.Find(gameobjectName).GetComponent<PadScript>().openSidedoor();
        }

        if (removeType == "hackerdoor")
        {
            bob.writeEventForRewind(gameobjectName, "HackerDoors");
            GameObject.Find(gameobjectName).GetComponent<DoorScript>().openDoor();
        }

        if (removeType == "codepanel")
        {
            bob.writeEventForRewind(gameobjectName, "CodePanels");
            // A code panel is not opened itself: the door is found through the panel's doorName
            // and opened.
            GameObject.Find(GameObject.Find(gameobjectName).GetComponent<PanelScript>().doorName).GetComponent<DoorScript>().openDoor();
        }
    }

}
