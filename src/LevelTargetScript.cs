/*
 * Runs a level target marker. Four arrows pulse in and out around it. startProgress hides the
 * arrows and fills a progress bar; when the bar completes, it reports to BobScript.gotTarget and
 * deactivates the object. Every arrowsStopTime seconds, Update starts one MoveMapElementBy
 * coroutine per arrow and alternates the offset sign through arrowDir, so the arrows swing between
 * two positions. resetProgress and backTimer return the bar, mask and arrows to their starting
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelTargetScript : MonoBehaviour
{
    private Transform arrow1, arrow2, arrow3, arrow4;
    /// <summary>
    /// Serves as both the pulse interval and the length of each arrow move, so one move ends as the
    /// next one starts.
    /// </summary>
    private float arrowsStopTime = 0.3f;
    private float arrowsTimer;
    private bool showAnimArrows = true;
    /// <summary>
    /// Sign of the next pulse: positive repeats the offsets used in Start, negative moves the
    /// arrows back.
    /// </summary>
    private int arrowDir = 1;

    private Transform progress;
    private SpriteRenderer progressBack;
    private SpriteRenderer progressLine;
    public bool isProgress;
    private float progressDelta;
    /// <summary>
    /// Bar fill rate per second; the 0.73 threshold is reached after about 3.65 s.
    /// </summary>
    private float showSpeed = 0.2f;
    private Vector3 progressStartPos;
    private BobScript bob;
    private Vector3 arrowCoor1, arrowCoor2, arrowCoor3, arrowCoor4;
    public Transform progressMask;
    private Vector3 progressMaskPos;

    void Start()
    {
        progressMaskPos = progressMask.position;
        // Saves the mask's scene position, then parks the mask at y = 20 until startProgress
        // brings it back.
        progressMask.position = new Vector3(progressMaskPos.x, 20f, progressMaskPos.z);

        arrow1 = GameObject.Find("GadgetTarget1").transform;
        arrow2 = GameObject.Find("GadgetTarget2").transform;
        arrow3 = GameObject.Find("GadgetTarget3").transform;
        arrow4 = GameObject.Find("GadgetTarget4").transform;
        // The first pulse starts here, and flipping arrowDir afterwards makes the first pulse from
        // Update reverse it.
        StartCoroutine(MoveMapElementBy(arrow1, -0.1f, 0.1f, arrowsStopTime, 0f));
        StartCoroutine(MoveMapElementBy(arrow2, -0.1f, -0.1f, arrowsStopTime, 0f));
        StartCoroutine(MoveMapElementBy(arrow3, 0.1f, -0.1f, arrowsStopTime, 0f));
        StartCoroutine(MoveMapElementBy(arrow4, 0.1f, 0.1f, arrowsStopTime, 0f));
        arrowsTimer = arrowsStopTime;
        arrowDir *= -1;

        bob = GameObject.Find("BobHero").GetComponent<BobScript>();
        progress = GameObject.Find("progressLine").transform;
        progressBack = GameObject.Find("progressBack").GetComponent<SpriteRenderer>();
        progressLine = GameObject.Find("progressLine").GetComponent<SpriteRenderer>();

        progressBack.color = new Color(1, 1, 1, 0);
        progressLine.color = new Color(1, 1, 1, 0);
        isProgress = false;
        progressDelta = 0;
        progressStartPos = progress.position;

        // Removes the trophy according to a stored level value. For example, with
        // currentLevelNumber 3 it tests levels[2] against 2, while level 0 tests levels[0] against
        // 1.
        if (GlobalGameSettings.SharedInstance.currentLevelNumber > 0)
        {
            if (GlobalGameSettings.SharedInstance.levels[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] == 2)
            {
                Destroy(GameObject.Find("levelTargetTrophy"));
            }
        }
        else
        {
            if (GlobalGameSettings.SharedInstance.levels[0] == 1)
            {
                Destroy(GameObject.Find("levelTargetTrophy"));
            }
        }

        // These are still the untouched scene positions, because each coroutine yields on
        // WaitForSeconds before it moves anything; this lets backTimer restore the arrows exactly.
        arrowCoor1 = arrow1.position;
        arrowCoor2 = arrow2.position;
        arrowCoor3 = arrow3.position;
        arrowCoor4 = arrow4.position;
    }

    void Update()
    {
        arrowsTimer -= Time.deltaTime;
        if (isProgress)
        {
            progress.position = new Vector2(progress.position.x + showSpeed * Time.deltaTime, progress.position.y);
            progressDelta += showSpeed * Time.deltaTime;
            if (progressDelta >= 0.73f)
            {
                isProgress = false;
                progressBack.color = new Color(1, 1, 1, 0);
                progressLine.color = new Color(1, 1, 1, 0);
                bob.gotTarget();
                this.tag = "Untagged";
                // The pulses stop and the bar is rewound before deactivation, which leaves the
                // arrows visible and the bar empty if the object is enabled again.
                showAnimArrows = false;
                resetProgress();
                this.gameObject.SetActive(false);
            }
        }

        // Each pulse moves relative to the arrow's current local position, so the alternating
        // signs keep the arrows oscillating around where they started.
        if (arrowsTimer <= 0 && showAnimArrows)
        {
            arrowsTimer = arrowsStopTime;
            if (arrowDir > 0)
            {
                StartCoroutine(MoveMapElementBy(arrow1, -0.1f, 0.1f, arrowsStopTime, 0f));
                StartCoroutine(MoveMapElementBy(arrow2, -0.1f, -0.1f, arrowsStopTime, 0f));
                StartCoroutine(MoveMapElementBy(arrow3, 0.1f, -0.1f, arrowsStopTime, 0f));
                StartCoroutine(MoveMapElementBy(arrow4, 0.1f, 0.1f, arrowsStopTime, 0f));
            }
            else
            {
                StartCoroutine(MoveMapElementBy(arrow1, 0.1f, -0.1f, arrowsStopTime, 0f));
                StartCoroutine(MoveMapElementBy(arrow2, 0.1f, 0.1f, arrowsStopTime, 0f));
                StartCoroutine(MoveMapElementBy(arrow3, -0.1f, 0.1f, arrowsStopTime, 0f));
                StartCoroutine(MoveMapElementBy(arrow4, -0.1f, -0.1f, arrowsStopTime, 0f));
            }
            arrowDir *= -1;
        }
    }

    public void backTimer()
    {
        // Restores the saved arrow positions and resumes pulsing with arrowDir 1, so the next
        // pulse moves the same way as the one Start launched.
        arrow1.position = arrowCoor1;
        arrow2.position = arrowCoor2;
        arrow3.position = arrowCoor3;
        arrow4.position = arrowCoor4;
        showAnimArrows = true;
        arrowDir = 1;
    }

    public void hideArrows()
    {
        arrow1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow3.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow4.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    public void startProgress()
    {
        isProgress = true;
        progressBack.color = new Color(1, 1, 1, 1);
        progressLine.color = new Color(1, 1, 1, 1);
        progressMask.position = progressMaskPos;
        // progressDelta is not cleared here, so only resetProgress restarts the fill from zero.
        arrow1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow3.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow4.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    public void resetProgress()
    {
        isProgress = false;
        progressDelta = 0;
        progress.position = progressStartPos;
        // Mirrors Start: rewinds the bar, parks the mask at y = 20 and makes the arrows visible
        // again.
        progressMask.position = new Vector3(progressMaskPos.x, 20f, progressMaskPos.z);
        progressBack.color = new Color(1, 1, 1, 0);
        progressLine.color = new Color(1, 1, 1, 0);
        arrow1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        arrow2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        arrow3.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        arrow4.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Moves an element by a fixed offset in local space over the given time; fraction may overshoot 1 on
    /// the last frame, and Vector3.Lerp clamps it to the end point.
    /// </summary>
    IEnumerator MoveMapElementBy(Transform element, float moveX, float moveY, float time, float delay)
    {
        yield return new WaitForSeconds(delay);
        float fraction = 0.0f;
        // rate is the fraction covered per second; with time 0.3 it is about 3.33, so fraction
        // reaches 1 after roughly 0.3 s.
        float rate = 1.0f / time;
        Vector3 startPos = element.localPosition;
        Vector3 endPos = startPos;
        endPos.x += moveX;
        endPos.y += moveY;
        while (fraction < 1.0f)
        {
            fraction += Time.deltaTime * rate;
            element.localPosition = Vector3.Lerp(startPos, endPos, fraction);
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
    }

}
