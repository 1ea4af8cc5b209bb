using UnityEngine;
using Spine.Unity;
using Spine;

public class EnemyScript : MonoBehaviour {
    /// <summary>
    /// Never read in the code shown here; the run speed used for movement is enemySpeed.
    /// </summary>
    private float enemySpeedRun = 1.1f;
    /// <summary>
    /// Seconds the guard idles in "stay" before it starts the next walk; idleTimer counts down from
    /// this value.
    /// </summary>
    private float idleStopTime = 2.0f;
    private float idleTimer;
    public string currentAction = "stay"; // stay, walk, warning, backFromYellow, kicked, alert, kicking, shocked

    public float enemySpeed = 0.6f;
    /// <summary>
    /// The side the guard is watching: "front", "left" or "right". The sight checks in Update only
    /// react to Bob on the watched side, or to Bob on either side while it is "front".
    /// </summary>
    public string see;
    /// <summary>
    /// The side the next or current walk heads to. stopWalk flips it, so the patrol alternates
    /// between left and right.
    /// </summary>
    public string direction;
    public EnemiesSensorScript sensor;
    private SkeletonAnimation enemyAnim;
    private MeshRenderer enemySprite;
    private Transform bob;
    /// <summary>
    /// Patrol bounds on the x axis. A walking guard stops once it passes the bound on the side it
    /// is heading to.
    /// </summary>
    public float leftEnd;
    public float rightEnd;
    private bool wallLeft;
    private bool wallRight;
    private bool touchBob;
    private float animationTimer;
    private bool isAnimation;
    public AudioClip angrySound;
    public AudioClip radioSound;
    public AudioClip bodyFall;
    public MeshRenderer alertSprite;
    public SkeletonAnimation shockAnim;
    public MeshRenderer shockSprite;
    public MeshRenderer sleepSprite;
    public SpriteRenderer newWarningBack;
    public SpriteRenderer newWarningOrange;
    /// <summary>
    /// Added to the warning sign's scale every frame (0.04), and reversed at the limits in Update,
    /// so the sign pulses between 0.9 and 1.3.
    /// </summary>
    private float warningScaleSpeed = 40.0f / 1000.0f;
    private float warningRotateSpeed = 2.0f;
    public Transform warningMask;
    /// <summary>
    /// Per-frame step of the warning mask, sized so the mask covers its 24/50 unit travel in about
    /// the length of the current animation.
    /// </summary>
    private float warningMaskSpeed;
    private float warningAngle;
    private int skinNumber;
    public ComponentType enemyType;
    public bool shadowNear;
    private Rigidbody2D body;
    /// <summary>
    /// prevName, prevTag and prevOffset are captured in Start and put back by resurrectEnemy, after
    /// kickOff and the box cover have renamed or retagged the guard.
    /// </summary>
    private string prevName;
    private string prevTag;
    private Vector2 prevOffset;
    private GameObject box;
    public enum ComponentType
    {
        Security = 1,
        Guard
    }

    void Start () {
       
          // The first walk begins after idleStopTime seconds of standing.
          idleTimer = idleStopTime;
          see = "front";
          enemyAnim = GetComponent<SkeletonAnimation>();
          enemySprite = enemyAnim.gameObject.GetComponent<MeshRenderer>();
          body = GetComponent<Rigidbody2D>();
          // Bob is found by scene object name, so this needs an object called "BobHero" in the
          // scene, or Start throws.
          bob = GameObject.Find("BobHero").transform;
          skinNumber = 1;
          prevName = name;
          prevTag = tag;
          prevOffset = GetComponent<BoxCollider2D>().offset;
    }

    void Update() {
       
        // Any time scale above 1 forces the guard back to "stay" every frame, except when knocked
        // out or on the way down, so the fall still runs to its end.
        if (Time.timeScale > 1.0f && currentAction != "kicked" && currentAction != "shocked" && currentAction != "kicking")
        {
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
            stopWalk();
        }
        // The pulse is frame-based, not time-based. At 60 fps the scale moves 2.4 units per
        // second, so a full sweep from 0.9 to 1.3 takes about 10 frames.
        newWarningBack.transform.localScale = new Vector3(newWarningBack.transform.localScale.x + warningScaleSpeed, newWarningBack.transform.localScale.y + warningScaleSpeed, 1.0f);
        newWarningOrange.transform.localScale = newWarningBack.transform.localScale;
        warningAngle += warningRotateSpeed;
        if (warningAngle > 10.0f)
            warningRotateSpeed *= -1.0f;
        if (warningAngle < -10.0f)
            warningRotateSpeed *= -1.0f;
        if (newWarningBack.transform.localScale.x > 130.0f / 100.0f)
            warningScaleSpeed *= -1.0f;
        if (newWarningBack.transform.localScale.x < 90.0f / 100.0f)
            warningScaleSpeed *= -1.0f;
        // The box cover runs once: renaming to "BoxCovered" stops this branch on later frames and
        // also makes checkAnotherEnemy ignore this guard.
        if (name == "BoxCover")
        {
            sensor.ClearEnemy();
            name = "BoxCovered";
            transform.position = new Vector2(transform.position.x + 0.1f, transform.position.y);
            transform.position = new Vector2(transform.position.x - 0.1f, transform.position.y);
            enemySprite.sortingLayerName = "Default";
            enemySprite.sortingOrder = -10;
            sleepSprite.sortingLayerName = "Default";
            sleepSprite.sortingOrder = -10;
            // The box prefab spawns 0.38 above the guard and is then shifted 0.32 toward the side
            // the skeleton faces: +x when unflipped, -x when flipped.
            box = Instantiate(Resources.Load("BoxCover"), new Vector3(transform.position.x, transform.position.y + 0.38f, 0.0f), transform.rotation) as GameObject;
            if (enemyAnim.skeleton.flipX == false)
                box.transform.position = new Vector3(transform.position.x + 0.32f, transform.position.y + 0.38f, 0.0f);
            else
                box.transform.position = new Vector3(transform.position.x - 0.32f, transform.position.y + 0.38f, 0.0f);
        }
            
        // G steps through skins. Security wraps after skin3 (1, 2, 3, 1) and Guard after skin4 (1,
        // 2, 3, 4, 1).
        if (Input.GetKeyDown(KeyCode.G))
        {
            skinNumber += 1;
            if (enemyType.ToString() == "Security") {
                if (skinNumber >= 4)
                    skinNumber = 1;
            }
            else
            {
                if (skinNumber >= 5)
                    skinNumber = 1;
            }
            enemyAnim.skeleton.SetSkin("skin" + skinNumber.ToString());
        }
        // Timed animations end here. When animationTimer runs out, SwitchAnim moves the state
        // machine to its next action.
        if (isAnimation)
        {
            animationTimer -= Time.deltaTime;
            if (currentAction == "warning")
            {
                
                // During "warning" the mask rises toward 59/50, and during "backFromYellow" it
                // falls back toward 35/50. Each step is warningMaskSpeed, so the last step may
                // overshoot the limit slightly.
                if (warningMask.localPosition.y < 59.0f /50.0f)
                    warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y + warningMaskSpeed, 0.0f);
            }
            if (currentAction == "backFromYellow")
            {
                if (warningMask.localPosition.y > 35.0f / 50.0f)
                    warningMask.localPosition = new Vector3(-0.2f, warningMask.localPosition.y - warningMaskSpeed, 0.0f);
            }
            if (animationTimer <= 0.0f)
            {
                isAnimation = false;
                SwitchAnim();
            }
        }
        if (currentAction == "stay")
        {
            idleTimer -= Time.deltaTime;
            if (idleTimer <= 0.0f)
            {
                idleTimer = idleStopTime;
                startWalk();
            }
        }
        // Guard types catch Bob at close range with no yellow warning. Within 0.7 units, when Bob
        // is on the watched side or within 0.2 units on any side, the game ends at once unless Bob
        // is finished, busy or protected by the skin3 setting.
        if (enemyType.ToString() == "Guard" && currentAction != "kicked")
        {
            if (Mathf.Abs(bob.transform.position.x - transform.position.x) < 0.7f && sensor.bobHere && GlobalGameSettings.SharedInstance.gameover == false)
            {
                if ((see == "left" && bob.transform.position.x < transform.position.x) ||
                    (see == "right" && bob.transform.position.x > transform.position.x) ||
                    (Mathf.Abs(bob.transform.position.x - transform.position.x) < 0.2f))
                {
                    if (GlobalGameSettings.SharedInstance.skin3ArmyKickOff == false && 
                        bob.GetComponent<BobScript>().bobFinish == false && 
                        bob.GetComponent<BobScript>().isBusy == false && 
                        currentAction != "shocked" && currentAction != "kicking")
                    {// stop game and red mark
                        // Clearing bobKick here stops the kick check further down in this Update
                        // from knocking the guard out on the same frame the alert fires.
                        bob.GetComponent<BobScript>().bobKick = false; 
                        stopWalk();
                        currentAction = "alert";
                        enemyAnim.AnimationName = "anim_warning_red";
                        GlobalGameSettings.SharedInstance.gameover = true;
                        GetComponent<AudioSource>().PlayOneShot(radioSound);
                        // The guard turns toward Bob so the red alert animation faces him.
                        if (bob.transform.position.x < transform.position.x)
                        {
                            direction = "left";
                            enemyAnim.skeleton.FlipX = true;
                        }
                        else
                        {
                            direction = "right";
                            enemyAnim.skeleton.FlipX = false;
                        }
                        newWarningBack.sortingLayerName = "Default";
                        newWarningBack.sortingOrder = -10;
                        newWarningOrange.sortingLayerName = "Default";
                        newWarningOrange.sortingOrder = -10;
                        alertSprite.sortingLayerName = "screens";
                        alertSprite.sortingOrder = 2;
                    }
                }
            }
        }
        // Both Bob in the sensor and another active enemy in the sensor can start a warning. Only
        // a walking or standing guard at normal time scale reacts, and the side test always uses
        // Bob's position.
        if (sensor.bobHere || checkAnotherEnemy())
        {
            if (currentAction == "walk" || currentAction == "stay")
            {
                if (Time.timeScale == 1.0f)
                {
                    if (bob.transform.position.x < transform.position.x && see == "left")
                        startWarning();
                    else if (bob.transform.position.x > transform.position.x && see == "right")
                        startWarning();
                    else
                    if (see == "front")
                        startWarning();
                }
            }
        }
        // Spotting Bob again while the warning is fading resumes the warning from where the mask
        // is instead of starting over.
        if (sensor.bobHere && currentAction == "backFromYellow")
        {
            if (bob.transform.position.x < transform.position.x && see == "left")
                backToWarning();
            else if (bob.transform.position.x > transform.position.x && see == "right")
                backToWarning();
            else
            if (see == "front")
                backToWarning();
        }
        // Patrol bounds are only checked while walking. stopWalk also flips direction, so the next
        // walk heads back inside the bounds.
        if (currentAction == "walk")
        {
            if (transform.position.x < leftEnd && direction == "left")
            {
                stopWalk();
            }
            else if (transform.position.x > rightEnd && direction == "right")
            {
                stopWalk();
            }
        }
        // Knocked-out guards cannot be hit again. Each Bob attack flag is cleared after one hit,
        // so one press disables at most the guard that handles it first.
        if (currentAction != "kicked" && currentAction != "kicking")
        {
            if (sensor.bobHere && Time.timeScale == 1.0f)
            {
                if (bob.GetComponent<BobScript>().bobKick)
                {
                    if (Mathf.Abs(bob.transform.position.x - transform.position.x) < 0.7f)
                    {
                        bob.GetComponent<BobScript>().bobKick = false;
                        if (GlobalGameSettings.SharedInstance.gameover == false)
                            kickOff("fist");
                    }
                }
                // The shock needs the "Enemies" tag, which kickOff removes. A shocked guard is
                // therefore skipped by later shock checks until resurrectEnemy restores the tag.
                if (tag == "Enemies" && currentAction != "kicked" && currentAction != "kicking" && sensor.bobHere && bob.GetComponent<BobScript>().bobShocker && bob.GetComponent<BobScript>().checkGuardPosition(transform.position))
                {
                    bob.GetComponent<BobScript>().setEnemyDistance(Mathf.Abs(transform.position.x - bob.position.x));
                    bob.GetComponent<BobScript>().bobShocker = false;
                    if (GlobalGameSettings.SharedInstance.gameover == false)
                        kickOff("shock");
                }
               
            }
        }
        // Losing sight during "warning" starts the fade back: 1.6 s for Security and 1.9 s for
        // Guard.
        if (sensor.bobHere == false && checkAnotherEnemy() == false)
        {
            if (currentAction == "warning")
            {
                currentAction = "backFromYellow";
                if (enemyType.ToString() == "Security")
                {
                    enemyAnim.AnimationName = "anim_attention_out";
                    animationTimer = 16.0f / 10.0f;
                    isAnimation = true;
                }
                else
                {
                    enemyAnim.AnimationName = "anim_attention_out";
                    animationTimer = 19.0f / 10.0f;
                    isAnimation = true;
                }
                // The mask speed is the distance back to 35/50 divided by the expected frame
                // count. For example, a mask at 1.18 with 1.9 s and deltaTime 0.02 gives 95 frames
                // and a step of 0.48/95, about 0.005.
                warningMaskSpeed = Mathf.Abs(35.0f/50.0f - warningMask.localPosition.y) / (animationTimer / Time.deltaTime);
            }
        }
         
    }

    private void FixedUpdate()
    {
        // An alerted guard is reset to standing whenever time runs faster than normal, and its
        // alert sprite is hidden.
        if (currentAction == "alert" && Time.timeScale > 1.0f)
        {
            stopWalk();
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
        }
        if (currentAction == "walk")
        {
            // Wall flags block movement only toward their own side, so a guard touching a left
            // wall can still walk right. Inside FixedUpdate, Time.deltaTime equals the fixed step:
            // at 0.02 and speed 0.6 the guard moves 0.012 per step.
            if (wallRight == false && direction == "right")
            {
                transform.position = new Vector2(transform.position.x + enemySpeed * Time.deltaTime, transform.position.y);
            }
            if (wallLeft == false && direction == "left")
            {
                transform.position = new Vector2(transform.position.x - enemySpeed * Time.deltaTime, transform.position.y);
            }
        }
    }

    /// <summary>
    /// see follows the walking direction. If a wall already blocks that side, the guard stays put,
    /// looks to the front instead and turns round for the next walk.
    /// </summary>
    void startWalk()
    {

        currentAction = "walk";
        enemyAnim.AnimationName = "anim_walk_side";
        see = direction;
        if (direction == "left")
        {
            enemyAnim.skeleton.FlipX = true;
            if (wallLeft)
            {
                GetComponent<AudioSource>().Stop();
                currentAction = "stay";
 
                resetAction();
                direction = "right";
            }
        }
        else
        {
            enemyAnim.skeleton.FlipX = false;
            if (wallRight)
            {
                GetComponent<AudioSource>().Stop();
                currentAction = "stay";

                resetAction();
                direction = "left";

            }
        }
    }
    /// <summary>
    /// Stops the patrol, picks one of two idle animations and flips direction for the next
    /// startWalk. Random.Range over 0.1 to 0.9 compared with 0.45 chooses the first animation about
    /// 56% of the time.
    /// </summary>
    void stopWalk()
    {
        currentAction = "stay";

        if (enemyType.ToString() == "Security") {
            if (Random.Range(0.1f, 0.9f) > 0.45f)
                enemyAnim.AnimationName = "anim_idle_stay";
            else
                enemyAnim.AnimationName = "anim_idle_stay2";
        }
        else {
            if (Random.Range(0.1f, 0.9f) > 0.45f)
                enemyAnim.AnimationName = "anim_idle";
            else
                enemyAnim.AnimationName = "anim_idle_action";
        }

        // After a stop the guard looks to the front, so the sight checks react to Bob on either
        // side.
        resetAction();

        if (direction == "left")
            direction = "right";
        else
            direction = "left";
    }
    /// <summary>
    /// The guard turns toward Bob and plays the yellow attention animation once. While
    /// animationTimer runs, the mask rises; when it expires, SwitchAnim raises the red alert if
    /// anything is still in sight.
    /// </summary>
    void startWarning()
    {
        if (bob.transform.position.x < transform.position.x)
        {
            direction = "left";
            enemyAnim.skeleton.FlipX = true;
        }
        else
        {
            direction = "right";
            enemyAnim.skeleton.FlipX = false;
        }
        
        enemyAnim.loop = false;
        currentAction = "warning";
        enemyAnim.AnimationName = "anim_attention_yellow";
        // The reaction-time skin lengthens the warning. With timeReactionCoef 0.5 the warning
        // lasts 1.5 + 0.75 = 2.25 s instead of 1.5 s.
        if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction)
            animationTimer = 1.5f + 1.5f * GlobalGameSettings.SharedInstance.timeReactionCoef;
        else
            animationTimer = 1.5f;
        // The mask always restarts at 35/50 and must climb 24/50 to reach 59/50. At 1.5 s and
        // deltaTime 0.02 that is 75 frames of 0.0064 each.
        warningMask.localPosition = new Vector3(-0.2f, 35.0f/50.0f, 0.0f);
        warningMaskSpeed = (24.0f / 50.0f) / (animationTimer / Time.deltaTime);
        isAnimation = true;

        newWarningBack.sortingLayerName = "screens";
        newWarningBack.sortingOrder = 5;
        newWarningOrange.sortingLayerName = "screens";
        newWarningOrange.sortingOrder = 6;

        GetComponent<AudioSource>().PlayOneShot(angrySound);
    }
    
    /// <summary>
    /// Resumes a fading warning. Facing and warningMaskSpeed are left as they were set earlier.
    /// </summary>
    void backToWarning()
    {
        enemyAnim.loop = false;
        currentAction = "warning";
        enemyAnim.AnimationName = "anim_attention_yellow";
        // percent is the share of the mask's travel still left. A mask at 0.94 has 0.24 of 0.48
        // left, so percent is 50 and a 1.5 s warning resumes with 0.75 s remaining.
        float percent = (59.0f/50.0f-warningMask.localPosition.y)*100.0f / (24.0f/50.0f);
        if (GlobalGameSettings.SharedInstance.skin4SpyTimeReaction)
            animationTimer = 1.5f + 1.5f * GlobalGameSettings.SharedInstance.timeReactionCoef;
        else
            animationTimer = 1.5f;
        animationTimer = percent * animationTimer / 100.0f;
        isAnimation = true;
        GetComponent<AudioSource>().PlayOneShot(angrySound);
    }
    void resetAction()
    {
        see = "front";
    }
    
    /// <summary>
    /// Entering the shadow while falling renames the guard "Shadowed", the same name kickOff gives
    /// a guard already in the shadow. Either way the sensor is cleared.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Shadow")
        {
            if (currentAction == "kicking")
            {
                name = "Shadowed";
                sensor.ClearEnemy();
            }
            shadowNear = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Shadow")
            shadowNear = false;
    }

    /// <summary>
    /// Which side a wall is on comes from comparing x positions. stopWalk then flips direction away
    /// from the wall. A wall at exactly the guard's x sets neither flag.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "wall")
        {
            if (collision.gameObject.transform.position.x < transform.position.x)
            {
                wallLeft = true;
                stopWalk();
            }
        }
        if (collision.gameObject.name == "wall")
        {
            if (collision.gameObject.transform.position.x > transform.position.x)
            {
                wallRight = true;
                stopWalk();
            }
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == "wall")
        {
            if (collision.gameObject.transform.position.x < transform.position.x)
            {
                wallLeft = false;
            }
        }
        if (collision.gameObject.name == "wall")
        {
            if (collision.gameObject.transform.position.x > transform.position.x)
            {
                wallRight = false;
            }
        }
    }

    /// <summary>
    /// Knocks the guard out. Bob is told first, then the guard stops and becomes "kicking" and
    /// loses its tag. The state then runs through SwitchAnim: fist on Security goes "kicking" (0.6
    /// s) to "kicked"; a shock, or any hit on a Guard, goes "shocked" (0.6 s), "kicking" (0.5 s),
    /// then "kicked".
    /// </summary>
    void kickOff(string how = "fist")
    {
        bob.GetComponent<BobScript>().interactWithEnemy(name,tag);

        stopWalk();
        currentAction = "kicking";
        gameObject.tag = "Untagged";
        newWarningBack.sortingLayerName = "Default";
        newWarningBack.sortingOrder = -10;
        newWarningOrange.sortingLayerName = "Default";
        newWarningOrange.sortingOrder = -10;
        if (enemyType.ToString() == "Security")
        {
            if (how == "fist")
            {
                enemyAnim.AnimationName = "anim_disable";
                animationTimer = 6.0f / 10.0f;
                GetComponent<AudioSource>().PlayOneShot(bodyFall);
                // The collider offset moves 0.3 toward the facing side, matching the body lying on
                // the ground after the fall.
                if (!enemyAnim.skeleton.flipX)
                    gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0.3f, 0.5f);
                else
                    gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(-0.3f, 0.5f);
                // The names "Shadowed" and "Body" make checkAnotherEnemy return false, so the
                // downed guard no longer starts warnings. "Shadowed" also clears the sensor's
                // enemy.
                if (shadowNear)
                {
                    name = "Shadowed";
                    sensor.ClearEnemy();
                }
                else
                    name = "Body";
                sensor.ClearEnemyWalk();
            }
            else
            {
                // The shock animation is mirrored against the guard's own facing.
                if (enemyAnim.skeleton.flipX)
                    shockAnim.skeleton.flipX = false;
                else
                    shockAnim.skeleton.flipX = true;
                shockSprite.sortingLayerName = "foreground";
                alertSprite.sortingOrder = 0;
                // While shocked, the guard's own mesh is hidden and only the shock sprite on the
                // foreground layer shows. SwitchAnim brings the mesh back for the fall.
                enemySprite.sortingLayerName = "Default";
                enemySprite.sortingOrder = -10;
                alertSprite.sortingLayerName = "Default";
                alertSprite.sortingOrder = -10;
                currentAction = "shocked";
                animationTimer = 6.0f / 10.0f;
            }
        }
        else
        {
            if (enemyAnim.skeleton.flipX)
                shockAnim.skeleton.flipX = false;
            else
                shockAnim.skeleton.flipX = true;
            shockSprite.sortingLayerName = "foreground";
            alertSprite.sortingOrder = 0;
            enemySprite.sortingLayerName = "Default";
            enemySprite.sortingOrder = -10;
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
            currentAction = "shocked";
            animationTimer = 6.0f / 10.0f;
        }
        isAnimation = true;
        warningMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the name, tag and collider offset saved in Start, so the sensors and kick checks
    /// treat the guard as active again, and turns the warning mask back on. A covering box exists
    /// only when the name is "BoxCovered".
    /// </summary>
    public void resurrectEnemy()
    {
        if (name == "BoxCovered")
            Destroy(box);
        currentAction = "stay";
        if (enemyType.ToString() == "Security")
            enemyAnim.AnimationName = "anim_idle_stay";
        else
            enemyAnim.AnimationName = "anim_idle";
        enemyAnim.loop = true;
        resetAction();
        tag = prevTag;
        name = prevName;
        GetComponent<BoxCollider2D>().offset = prevOffset;
        warningMask.gameObject.SetActive(true);
        enemySprite.sortingLayerName = "objects";
        enemySprite.sortingOrder = 0;
        sleepSprite.sortingLayerName = "Default";
        sleepSprite.sortingOrder = -10;
        sensor.enemyHere = false;
    }

    /// <summary>
    /// Runs when a timed animation ends. It picks the next action from currentAction; an action
    /// without a branch here leaves the state unchanged.
    /// </summary>
    void SwitchAnim()
    {

        if (currentAction == "backFromYellow")
        {
            currentAction = "stay";
            if (enemyType.ToString() == "Security")
                enemyAnim.AnimationName = "anim_idle_stay";
            else
                enemyAnim.AnimationName = "anim_idle";
            enemyAnim.loop = true;
            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;
            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;
        }
        else if (currentAction == "backFromWarning")
        {
            currentAction = "stay";
            if (enemyType.ToString() == "Security")
                enemyAnim.AnimationName = "anim_idle_stay";
            else
                enemyAnim.AnimationName = "anim_idle";
        }
        else if (currentAction == "warning")
        {
            enemyAnim.loop = true;
            if (sensor.bobHere || checkAnotherEnemy())
            {
                currentAction = "alert";
                enemyAnim.AnimationName = "anim_warning_red";
                // Reaching red sets the shared gameover flag. The kick and shock checks in every
                // guard's Update read this flag and refuse to knock anyone out afterward.
                GlobalGameSettings.SharedInstance.gameover = true;
                GetComponent<AudioSource>().PlayOneShot(radioSound);
                newWarningBack.sortingLayerName = "Default";
                newWarningBack.sortingOrder = -10;
                newWarningOrange.sortingLayerName = "Default";
                newWarningOrange.sortingOrder = -10;
                alertSprite.sortingLayerName = "screens";
                alertSprite.sortingOrder = 2;
            }
            }
        else if (currentAction == "kicking")
        {
            currentAction = "kicked";
            newWarningBack.sortingLayerName = "Default";
            newWarningBack.sortingOrder = -10;
            newWarningOrange.sortingLayerName = "Default";
            newWarningOrange.sortingOrder = -10;
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
            // The sleep marker sits 0.45 units toward the side the body faces, on the objects
            // layer above the body.
            if (!enemyAnim.skeleton.flipX)
                sleepSprite.transform.localPosition = new Vector3(0.45f, sleepSprite.transform.localPosition.y, 0.0f);
            else
                sleepSprite.transform.localPosition = new Vector3(-0.45f, sleepSprite.transform.localPosition.y, 0.0f);
            sleepSprite.sortingLayerName = "objects";
            sleepSprite.sortingOrder = 2;
            if (enemyType.ToString() == "Security")
                enemyAnim.AnimationName = "anim_disabled";
            else
                enemyAnim.AnimationName = "anim_deactivated";
            enemySprite.sortingLayerName = "objects";
            enemySprite.sortingOrder = 0;
        }
        else if (currentAction == "shocked")
        {
            // Going from shocked to kicking plays the fall animation for 0.5 s. When that timer
            // ends, SwitchAnim runs again and reaches the "kicking" branch, which ends in
            // "kicked".
            currentAction = "kicking";
            if (enemyType.ToString() == "Security")
                enemyAnim.AnimationName = "anim_disable";
            else
                enemyAnim.AnimationName = "anim_deactivate";
            animationTimer = 5.0f / 10.0f;
            isAnimation = true;
            shockSprite.sortingLayerName = "Default";
            alertSprite.sortingLayerName = "Default";
            alertSprite.sortingOrder = -10;
            enemySprite.sortingLayerName = "foreground";
            enemySprite.sortingOrder = 0;
            GetComponent<AudioSource>().PlayOneShot(bodyFall);
            if (!enemyAnim.skeleton.flipX)
                gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0.3f, 0.5f);
            else
                gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(-0.3f, 0.5f);
            if (shadowNear == true)
            {
                name = "Shadowed";
                sensor.ClearEnemy();
            }
            else
                name = "Body";
            sensor.ClearEnemyWalk();
        }
    }

    /// <summary>
    /// True only when the sensor reports another enemy and this guard is still active, meaning it
    /// is not down, boxed or shadowed.
    /// </summary>
    bool checkAnotherEnemy()
    {
        if (sensor.enemyHere && name != "Body" && name != "BoxCovered" && name != "Shadowed")
            return true;
        return false;
    }
}
