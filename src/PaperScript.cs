/*
 * When destroyed while tagged Doors or HackerDoors, retags the named stair object as Stairs if
 * that object still exists in the scene.
 */
using UnityEngine;

public class PaperScript : MonoBehaviour
{

    public string doorName;
    public string stairName;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnDestroy()
    {
        if (GameObject.Find(stairName) != null)
        {
            if (this.tag == "HackerDoors" || this.tag == "Doors")
            {
                GameObject.Find(stairName).tag = "Stairs";
            }
        }
    }
}
