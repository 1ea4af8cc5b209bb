/*
 * Runs a lock-picking minigame. One or two holes slide left and right on their own, and the player
 * nudges the active hole with the arrow keys or on-screen buttons. Pressing up commits the pick,
 * which succeeds when the hole lies within 0.13 of x = 0. addDoorName sets the lock level; without
 * it the lock acts as level 1 on hole 0. After a commit, status steps the lockpick and lock arc
 * animations toward success, which opens the side door through PadScript, or failure. Both
 * outcomes unfreeze BobScript and destroy this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PadlockScript : MonoBehaviour
{
    private RaycastHit2D hit;
    private Vector3 inputPos;
    private Vector3 mousePos;
    private Camera guiCamera;
    public LayerMask layerMask;
    public List<Transform> lockhole = new List<Transform>();
    private Transform lockpick;
    private Transform lockarc;
    /// <summary>
    /// Automatic slide step per frame, drawn again at random each time the direction flips.
    /// </summary>
    private float lockholeSpeed;
    /// <summary>
    /// Manual nudge per frame while a left or right flag is set; it is larger than any automatic
    /// step from the default range.
    /// </summary>
    private float lockholeSpeedManual = 0.05f;
    /// <summary>
    /// Holes stay strictly inside x from -1.2 to 1.2, and any step that would cross the limit is
    /// skipped.
    /// </summary>
    private float lockholeDelta = 1.2f;
    private float doneTimer;
    private float failTimer;
    private float holeTimer;
    private float holeStopTime = 0.6f;
    private bool isBlocked;
    private bool leftKey;
    private bool rightKey;
    /// <summary>
    /// Lock phase: locked, then first and waitForSecond on a two-hole lock, then done or fail, then
    /// doneOpen and doneOpenComplete, or failClose.
    /// </summary>
    private string status;
    /// <summary>
    /// Target local y for whichever part is rising: the lockpick during first, done and fail, and
    /// the lock arc during doneOpen.
    /// </summary>
    private float endPosY;
    private bool isLocked = true;
    private int signHoleX = 1;
    private SpriteRenderer lockholeSprite21;
    private SpriteRenderer lockholeSprite22;
    private SpriteRenderer backpack;
    private GameObject lockhole21, lockhole22;
    private string door_name;
    private string padlock_name;
    public Sprite lockclick;
    private BobScript bob;
    private int padlockLevel = 1;
    /// <summary>
    /// Index into lockhole of the hole being moved: 0 on a one-hole lock, and 1 and then 2 on a
    /// two-hole lock.
    /// </summary>
    private int holeIndex = 0;

    void Start()
    {
        // Without mobile control, the on-screen buttons and the close button are removed, so the
        // pointer raycast can no longer hit them.
        if (!GlobalGameSettings.SharedInstance.mobileControl)
        {
            Destroy(GameObject.Find("mobileUp"));
            Destroy(GameObject.Find("mobileLeft"));
            Destroy(GameObject.Find("mobileRight"));
            Destroy(GameObject.Find("closeComputer"));
        }
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        lockpick = GameObject.Find("lockpick").transform;
        lockarc = GameObject.Find("lockarc").transform;
        bob = GameObject.Find("BobHero").GetComponent<BobScript>();
        if (GlobalGameSettings.SharedInstance.skin5PadlocksEasy == true || GlobalGameSettings.SharedInstance.checkTrophyInSlots(4))
        {
            // The easier timing is holeStopTime twice plus lockholeDirectionChangeCoef; for
            // example, a coefficient of 0.3 gives 1.2 + 0.3 = 1.5 s between flips.
            holeTimer = holeStopTime + (holeStopTime + GlobalGameSettings.SharedInstance.lockholeDirectionChangeCoef);
            lockholeSpeed = Random.Range(0.005f, GlobalGameSettings.SharedInstance.lockholeSpeedCoef);
        }
        else
        {
            holeTimer = holeStopTime;
            lockholeSpeed = Random.Range(0.005f, 0.017f);
        }

        status = "locked";
    }

    void Update()
    {
        if (GlobalGameSettings.SharedInstance.gameover)
        {
            Destroy(gameObject);
        }
        // Input and hole movement run only until a commit sets isBlocked, which freezes the hole
        // where it stands for the test below.
        if (!isBlocked)
        {
            mousePos = GetInputPosition();
            inputPos = guiCamera.ScreenToWorldPoint(mousePos);
            inputPos.z = 0;
            // A zero direction turns the raycast into a point test that returns a collider on
            // layerMask under the pointer, if there is one.
            hit = Physics2D.Raycast(inputPos, new Vector2(0, 0), 1.5f, layerMask);
            // Buttons react only on the frame the mouse button goes down, and the flags they set
            // stay on until the button is released.
            if (HasInput() && hit.collider != null)
            {
                if (hit.collider.name == "mobileLeft")
                {
                    leftKey = true;
                }
                if (hit.collider.name == "mobileRight")
                {
                    rightKey = true;
                }
                if (hit.collider.name == "mobileUp")
                {
                    isBlocked = true;
                    if (padlockLevel == 2)
                    {
                        // On a two-hole lock the first press moves holeIndex to 2, and the check
                        // below then tests hole 1 before the pick moves on.
                        holeIndex = 2;
                    }
                }
                if (hit.collider.name == "closeComputer")
                {
                    bob.UnFreezeBob(false);
                    Destroy(gameObject);
                }
            }
            // Any mouse release clears both direction flags, including flags set from the
            // keyboard.
            if (InputReleased())
            {
                leftKey = false;
                rightKey = false;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                leftKey = true;
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                rightKey = true;
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                leftKey = false;
            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                rightKey = false;
            }
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                isBlocked = true;
                if (padlockLevel == 2)
                {
                    holeIndex = 2;
                }
            }

            if (isLocked)
            {
                holeTimer -= Time.deltaTime;
                // Manual and automatic steps add up in the same frame: holding right against an
                // automatic left step of 0.01 nets 0.04 per frame.
                if (rightKey && lockhole[holeIndex].position.x + lockholeSpeedManual < lockholeDelta)
                {
                    lockhole[holeIndex].position = new Vector2(lockhole[holeIndex].position.x + lockholeSpeedManual, lockhole[holeIndex].position.y);
                }
                if (leftKey && lockhole[holeIndex].position.x - lockholeSpeedManual > -lockholeDelta)
                {
                    lockhole[holeIndex].position = new Vector2(lockhole[holeIndex].position.x - lockholeSpeedManual, lockhole[holeIndex].position.y);
                }
                if (signHoleX > 0)
                {
                    if (lockhole[holeIndex].position.x + lockholeSpeed < lockholeDelta)
                    {
                        lockhole[holeIndex].position = new Vector2(lockhole[holeIndex].position.x + lockholeSpeed, lockhole[holeIndex].position.y);
                    }
                }
                else
                {
                    if (lockhole[holeIndex].position.x - lockholeSpeed > -lockholeDelta)
                    {
                        lockhole[holeIndex].position = new Vector2(lockhole[holeIndex].position.x - lockholeSpeed, lockhole[holeIndex].position.y);
                    }
                }
                if (holeTimer <= 0)
                {
                    // A new speed is drawn at each flip, so speed and direction change on the same
                    // frame.
                    signHoleX = signHoleX * (-1);
                    if (GlobalGameSettings.SharedInstance.skin5PadlocksEasy == true || GlobalGameSettings.SharedInstance.checkTrophyInSlots(4))
                    {
                        holeTimer = holeStopTime + (holeStopTime + GlobalGameSettings.SharedInstance.lockholeDirectionChangeCoef);
                        lockholeSpeed = Random.Range(0.005f, GlobalGameSettings.SharedInstance.lockholeSpeedCoef);
                    }
                    else
                    {
                        holeTimer = holeStopTime;
                        lockholeSpeed = Random.Range(0.005f, 0.017f);
                    }
                }
            }
        }
        if ((isBlocked && isLocked) == true)
        {
            if (padlockLevel == 1)
            {
                // Success window: a hole at x = 0.1 passes, while one at x = 0.2 fails and the
                // pick stops lower, at y = -2.
                if (Mathf.Abs(lockhole[holeIndex].position.x) < 0.13f)
                {
                    status = "done";
                    endPosY = -0.7f;
                }
                else
                {
                    status = "fail";
                    endPosY = -2f;
                }
                isLocked = false;
            }
            if (padlockLevel == 2)
            {
                // The first commit on a two-hole lock tests hole 1; success unblocks input so hole
                // 2 can be aimed while the pick rises to -1.55.
                if ((holeIndex == 2 & status == "locked") == true)
                {
                    if (Mathf.Abs(lockhole[holeIndex - 1].position.x) < 0.13f)
                    {
                        endPosY = -1.55f;
                        isBlocked = false;
                        status = "first";
                        GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("lockDoneSound");
                    }
                    else
                    {
                        status = "fail";
                        endPosY = -2f;
                        isLocked = false;
                    }
                }
                else if (status == "waitForSecond")
                {
                    if (Mathf.Abs(lockhole[holeIndex].position.x) < 0.13f)
                    {
                        status = "done";
                        endPosY = -0.7f;
                        isLocked = false;
                    }
                    else
                    {
                        status = "fail";
                        endPosY = -1.4f;
                        isLocked = false;
                    }
                }
            }
        }
        // The pick climbs 0.1 per frame, not scaled by frame time, until it reaches endPosY, and
        // then the lock waits for the second commit.
        if (status == "first")
        {
            if (lockpick.localPosition.y < endPosY)
            {
                lockpick.localPosition = new Vector2(lockpick.localPosition.x, lockpick.localPosition.y + 0.1f);
            }
            else
            {
                status = "waitForSecond";
            }
        }
        if ((isBlocked & !isLocked) == true)
        {
            if (status == "done" || status == "fail")
            {
                // Starting from the first-hole stop near -1.55, reaching -0.7 takes about nine
                // frames of 0.1.
                if (lockpick.localPosition.y < endPosY)
                {
                    lockpick.localPosition = new Vector2(lockpick.localPosition.x, lockpick.localPosition.y + 0.1f);
                }
                else if (status == "done")
                {
                    CcClass.post_show_inter(5, 500);
                    Debug.Log("LOCK---OPEN");
                    status = "doneOpen";
                    // endPosY is reused as the lock arc's target once the pick has finished.
                    endPosY = 3.1f;
                    GameObject.Find("lockclick").GetComponent<SpriteRenderer>().sprite = lockclick;
                    GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("lockDoneSound");
                }
                else if (status == "fail")
                {
                    CcClass.post_show_inter(5, 500);
                    Debug.Log("LOCK---fail");
                    status = "failClose";
                    // Delay in seconds before the failed lock closes and control returns.
                    failTimer = 0.6f;
                    GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("lockFailSound");
                }
            }
        }
        if (status == "doneOpen")
        {
            if (lockarc.localPosition.y < endPosY)
            {
                lockarc.localPosition = new Vector2(lockarc.localPosition.x, lockarc.localPosition.y + 0.1f);
            }
            else
            {
                status = "doneOpenComplete";
                // Short pause after the arc opens, before the side door opens and the minigame
                // closes.
                doneTimer = 0.35f;
            }
        }
        if (status == "doneOpenComplete")
        {
            doneTimer -= Time.deltaTime;
            if (doneTimer <= 0)
            {
                GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("doorOpenSound");
                // padlock_name comes from addDoorName, and the same name is passed to
                // writeEventForRewind.
                GameObject.Find(padlock_name).GetComponent<PadScript>().openSidedoor();
                bob.writeEventForRewind(padlock_name, "Padlocks");
                bob.UnFreezeBob(true);
                Destroy(gameObject);
            }
        }
        if (status == "failClose")
        {
            failTimer -= Time.deltaTime;
            if (failTimer <= 0)
            {
                // The failure and close paths pass false to UnFreezeBob, while success passes
                // true.
                bob.UnFreezeBob(false);
                Destroy(gameObject);
            }
        }
    }

    public void addDoorName(string doorName, string padlockName, int padLevel, bool withoutTip = true)
    {
        door_name = doorName;
        padlock_name = padlockName;
        // withoutTip defaults to true, so the tip object is removed unless the caller passes
        // false.
        if (withoutTip == true)
        {
            Destroy(GameObject.Find("padlockTip"));
        }
        // Level 1 shows only hole 0 and hides holes 1 and 2 along with the backpack. Any other
        // level hides hole 0 and starts on hole 1, so lockhole needs at least three entries.
        if (padLevel == 1)
        {
            padlockLevel = padLevel;
            backpack = GameObject.Find("backpack").GetComponent<SpriteRenderer>();
            lockhole[1].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            lockhole[2].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            backpack.color = new Color(1, 1, 1, 0);
        }
        else
        {
            padlockLevel = padLevel;
            holeIndex = 1;
            lockhole[0].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
    }

    private bool HasInput()
    {
        // True only on the frame the left mouse button goes down.
        return Input.GetMouseButtonDown(0);
    }

    private bool InputReleased()
    {
        return Input.GetMouseButtonUp(0);
    }

    private Vector3 GetInputPosition()
    {
        return Input.mousePosition;
    }

}
