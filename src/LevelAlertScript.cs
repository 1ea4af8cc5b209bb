/*
 * Runs an alert panel. startProgress shows a bar that fills over time. When the bar completes, the
 * linked stair gets the Stairs tag, every grate closes, the music changes and this object slides
 * open. resetDoor later opens the grates and slides the object shut, which restores the tags and
 * hides the bar. Update runs the bar and the door as two independent phases, and doorStatus steps
 * through opening, open, closing and closed.
 */
using UnityEngine;

public class LevelAlertScript : MonoBehaviour
{
    private Transform progress;
    private SpriteRenderer progressBack;
    private SpriteRenderer progressLine;
    public bool isProgress;
    private float progressDelta;
    private Vector3 progressStartPos;
    public string stairName;
    private BobScript bob;
    private Transform gratesContainer;
    /// <summary>
    /// Bar fill rate in world units per second, replaced in startProgress; at 0.4 the 0.73
    /// threshold is reached after about 1.8 s.
    /// </summary>
    private float showSpeed = 0.4f;
    private string doorStatus = "closed";
    /// <summary>
    /// Distance left in the current door move; reaching open does not refill it, so resetDoor sets
    /// it back to 0.7 before closing.
    /// </summary>
    private float deltaDoor = 0.7f;
    /// <summary>
    /// A per-frame step that is not scaled by frame time, so a full 0.7 move takes about 28 frames
    /// at any frame rate.
    /// </summary>
    private float openSpeed = 0.025f;

    void Start()
    {
        bob = GameObject.Find("BobHero").GetComponent<BobScript>();
        progress = GameObject.Find("aprogressLine").transform;
        progressBack = GameObject.Find("aprogressBack").GetComponent<SpriteRenderer>();
        progressLine = GameObject.Find("aprogressLine").GetComponent<SpriteRenderer>();
        gratesContainer = GameObject.Find("Grates").transform;

        progressBack.color = new Color(1, 1, 1, 0);
        progressLine.color = new Color(1, 1, 1, 0);
        isProgress = false;
        progressDelta = 0;
        progressStartPos = progress.position;
        doorStatus = "closed";
    }

    void Update()
    {
        if (isProgress)
        {
            // The line moves right by the same amount added to progressDelta, so it travels about
            // 0.73 units before the bar completes.
            progress.position = new Vector2(progress.position.x + showSpeed * Time.deltaTime, progress.position.y);
            progressDelta += showSpeed * Time.deltaTime;
            if (progressDelta >= 0.73f)
            {
                isProgress = false;
                progressBack.color = new Color(1, 1, 1, 0);
                progressLine.color = new Color(1, 1, 1, 0);
                bob.gotAlert(stairName);
                this.tag = "Untagged";
                // The tag role passes to the stair: this object loses its tag and the stair gets
                // Stairs; the closing branch reverses both.
                GameObject.Find(stairName).tag = "Stairs";
                foreach (Transform gr in gratesContainer)
                {
                    gr.GetComponent<GrateScript>().closeGrate();
                }
                doorStatus = "opening";
                GameObject.Find("LevelObjects").GetComponent<ScreensInput>().ChangeGameMusic();
            }
        }
        // Both door phases run every frame whatever isProgress is; opening starts only from a
        // completed bar, and closing starts only from resetDoor.
        if (doorStatus == "opening")
        {
            transform.position = new Vector3(transform.position.x + openSpeed, transform.position.y, transform.position.z);
            deltaDoor -= openSpeed;
            if (deltaDoor <= 0)
            {
                Debug.Log("door open " + deltaDoor);
                doorStatus = "open";
            }
        }
        if (doorStatus == "closing")
        {
            transform.position = new Vector3(transform.position.x - openSpeed, transform.position.y, transform.position.z);
            deltaDoor -= openSpeed;
            if (deltaDoor <= 0)
            {
                doorStatus = "closed";
                deltaDoor = 0.7f;
                this.tag = "Alerts";
                GameObject.Find(stairName).tag = "Untagged";
                progressBack.color = new Color(1, 1, 1, 0);
                progressLine.color = new Color(1, 1, 1, 0);
                // Rewinds progressDelta and the bar line so the next startProgress fills from
                // zero.
                resetProgress();
            }
        }
    }

    public void resetDoor()
    {
        deltaDoor = 0.7f;
        doorStatus = "closing";
        foreach (Transform gr in gratesContainer)
        {
            gr.GetComponent<GrateScript>().openGrate();
        }
    }

    public void startProgress()
    {
        isProgress = true;
        progressBack.color = new Color(1, 1, 1, 1);
        progressLine.color = new Color(1, 1, 1, 1);
        if (GlobalGameSettings.SharedInstance.skin8LoganAlertDoorSpeed)
        {
            // Example: a coefficient of 0.5 gives 0.6 per second, which fills the bar in about 1.2
            // s instead of 1.8 s.
            showSpeed = 0.4f + 0.4f * GlobalGameSettings.SharedInstance.alertDoorSpeedCoef;
        }
        else
        {
            showSpeed = 0.4f;
        }
    }

    public void resetProgress()
    {
        isProgress = false;
        progressDelta = 0;
        progress.position = progressStartPos;
        progressBack.color = new Color(1, 1, 1, 0);
        progressLine.color = new Color(1, 1, 1, 0);
    }
}
