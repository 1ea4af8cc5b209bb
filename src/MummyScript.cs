/*
 * Drives one patrolling mummy enemy as a string-keyed state machine. It paces between two x
 * limits, grows angry and charges when the hero is sensed on the side it faces, ends the game on
 * contact, and can be knocked out by the hero's kick. Update reads the sensor and the hero's
 * position to pick transitions, FixedUpdate moves the transform according to currentAction, and
 * the collision callbacks record walls that startWalk checks. Timed steps share one countdown,
 * animationTimer with isAnimation, and its expiry hands control to SwitchAnim. The mummy writes
 * the global gameover flag and clears the hero's bobKick flag.
 */
using UnityEngine;

public class MummyScript : MonoBehaviour {

    /// <summary>
    /// Seconds spent in stay before the next walk starts; idleTimer counts it down and is refilled
    /// each time it expires.
    /// </summary>
    private float idleStopTime = 2.0f;
    private float idleTimer;

    /// <summary>
    /// Besides the listed values the code also uses warning, run, attack_ground, kicked and
    /// backFromKick. Every branch compares exact strings, so a misspelt value matches nothing.
    /// </summary>
    public string currentAction = "stay"; // stay, walk, attack
    /// <summary>
    /// Facing used by the sight checks: left, right or front. Front counts as seeing the hero on
    /// either side.
    /// </summary>
    public string see;
    /// <summary>
    /// Any value other than left takes the right-facing branch in startWalk, but FixedUpdate moves
    /// only on left or right, and stopWalk turns any non-left value into left.
    /// </summary>
    public string direction;

    public EnemiesSensorScript sensor;

    private Spine.Unity.SkeletonAnimation enemyAnim;
    private MeshRenderer enemySprite;

    private Transform bob;

    private float mummySpeed = 0.4f;
    private float mummySpeedRun = 1.0f;

    /// <summary>
    /// World x limits of the patrol: walking left past leftEnd or right past rightEnd stops and
    /// turns the mummy.
    /// </summary>
    public float leftEnd;
    public float rightEnd;

    /// <summary>
    /// Set while touching an object named wall on that side; startWalk reads them to refuse a walk
    /// into the wall.
    /// </summary>
    private bool wallLeft;
    private bool wallRight;

    private bool touchBob;

    private float kickStopTime = 1.8f;
    private float kickTimer;

    /// <summary>
    /// One countdown shared by all timed animations; when it runs out with isAnimation set,
    /// SwitchAnim advances whatever state started it.
    /// </summary>
    private float animationTimer;
    private bool isAnimation;

    public AudioClip angrySound;
    public AudioClip attackSound;

    // Use this for initialization
    void Start () {
        idleTimer = idleStopTime;

        see = "front";

        enemyAnim = GetComponent<Spine.Unity.SkeletonAnimation>();
        enemySprite = enemyAnim.gameObject.GetComponent<MeshRenderer>();

        // The hero is found by object name once; without an object named BobHero, reading
        // transform throws.
        bob = GameObject.Find("BobHero").transform;

        kickTimer = kickStopTime;
    }

    void Update() {

        // Any time scale above normal drops the mummy back to stay each frame, except when kicked
        // out, so the knock-out still runs to its end.
        if (Time.timeScale > 1.0f && currentAction != "kicked")  {
            stopWalk();
        }

        if (isAnimation) {

            animationTimer -= Time.deltaTime;

            if (animationTimer <= 0) {
                isAnimation = false;
                SwitchAnim();
            }
        }

        if (currentAction == "stay") {

            idleTimer -= Time.deltaTime;

            if (idleTimer <= 0) {
                idleTimer = idleStopTime;
                startWalk();
            }
            
        }

		if (currentAction != "kicked") {

            // Contact attack: the hero is within 0.6 units in x, inside the sensor, and the game
            // is not over yet. Setting gameover below keeps this from firing again.
            if (Mathf.Abs(bob.transform.position.x - transform.position.x) < 0.6f && sensor.bobHere && !GlobalGameSettings.SharedInstance.gameover) {

                // && binds tighter than ||, so the hero must be on the side the mummy looks at,
                // while a front-facing mummy catches it on either side.
                if (see == "left" && bob.transform.position.x < transform.position.x
                    || see == "right" && bob.transform.position.x > transform.position.x
                    || see == "front") {

                    if (!GlobalGameSettings.SharedInstance.skin3ArmyKickOff && !bob.GetComponent<BobScript>().bobFinish) {

                        bob.GetComponent<BobScript>().bobKick = false;

                        GlobalGameSettings.SharedInstance.gameover = true;

                        mummySpeedRun = 0.4f;

                        // stopWalk resets see and the idle animation; the direction it reverses is
                        // overwritten below so the lunge goes toward the hero.
                        stopWalk();

                        currentAction = "attack";

                        enemyAnim.AnimationName = "anim_attack";

                        GetComponent<AudioSource>().PlayOneShot(attackSound);

                        if (bob.transform.position.x < transform.position.x) {
                            direction = "left";
                            enemyAnim.skeleton.FlipX = true;
                        }
                        else {
                            direction = "right";
                            enemyAnim.skeleton.FlipX = false;
                        }
                    }
                }
            }
        }

		if (sensor.bobHere) {

            if (currentAction == "walk" || currentAction == "stay") {

                // Warnings start only at a time scale of exactly 1, so neither a sped-up nor a
                // slowed game makes the mummy angry.
                if (Time.timeScale == 1.0f) {

                    if (bob.transform.position.x < transform.position.x && see == "left") {
                        startWarning();
                    }
                    else if (bob.transform.position.x > transform.position.x && see == "right") {
                        startWarning();
                    }
                    else if (see == "front") {
                        startWarning();
                    }
                }
            }
		}

        // The hero left the sensor during a charge, so the mummy lunges anyway for 1 s, then
        // SwitchAnim goes through attack_ground to stay. This path leaves gameover as it is.
        if (currentAction == "run" && !sensor.bobHere) {
            currentAction = "attack";
            enemyAnim.AnimationName = "anim_attack";
            GetComponent<AudioSource>().PlayOneShot(attackSound);
            animationTimer = 1.0f;
            isAnimation = true;
        }

        // The limits are checked only in the walking direction, so a mummy past an end but heading
        // inward keeps walking.
        if (currentAction == "walk") {
            if (transform.position.x < leftEnd && direction == "left") {
                stopWalk();
            }
            else if (transform.position.x > rightEnd && direction == "right") {
                stopWalk();
            }
        }

        // A kick lands within 0.7 units, wider than the 0.6 contact range. The contact attack
        // above clears bobKick, so a hero caught in the same frame cannot kick.
        if (currentAction != "kicked" && sensor.bobHere && Time.timeScale == 1.0f && bob.GetComponent<BobScript>().bobKick) {

            if (Mathf.Abs(bob.transform.position.x - transform.position.x) < 0.7f) {
                kickOff();
            }
        }

        // Knock-out sequence: the kickout animation plays for 0.45 s, SwitchAnim then holds the
        // out animation, and when kickTimer expires the mummy rises for 1.9 s before SwitchAnim
        // returns it to stay.
        if (currentAction == "kicked") {

            kickTimer -= Time.deltaTime;

            if (kickTimer <= 0) {
                kickTimer = kickStopTime;

                currentAction = "backFromKick";
                enemyAnim.AnimationName = "anim_back";
                animationTimer = 1.9f;
                isAnimation = true;

                enemySprite.sortingLayerName = "foreground";
                enemySprite.sortingOrder = 0;
                gameObject.tag = "Enemies";

                // The mummy faces the hero only if it is sensed; otherwise direction keeps the
                // value stopWalk gave it in kickOff.
                if (sensor.bobHere) {
                    if (bob.transform.position.x < transform.position.x)  {
                        direction = "left";
                    }
                    else {
                        direction = "right";
                    }
                }
            }
        }
	}

    /// <summary>
    /// Time.deltaTime here is the fixed step, so speeds are in units per second: 0.4 walking,
    /// mummySpeedRun running, a fixed 0.5 while attacking.
    /// </summary>
    void FixedUpdate () {

        if (currentAction == "walk") {
            if (direction == "right") {
                transform.position = new Vector2(transform.position.x + mummySpeed * Time.deltaTime, transform.position.y);
            }
            if (direction == "left") {
                transform.position = new Vector2(transform.position.x - mummySpeed * Time.deltaTime, transform.position.y);
            }
        }

        if (currentAction == "run") {

            if (direction == "right") {
                transform.position = new Vector2(transform.position.x + mummySpeedRun * Time.deltaTime, transform.position.y);
            }
            if (direction == "left") {
                transform.position = new Vector2(transform.position.x - mummySpeedRun * Time.deltaTime, transform.position.y);
            }

            // Contact during a run, within 0.7 units, ends the game and turns the charge into an
            // attack that keeps sliding at 0.5 units per second.
            if (Mathf.Abs(bob.transform.position.x - transform.position.x) < 0.7f && sensor.bobHere && !GlobalGameSettings.SharedInstance.gameover) {

                GlobalGameSettings.SharedInstance.gameover = true;

                mummySpeedRun = 0.5f;

                currentAction = "attack";

                enemyAnim.AnimationName = "anim_attack";

                GetComponent<AudioSource>().PlayOneShot(attackSound);
            }
        }

        if (currentAction == "attack") {

            if (direction == "right") {
                transform.position = new Vector2(transform.position.x + 0.5f * Time.deltaTime, transform.position.y);
            }
            if (direction == "left") {
                transform.position = new Vector2(transform.position.x - 0.5f * Time.deltaTime, transform.position.y);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {

        // Walls are recognised by the name wall, and the side comes from comparing x positions.
        // Touching either side stops and turns the mummy.
        if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x < transform.position.x) {
            wallLeft = true;
            stopWalk();
        }

        if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x > transform.position.x) {
            wallRight = true;
            stopWalk();
        }
    }

    void OnCollisionExit2D(Collision2D collision) {

        // The side is judged from positions at exit time, so a flag is cleared only if the wall is
        // still on the side it was set for.
        if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x < transform.position.x) {
            wallLeft = false;
        }

        if (collision.gameObject.name == "wall" && collision.gameObject.transform.position.x > transform.position.x) {
            wallRight = false;
        }
    }


    /// <summary>
    /// Called from the stay timeout without touching idleTimer, so a walk blocked by a wall waits
    /// another full idle period.
    /// </summary>
    void startWalk() {

        enemyAnim.AnimationName = "anim_walk_side";
        enemyAnim.loop = true;

        currentAction = "walk";

        // The look direction follows the walking direction. A wall on that side cancels the walk
        // back to stay, with see reset to front, and turns it round for the next walk.
        see = direction;

        if (direction == "left") {

            enemyAnim.skeleton.FlipX = true;

            if (wallLeft) {
                GetComponent<AudioSource>().Stop();
                currentAction = "stay";
                enemyAnim.AnimationName = "anim_idle1";
                resetAction();
                direction = "right";
            }
        }
        else {
            enemyAnim.skeleton.FlipX = false;

            if (wallRight) {
                GetComponent<AudioSource>().Stop();
                currentAction = "stay";
                enemyAnim.AnimationName = "anim_idle1";
                resetAction();
                direction = "left";
            }
        }
    }

    /// <summary>
    /// Turns toward the hero and stands angry for a reaction time; SwitchAnim then charges if the
    /// hero is still sensed, otherwise returns to stay. With skin4SpyTimeReaction and a coefficient
    /// of 0.5 the wait is 1.5 + 0.75 = 2.25 s.
    /// </summary>
    void startWarning() {

        GetComponent<AudioSource>().PlayOneShot(angrySound);

        if (bob.transform.position.x < transform.position.x) {

            direction = "left";
            enemyAnim.skeleton.FlipX = true;
        }
        else {
            direction = "right";
            enemyAnim.skeleton.FlipX = false;
        }

        enemyAnim.loop = false;

        currentAction = "warning";

        enemyAnim.AnimationName = "anim_angry";

        if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction) {
            animationTimer = 1.5f + 1.5f * GlobalGameSettings.SharedInstance.timeReactionCoef;
        }
        else  {
            animationTimer = 1.5f;
        }

        isAnimation = true;
    }

    /// <summary>
    /// Back to idle with see reset to front and direction reversed, so the next walk goes the other
    /// way.
    /// </summary>
    void stopWalk() {

        currentAction = "stay";

        enemyAnim.AnimationName = "anim_idle1";
        resetAction();

        if (direction == "left") {
            direction = "right";
        }
        else {
            direction = "left";
        }

    }

    /// <summary>
    /// Clears the hero's bobKick so one kick counts once, puts the mummy on the objects layer and
    /// untags it until the rise in Update restores the Enemies tag and foreground layer.
    /// </summary>
    void kickOff() {

        bob.GetComponent<BobScript>().bobKick = false;

        stopWalk();

        currentAction = "kicked";

        gameObject.tag = "Untagged";

        enemyAnim.AnimationName = "anim_kickout";

        animationTimer = 0.45f;
        isAnimation = true;

        enemySprite.sortingLayerName = "objects";
        enemySprite.sortingOrder = 0;

        // Knock-out length is 1.8 s plus 1.8 times each active bonus coefficient; with both active
        // at 0.5 and 0.25 it is 1.8 + 0.9 + 0.45 = 3.15 s.
        kickTimer = kickStopTime;

        if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(10)) {
            kickTimer += kickStopTime * GlobalGameSettings.SharedInstance.helmetMummyOutCoef;
        }

        if (GlobalGameSettings.SharedInstance.skin14DragonMummyOut) {
            kickTimer += kickStopTime * GlobalGameSettings.SharedInstance.mummyOutCoef;
        }
    }

    void resetAction() {

        see = "front";
    }

    /// <summary>
    /// Returns to stay without resetting see or any timer.
    /// </summary>
    void attackEnd() {

        currentAction = "stay";
        enemyAnim.AnimationName = "anim_idle1";
    }

    /// <summary>
    /// Runs when animationTimer expires. warning goes to run or stay, kicked gets its lying
    /// animation, attack becomes attack_ground for 1.1 s, and attack_ground or backFromKick return
    /// to stay; other states are left as they are.
    /// </summary>
    void SwitchAnim() {

        if (currentAction == "warning") {

            enemyAnim.loop = true;

            if (sensor.bobHere) {
                enemyAnim.AnimationName = "anim_run_side";
                currentAction = "run";
            }
            else {

                currentAction = "stay";

                enemyAnim.AnimationName = "anim_idle1";
                resetAction();
            }
        }
        else if (currentAction == "kicked") {
            // No new timer is set, so from here kicked waits only on kickTimer in Update.
            enemyAnim.AnimationName = "anim_out";
        }
        else if (currentAction == "attack") {

            currentAction = "attack_ground";

            animationTimer = 1.1f;
            isAnimation = true;
        }
        else if (currentAction == "attack_ground" || currentAction == "backFromKick") {

            currentAction = "stay";

            enemyAnim.AnimationName = "anim_idle1";
            resetAction();
        }
    }
}
