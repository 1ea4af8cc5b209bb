/*
 * Keeps a note overlay in step with the game: its canvas is hidden while the game is paused, and
 * the note is destroyed at game over. addDoorCode writes a heading line plus the named door's code
 * from DoorScript into the note text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoteScript : MonoBehaviour
{
    private Text codeText;
    private GameObject NoteCanvas;
    private ScreensInput scPause;

    void Start()
    {
        NoteCanvas = GameObject.Find("NoteCanvas");
        scPause = GameObject.Find("LevelObjects").GetComponent<ScreensInput>();
    }

    void Update()
    {
        if (GlobalGameSettings.SharedInstance.gameover)
        {
            Destroy(gameObject);
        }
        if (scPause.gamePaused)
        {
            NoteCanvas.SetActive(false);
        }
        else
        {
            NoteCanvas.SetActive(true);
        }
    }

    public void addDoorCode(string doorName)
    {
        codeText = GameObject.Find("NoteText").GetComponent<Text>();
        codeText.text = "今天的号码 \n" + GameObject.Find(doorName).GetComponent<DoorScript>().getDoorCode();
    }
}
