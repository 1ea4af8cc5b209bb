/*
 * Runs a patrolling robot enemy as a string-keyed state machine. It paces between two x limits and
 * raises a timed warning when it sees the hero in its facing direction. If the hero is still
 * sensed when the warning ends, it escalates to an alert, and it switches off for good when
 * kicked. Update drives every transition and the pulsing warning graphics, FixedUpdate moves it
 * while walking, and the warning, alert and sleep renderers are shown or hidden by changing their
 * sorting layer and order. Kicking clears the hero's bobKick flag.
 */
using UnityEngine;

public class RobotScript : MonoBehaviour {

    private Spine.Unity.SkeletonAnimation robotAnim;

    public float idleStopTime = 2.0f;
    private float idleTimer;

    /// <summary>
    /// The code also uses backFromYellow, kicked and off.
    /// </summary>
    public string currentAction = "stay"; // stay, walk, warning, palert
    public string see;
    public string direction;

    public EnemiesSensorScript sensor;

    private Transform bob;

    private MeshRenderer robotSprite;

    public float leftEnd;
    public float rightEnd;

    private float robotSpeed = 0.6f;

    /// <summary>
    /// Seconds the turn-off animation plays before the robot enters off.
    /// </summary>
    private float kickStopTime = 0.2f;
    private float kickTimer;

    /// <summary>
    /// Length of the warning and of its wind-down in backFromYellow; warningTimer is refilled
    /// whenever it expires or a wind-down starts.
    /// </summary>
    private float warningStopTime = 1.2f;
    private float warningTimer;

    public AudioClip angrySound;
    public AudioClip alertSound;
    public AudioClip outSound;

    public MeshRenderer alertSprite;
    public MeshRenderer sleepSprite;

    public SpriteRenderer newWarningBack;
    public SpriteRenderer newWarningOrange;

    /// <summary>
    /// Per-frame change of the warning icon's scale. Its sign flips at the bounds, so the icon
    /// pulses between about 0.9 and 1.3.
    /// </summary>
    private float warningScaleSpeed = 0.04f;

    private float warningRotateSpeed = 2.0f;

    public Transform warningMask;
    /// <summary>
    /// Per-frame step of the warning mask in y, recomputed whenever a warning or a wind-down
    /// starts.
    /// </summary>
    private float warningMaskSpeed;

    private float warningAngle = 0;

    // Use this for initialization
    void Start () {

        robotAnim = GetComponent<Spine.Unity.SkeletonAnimation>();

        robotSprite = robotAnim.gameObject.GetComponent<MeshRenderer>();

        idleTimer = idleStopTime;
        warningTimer = warningStopTime;

        // Found by name once; without an object named BobHero, reading transform throws.
        bob = GameObject.Find("BobHero").transform;

        kickTimer = kickStopTime;
    }
	
	// Update is called once per frame
	void Update () {

        // The pulse runs in every state and is added per frame rather than per second, so it is
        // faster at higher frame rates.
        newWarningBack.transform.localScale = new Vector3(newWarningBack.transform.localScale.x + warningScaleSpeed, newWarningBack.transform.localScale.y + warningScaleSpeed, 1.0f);

        newWarningOrange.transform.localScale = newWarningBack.transform.localScale;

        if (newWarningBack.transform.localScale.x > 1.3f) {
            warningScaleSpeed *= -1;
        }

        if (newWarningBack.transform.localScale.x < 0.9f) {
            warningScaleSpeed *= -1;
        }

        if (currentAction == "stay") {

            idleTimer -= Time.deltaTime;

            if (idleTimer <= 0) {
                idleTimer = idleStopTime;
                startWalk();
            }
        }

        // Wind-down: the mask slides back to 0.7, and when the timer runs out warningEnd chooses
        // between alert and stay.
        if (currentAction == "backFromYellow") {

            warningTimer -= Time.deltaTime;

            if (warningMask.localPosition.y > 0.7f) {
                warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y - warningMaskSpeed, 0);
            }

            if (warningTimer <= 0) {
                warningTimer = warningStopTime;
                warningEnd();
            }
        }

        if (currentAction == "warning") {

            warningTimer -= Time.deltaTime;

            // The mask rises to its cap at 1.18 during the warning; when the timer expires,
            // warningEnd takes over.
            if (warningMask.localPosition.y < 1.18f) {
                warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y + warningMaskSpeed, 0);
            }

            if (warningTimer <= 0) {
                warningTimer = warningStopTime;
                warningEnd();
            }
        }

        if (currentAction == "kicked") {

            kickTimer -= Time.deltaTime;

            if (kickTimer <= 0) {
                kickTimer = kickStopTime;
                setOff();
            }
        }

        if (currentAction == "walk") {

            // Ends are reached by proximity, within 0.05 units. At a 0.02 s fixed step each move
            // is 0.012 units, inside the 0.1-wide window, so a walk cannot skip past it.
            if (Mathf.Abs(transform.position.x - leftEnd) < 0.05f && direction == "left") {
                stopWalk();
            }
            else if (Mathf.Abs(transform.position.x - rightEnd) < 0.05f && direction == "right") {
                stopWalk();
            }
        }

        // Only a walking robot looking toward the hero starts a warning; a standing one has see
        // reset to front and does not react.
        if (sensor.bobHere && currentAction == "walk") {

            if (bob.transform.position.x < transform.position.x && see == "left") {
                startWarning();

            }
            else if (bob.transform.position.x > transform.position.x && see == "right") {
                startWarning();
            }
        }

        // The alert lasts while the hero is sensed; once it leaves, warningEnd hides everything
        // and returns to stay.
        if (!sensor.bobHere  && currentAction == "palert") {
            warningEnd();
        }

        // A kick lands anywhere within sensor range. The robot checks no distance, and an off
        // robot is not kicked again.
        if (currentAction != "kicked" && currentAction != "off" && sensor.bobHere && bob.GetComponent<BobScript>().bobKick) {
            kickOff();
        }

        // Seeing the hero again during the wind-down restarts the warning with the mask back at
        // the bottom.
        if (sensor.bobHere && currentAction == "backFromYellow") {

            if (bob.transform.position.x < transform.position.x && see == "left") {
                startWarning();

            }
            else if (bob.transform.position.x > transform.position.x && see == "right") {
                startWarning();
            }

        }

        if (!sensor.bobHere && currentAction == "warning") {

            warningTimer = warningStopTime;
            currentAction = "backFromYellow";

            // The step is spread over the frames expected in warningStopTime at the current frame
            // time. For example, a mask at 1.0 with 60 fps and 1.2 seconds gives 0.3 / 72 ≈
            // 0.0042 per frame.
            warningMaskSpeed = Mathf.Abs(0.7f - warningMask.localPosition.y) / (warningStopTime / Time.deltaTime);
        }
    }

    /// <summary>
    /// Moves at 0.6 units per second only while walking, so every other state, warnings included,
    /// holds the robot still.
    /// </summary>
    void FixedUpdate () {

        if (currentAction == "walk") {
            if (direction == "right") {
                transform.position = new Vector2(transform.position.x + robotSpeed * Time.deltaTime, transform.position.y);
            }
            if (direction == "left") {
                transform.position = new Vector2(transform.position.x - robotSpeed * Time.deltaTime, transform.position.y);
            }
        }
    }

    void startWalk() {

        currentAction = "walk";

        see = direction;

        if (direction == "left") {
            robotAnim.skeleton.FlipX = true;
        }
        else {
            robotAnim.skeleton.FlipX = false;
        }

        robotAnim.AnimationName = "robot_move_side";
    }


    /// <summary>
    /// Idle facing front, with direction reversed for the next walk.
    /// </summary>
    void stopWalk() {

        currentAction = "stay";

        see = "front";

        robotAnim.AnimationName = "robot_idle_front";

        if (direction == "left") {
            direction = "right";
        }
        else {
            direction = "left";
        }

    }

    void startWarning() {

        warningMask.localPosition = new Vector3(-0.2f, 0.7f, 0);

        // 0.48 is the distance from 0.7 to the cap at 1.18. At 60 fps and 1.2 s it is spread over
        // 72 frames, about 0.0067 per frame.
        warningMaskSpeed = 0.48f / (warningStopTime / Time.deltaTime);

        GetComponent<AudioSource>().PlayOneShot(angrySound);

        currentAction = "warning";

        newWarningBack.sortingLayerName = "screens";
        newWarningBack.sortingOrder = 5;

        newWarningOrange.sortingLayerName = "screens";
        newWarningOrange.sortingOrder = 6;
    }

    /// <summary>
    /// Ends a warning or wind-down. If the hero is still sensed, the warning icon is hidden and the
    /// alert is shown with its sound; otherwise all three indicators are hidden and the robot
    /// stands.
    /// </summary>
    void warningEnd() {

        if (sensor.bobHere) {

            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;

            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;

            alertSprite.sortingLayerName = "screens";
            alertSprite.sortingOrder = 2;

            currentAction = "palert";

            GetComponent<AudioSource>().PlayOneShot(alertSound);
        }
        else  {
            currentAction = "stay";

            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;

            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;

            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
        }
    }

    /// <summary>
    /// Hides every indicator, moves the robot to the objects layer and shows the sleep sprite 0.2
    /// units to the side that matches its facing. The mask is deactivated, and nothing here
    /// reactivates it.
    /// </summary>
    void kickOff() {

        bob.GetComponent<BobScript>().bobKick = false;

        stopWalk();

        currentAction = "kicked";

        gameObject.tag = "Untagged";

        robotAnim.AnimationName = "robot_turn_off";

        newWarningBack.sortingLayerName = "Default";
        newWarningBack.sortingOrder = -10;

        newWarningOrange.sortingLayerName = "Default";
        newWarningOrange.sortingOrder = -10;

        alertSprite.sortingLayerName = "Default";
        alertSprite.sortingOrder = -10;

        robotSprite.sortingLayerName = "objects";
        robotSprite.sortingOrder = 0;

        if (!robotAnim.skeleton.flipX) {
            sleepSprite.transform.localPosition = new Vector3(0.2f, sleepSprite.transform.localPosition.y, 0);
        }
        else {
            sleepSprite.transform.localPosition = new Vector3(-0.2f, sleepSprite.transform.localPosition.y, 0);
        }

        sleepSprite.sortingLayerName = "objects";
        sleepSprite.sortingOrder = 2;

        GetComponent<AudioSource>().PlayOneShot(outSound);

        warningMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Final state: no branch in Update or FixedUpdate leaves off, so the robot stays inactive.
    /// </summary>
    void setOff() {

        currentAction = "off";

        robotAnim.AnimationName = "robot_off";
    }
}
