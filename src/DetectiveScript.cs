/*
 * Runs one enemy as a string-keyed state machine held in currentAction. It waits hidden through a
 * countdown shown on the alarm counter, then drops in and walks between walls, following an
 * ordered list of stair and lift names that it enters when it reaches them. Update drives the
 * countdown, the touch check and the sight check. FixedUpdate moves the body, the lift shadow and
 * the stair scaling for each state. Timed states share animationTimer and isAnimation, and
 * SwitchAnim picks the next state when the timer runs out. Start saves the initial setup, and
 * restartDetective restores it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DetectiveScript : MonoBehaviour {

	/// <summary>
	/// Values set in this file: hide, ready, prepareToFall, fallDown, walk, stay, warning, palert,
	/// alert, stop, goStairIn, goStairOut, waitForElevator, waitForLiftDoors, liftIn,
	/// readyToElevate, elevating, readyToLiftOut, liftOut. Comparisons are exact string matches, so
	/// a value spelled differently matches no branch and the enemy stalls.
	/// </summary>
	public string currentAction;
	private float idleTimer;
	private float idleStopTime = 1.5f;
	private float hideTimer;
	/// <summary>
	/// Countdown length in seconds. Start may stretch it, for example 10 with a coefficient of 0.2
	/// becomes 12.
	/// </summary>
	public float hideStopTime;
	public float enemySpeed = 0.6f;
	private float elevatorSpeed = 1.2f;
	/// <summary>
	/// mSec, mSec2 and mSec3 pace the on-screen countdown digits only. They have no effect on
	/// hideTimer.
	/// </summary>
	private float mSec;
	private float mSec2;
	private float mSec3;
	private int mlSec;
	private int Sec;
	private AlarmCounterScript hideTimerText;
	/// <summary>
	/// Facing used by the walk-state sight check. startWalk sets it to the walking side, and
	/// resetAction sets it to front.
	/// </summary>
	public string see;
	public string direction;
	/// <summary>
	/// Side that the next startWalk will walk toward. Stairs, lifts and wall hits write it.
	/// </summary>
	public string whereBobToGo;
	public EnemiesSensorScript sensor;

	private Spine.Unity.SkeletonAnimation enemyAnim;
	private MeshRenderer enemySprite;
	private Transform bob;
	private Transform detectiveShadow;

	/// <summary>
	/// True during a lift ride. Only detectiveShadow moves, and the enemy itself waits out of
	/// sight.
	/// </summary>
	private bool isElevated;
	private float timerWaitForLiftDoors;
	private string whereToGo;
	private Rigidbody2D body;
	public bool wallLeft;
	public bool wallRight;
	private bool touchBob;
	/// <summary>
	/// One-based index into checkPoints of the next stair or lift to use. Once it exceeds the count
	/// the route is finished.
	/// </summary>
	public int currentPoint;
	/// <summary>
	/// Exit position of the stair or lift being used; both kinds share this field.
	/// </summary>
	private Vector3 stairExitCoor;
	public GameObject objectNearDetective;
	public string objectNearDetectiveName;

	public List<string> checkPoints = new List<string>();

	private ElevatorScript liftGoIn;
	private StairsScript stairGoIn;
	private float animationTimer;
	private bool isAnimation;
	/// <summary>
	/// Scale change per physics step while going into or out of a stair.
	/// </summary>
	private float showSpeed = 0.004f;

	public MeshRenderer warningSprite;
	public MeshRenderer alertSprite;

	private bool detectiveFall;
	private Vector3 startPosition;

	private bool rewind;

	/// <summary>
	/// Snapshot taken in Start and read back by restartDetective.
	/// </summary>
	private float startHideStopTime;
	private string startDirection;
	private string startWhereBobToGo;
	private EnemiesSensorScript startSensor;
	public List<string> startCheckPoints = new List<string>();

	public AudioClip radioSound;
	public AudioClip blinkSound;

	// Use this for initialization
	void Start () {
		// prepareToFall moves the enemy back here before it drops in.
		startPosition = transform.localPosition;
		if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(9)) {
			// Trophy 9 lengthens the countdown by the configured fraction.
			hideStopTime += hideStopTime * GlobalGameSettings.SharedInstance.detectiveTimerCoef;
		}
		hideTimerText = GameObject.Find ("alarmTimerBack").GetComponent<AlarmCounterScript> ();
		detectiveShadow = GameObject.Find ("detectiveShadow").transform;

		body = gameObject.GetComponent<Rigidbody2D>();
		currentPoint = 1;
		idleTimer = idleStopTime;
		hideTimer = hideStopTime;

		mSec = 0f;
		mSec2 = 0f;
		mSec3 = 0f;
		mlSec = 99;

		// Whole seconds for the display, for example 12.5 s shows 12.
		Sec = Mathf.FloorToInt (hideStopTime);

		currentAction = "hide";
		see = "front";
		enemyAnim = GetComponent<Spine.Unity.SkeletonAnimation> ();
		enemySprite = enemyAnim.gameObject.GetComponent<MeshRenderer> ();

		bob = GameObject.Find ("BobHero").transform;

		// Physics stays off until prepareToFall ends. This also keeps the touch check off while
		// hidden.
		body.simulated = false;

		// Taken after the trophy scaling, so a restart keeps the lengthened time.
		startHideStopTime = hideStopTime;
		startDirection = direction;
		startWhereBobToGo = whereBobToGo;
		startSensor = sensor;
		// The strings are copied into a separate list, so later route edits leave the saved route
		// intact.
		for (int i = 0; i < checkPoints.Count; i++) {
			this.startCheckPoints.Add (checkPoints[i]);
		}
	}
	
	// Update is called once per frame
	void Update () {

		// One-shot timer. When it reaches zero, SwitchAnim advances whatever timed state is
		// current.
		if (isAnimation) {
			animationTimer -= Time.deltaTime;

			// goStairIn starts at 0.4 s, so the enemy moves behind the scenery after 0.2 s. The
			// layer test makes this happen once.
			if (currentAction == "goStairIn" && animationTimer < 0.2f && enemySprite.sortingLayerName != "background") {
				enemySprite.sortingLayerName = "background";
				enemySprite.sortingOrder = 0;
			}

			if (animationTimer <= 0) {
				isAnimation = false;
				SwitchAnim ();
			}
		}

		if (currentAction == "ready") {
			hideTimer -= Time.deltaTime;

			mSec += Time.deltaTime;
			mSec2 += Time.deltaTime;
			mSec3 += Time.deltaTime;

			// Fake centisecond readout for the countdown. Every 0.05 s it drops by 1, every 0.1 s
			// by a further 8, so 100 a second, and each whole second it resets to 99. It is display
			// only; hideTimer alone decides when the drop starts.
			if (mSec3 >= 0.05f) {
				mSec3 = 0;
				mlSec--;
			}
			if (mSec2 >= 0.1f) {
				mSec2 = 0;
				mlSec = mlSec - 8;
			}
			if (mSec >= 1f) {
				mSec = 0;
				mlSec = 99;
				Sec--;
			}

			hideTimerText.showSeconds (Sec);
			hideTimerText.showMSeconds (mlSec);

			// When the countdown ends, the state becomes prepareToFall for 0.7 s, and SwitchAnim
			// then starts the drop.
			if (hideTimer <= 0) {
				hideTimer = hideStopTime;

				hideTimerText.showSeconds (0);
				hideTimerText.showMSeconds (0);

				currentAction = "prepareToFall";
				animationTimer = 0.7f;
				isAnimation = true;

				GameObject.Find ("alarmBar").transform.localPosition = new Vector3 (0.5f, 3.6f, 0f);
				hideTimerText.resetAlarmBar();
			}
		}

		// After 1.5 s standing, the enemy walks toward whereBobToGo.
		if (currentAction == "stay") {
			idleTimer -= Time.deltaTime;

			if (idleTimer <= 0) {
				idleTimer = idleStopTime;
				startWalk ();
			}
		}

		// Touch check. The hero is within 0.7 units on x inside the current sensor area, and this
		// only counts when the body is in physics (it has dropped in and is not going through a
		// stair), not kinematic (not in a lift), the game is not paused and the game is not
		// already over. Setting gameover stops the check from running again.
		if (Mathf.Abs (bob.position.x - this.transform.position.x) < 0.7f && sensor.bobHere && body.simulated && !body.isKinematic && Time.timeScale == 1f && !GlobalGameSettings.SharedInstance.gameover) {
			Debug.Log ("Detective touched!");
			// stopWalk flips direction, but the lines below turn the enemy toward the hero anyway.
			stopWalk ();
			if (bob.position.x < this.transform.position.x) {
				direction = "left";
				enemyAnim.skeleton.FlipX = true;
			} else {
				direction = "right";
				enemyAnim.skeleton.FlipX = false;
			}
				currentAction = "alert";
				enemyAnim.AnimationName = "anim _warning_red";
				enemySprite.sortingLayerName = "foreground";
				enemySprite.sortingOrder = 0;
				GlobalGameSettings.SharedInstance.gameover = true;
				bob.GetComponent<BobScript> ().detectiveCatch = true;
				GetComponent<AudioSource> ().PlayOneShot (radioSound);
				warningSprite.sortingLayerName = "Default";
				warningSprite.sortingOrder = -10;
				alertSprite.sortingLayerName = "screens";
				alertSprite.sortingOrder = 6;
		}


		// While walking, the enemy only notices the hero on the side it faces. While standing, it
		// notices the hero on either side.
		if (sensor.bobHereForDetective && currentAction == "walk" && Time.timeScale == 1f) {
			if (bob.position.x < this.transform.position.x && see == "left") {
					startWarning ();
			} else if (bob.position.x > this.transform.position.x && see == "right") {
					startWarning ();
			}
		} else if (sensor.bobHereForDetective && currentAction == "stay") {
			startWarning ();
		}

	}

	void FixedUpdate () {
		
		// Waits until the lift the hero is using reports nobody inside.
		if (currentAction == "waitForElevator" && objectNearDetective != null && objectNearDetective.GetComponent<ElevatorScript> ().someOneInLift == "none") {
			startWalk ();
  		}

		// Speed is in units per second. At 0.6 and a 0.02 s step the enemy moves 0.012 per step,
		// and a wall on that side stops it.
		if (currentAction == "walk") {
			if (!wallRight && direction == "right") {
				transform.position = new Vector2 (transform.position.x + enemySpeed * Time.deltaTime, transform.position.y);
			}
			if (!wallLeft && direction == "left") {
				transform.position = new Vector2 (transform.position.x - enemySpeed * Time.deltaTime, transform.position.y);
			}
		}

		if (currentAction == "readyToElevate") {
			timerWaitForLiftDoors -= Time.deltaTime;
			if (timerWaitForLiftDoors <= 0) {

				detectiveShadow.position = transform.position;
				isElevated = true;
				currentAction = "elevating";
				// The shadow starts 0.5 above the enemy and stands in for it during the ride.
				detectiveShadow.position = new Vector3 (transform.position.x, transform.position.y + 0.5f, transform.position.z);
			}
		}

		if (currentAction == "readyToLiftOut") {
			timerWaitForLiftDoors -= Time.deltaTime;
			if (timerWaitForLiftDoors <= 0) {
				// Placed 0.4 below the exit. liftOut then slides the enemy down 0.012 per step for
				// 0.4 s.
				transform.position = new Vector3 (stairExitCoor.x, stairExitCoor.y - 0.4f, 1);
				currentAction = "liftOut";
				enemyAnim.AnimationName = "anim _door_out";
				animationTimer = 0.4f;
				isAnimation = true;
				enemySprite.sortingLayerName = "foreground";
			}
		}

		if (isElevated) {
			if (whereToGo == "down") {
				// The shadow moves 1.2 units per second. With a 0.02 s step that is 0.024 per
				// step, inside the 0.1-wide arrival window tested below.
				detectiveShadow.position = new Vector2 (transform.position.x, detectiveShadow.position.y - elevatorSpeed * Time.deltaTime);
			} else {
				detectiveShadow.position = new Vector2 (transform.position.x, detectiveShadow.position.y + elevatorSpeed * Time.deltaTime);
			}

			if (Mathf.Abs (detectiveShadow.position.y - stairExitCoor.y) < 0.05f) {
				isElevated = false;
				liftGoIn.EndLoop ();
				// The shadow is parked at (0, 10) out of view, the same spot restartDetective
				// uses.
				transform.position = new Vector3 (transform.position.x, stairExitCoor.y - 0.5f, 1);
				detectiveShadow.position = new Vector2 (0f, 10f);
				currentAction = "readyToLiftOut";
				timerWaitForLiftDoors = 0.6f;
				GetComponent<AudioSource> ().PlayOneShot (blinkSound);
				liftGoIn.exitLift.gameObject.GetComponent<ElevatorScript> ().OpenDoors ();
			}
		}

		if (currentAction == "goStairIn") {
			// During the 0.4 s door animation, which is 20 steps of 0.02 s, the scale drops by
			// 0.08. goStairOut grows it back by the same amount.
			this.gameObject.transform.localScale = new Vector3 (this.gameObject.transform.localScale.x - showSpeed, this.gameObject.transform.localScale.y - showSpeed, 1f);
			if (whereToGo == "down") {
				this.transform.position = new Vector3 (transform.position.x, transform.position.y - 0.005f, transform.position.z);
			} else {
				this.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.012f, transform.position.z);
			}
		}

		if (currentAction == "liftIn") {
			this.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.005f, transform.position.z);
		}

		if (currentAction == "liftOut") {
			this.transform.position = new Vector3 (transform.position.x, transform.position.y - 0.012f, transform.position.z);
		}

		if (currentAction == "goStairOut") {
			this.gameObject.transform.localScale = new Vector3 (this.gameObject.transform.localScale.x + showSpeed, this.gameObject.transform.localScale.y + showSpeed, 1f);
		}
	}

	/// <summary>
	/// Releases any stair or lift taken earlier, then walks toward whereBobToGo. It sets see to
	/// match, so the sight check looks ahead.
	/// </summary>
	private void startWalk () {
		if (stairGoIn != null) {
			stairGoIn.setBusy (false);
		}

		if (liftGoIn != null) {
			liftGoIn.setBusy("none");
		}
		
		currentAction = "walk";
		enemyAnim.AnimationName = "anim _walk_side";

		direction = whereBobToGo;
		see = direction;
		if (direction == "left") {
			enemyAnim.skeleton.FlipX = true;
		} else {
			enemyAnim.skeleton.FlipX = false;
		}
		
	}

	/// <summary>
	/// The flipped direction only lasts until startWalk replaces it with whereBobToGo.
	/// </summary>
	private void stopWalk () {
		currentAction = "stay";
		enemyAnim.AnimationName = "anim _idle";	
		resetAction ();	
		if (direction == "left") {
			direction = "right";
		} else {
			direction = "left";
		}
	}

	private void resetAction () {
		see = "front";
	}

	/// <summary>
	/// Shows the warning for 0.9 s and faces the hero. SwitchAnim then escalates to palert or goes
	/// back to standing.
	/// </summary>
	private void startWarning () {
		currentAction = "warning";
		enemyAnim.AnimationName = "anim _attention_yellow";
		animationTimer = 0.9f;
		isAnimation = true;


		if (bob.position.x < this.transform.position.x) {
			direction = "left";
			enemyAnim.skeleton.FlipX = true;
		} else {
			direction = "right";
			enemyAnim.skeleton.FlipX = false;
		}
		warningSprite.sortingLayerName = "screens";
		warningSprite.sortingOrder = 6;
	}

	/// <summary>
	/// Hitting a wall sets the flag for that side and turns the enemy straight around.
	/// </summary>
	void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.name == "wall") {
			if (collision.gameObject.transform.position.x < this.transform.position.x) {
				wallLeft = true;
				stopWalk ();
				whereBobToGo = "right";
				startWalk ();
			}
		}

		if (collision.gameObject.name == "wall") {
			if (collision.gameObject.transform.position.x > this.transform.position.x) {
				wallRight = true;
				stopWalk ();
				whereBobToGo = "left";
				startWalk ();
			}
		}
	}

	/// <summary>
	/// Clears the wall flag for the side the wall was on, so walking that way is allowed again.
	/// </summary>
	void OnCollisionExit2D (Collision2D collision) {
		if (collision.gameObject.name == "wall") {
			if (collision.gameObject.transform.position.x < this.transform.position.x) {
				this.wallLeft = false;
			}
		}

		if (collision.gameObject.name == "wall") {
			if (collision.gameObject.transform.position.x > this.transform.position.x) {
				this.wallRight = false;
			}
		}
	}

	void OnTriggerEnter2D (Collider2D coll) {

		if (coll.gameObject.tag == "remove_by_detective") {
			coll.gameObject.GetComponent<RemoveDetectivePoint> ().openDoors ();
		}

		// The sensor area entered becomes the area used by the touch and sight checks.
		if (coll.gameObject.tag == "Sensors") {
			sensor = coll.gameObject.GetComponent<EnemiesSensorScript> ();
		}

		// While route points remain, only a lift matching the next point makes the enemy wait for
		// the hero inside it. After the route is finished, any occupied lift does.
		if (currentPoint <= checkPoints.Count) {
			if (coll.gameObject.tag == "Elevators" && checkPoints[currentPoint - 1] == coll.gameObject.name && coll.gameObject.GetComponent<ElevatorScript>().someOneInLift == "bob" && currentAction != "waitForElevator" && currentAction != "liftIn" && currentAction != "readyToElevate") {
				stopWalk ();
				currentAction = "waitForElevator";
			}
		} else {
			if (coll.gameObject.tag == "Elevators" && coll.gameObject.GetComponent<ElevatorScript>().someOneInLift == "bob" && currentAction != "waitForElevator" && currentAction != "liftIn" && currentAction != "readyToElevate") {
				stopWalk ();
				currentAction = "waitForElevator";
			}
		}
	}

	/// <summary>
	/// Each frame inside a stair or lift, whereBobToGo and direction are taken from it, so the exit
	/// side decides the next walk.
	/// </summary>
	void OnTriggerStay2D(Collider2D coll) {

		if (coll.gameObject.tag == "Stairs") {
			objectNearDetective = coll.gameObject;
			if (rewind) {
				this.whereBobToGo = objectNearDetective.GetComponent<StairsScript> ().whereToExit;
			} else {
				this.whereBobToGo = objectNearDetective.GetComponent<StairsScript> ().whereBobToGo;
			}
			direction = this.whereBobToGo;
			// Enters only the next stair on the route and only if it is free. setBusy(true) stops
			// a second user until startWalk frees it.
			if (currentPoint <= checkPoints.Count && !objectNearDetective.GetComponent<StairsScript> ().isBusy && checkPoints[currentPoint - 1] == coll.gameObject.name) {
				stairExitCoor = objectNearDetective.GetComponent<StairsScript> ().exitStair.position;
				objectNearDetectiveName = coll.gameObject.tag;
				stairGoIn = objectNearDetective.GetComponent<StairsScript>();
				stairGoIn.setBusy (true);

				stopWalk ();

				// Stairs advance the route on entry. Lifts advance it later, in SwitchAnim.
				currentPoint++;
				if (stairExitCoor.y < transform.position.y) {
					this.whereToGo = "down";
					enemySprite.sortingLayerName = "background";
					enemySprite.sortingOrder = 0;
				} else {
					this.whereToGo = "up";
				}
				transform.position = new Vector3 (stairExitCoor.x, transform.position.y, 1);
				body.simulated = false;
				currentAction = "goStairIn";
				enemyAnim.AnimationName = "anim _door_in";
				animationTimer = 0.4f;
				isAnimation = true;
			}
		}

		// if it is elevator
		if (coll.gameObject.tag == "Elevators") {
			objectNearDetective = coll.gameObject;
			if (rewind) {
				this.whereBobToGo = objectNearDetective.GetComponent<ElevatorScript> ().whereToExit;
			} else {
				this.whereBobToGo = objectNearDetective.GetComponent<ElevatorScript> ().whereBobToGo;
			}
			direction = this.whereBobToGo;
			// Takes the lift only when it is empty and is the next route point. A waiting enemy
			// already ran stopWalk, so it is not flipped again.
			if (currentPoint <= checkPoints.Count && objectNearDetective.GetComponent<ElevatorScript> ().someOneInLift == "none" &&  checkPoints[currentPoint - 1] == coll.gameObject.name) {
				liftGoIn = objectNearDetective.GetComponent<ElevatorScript> ();
				stairExitCoor = liftGoIn.exitLift.position;
				liftGoIn.OpenDoors ();
				objectNearDetectiveName = coll.gameObject.tag;
				liftGoIn.setBusy ("detective");
				if (currentAction != "waitForElevator") {
					stopWalk ();
				}

				if (stairExitCoor.y < transform.position.y) {
					this.whereToGo = "down";
				} else {
					this.whereToGo = "up";
				}
				transform.position = new Vector3 (stairExitCoor.x, transform.position.y, transform.position.z);
				// Doors get 0.3 s to open, and then SwitchAnim moves the enemy into the lift.
				currentAction = "waitForLiftDoors";

				animationTimer = 0.3f;
				isAnimation = true;
			}
		}

	}

	/// <summary>
	/// Closes the doors and waits 0.6 s before FixedUpdate starts the ride.
	/// </summary>
	private void readyToElevate () {
		liftGoIn.gameObject.GetComponent<ElevatorScript> ().CloseDoors ("detective");
		currentAction = "readyToElevate";
		enemyAnim.AnimationName = "anim _idle";
		timerWaitForLiftDoors = 0.6f;
	}

	void OnTriggerExit2D(Collider2D coll) {
		if (coll.gameObject.tag == "Stairs") {
			this.objectNearDetective = null;
			objectNearDetectiveName = "none";
		}
		// Doors are closed only when the enemy walks past a lift, not while it is using one.
		if ((coll.gameObject.tag == "Elevators") && currentAction == "walk") {
			Debug.Log ("закрываем лифт детектив");
			coll.gameObject.GetComponent<ElevatorScript> ().CloseDoors("detective");
			this.objectNearDetective = null;
			objectNearDetectiveName = "none";
		}

	}

	/// <summary>
	/// A name is added only if CheckSameStair allows it.
	/// </summary>
	public void addCheckPoint (string pointName) {
		if (CheckSameStair (pointName)) {
			checkPoints.Add (pointName);
		}
	}

	/// <summary>
	/// Starts the countdown. Speed is reset to 0.6, then each active bonus subtracts 0.6 times the
	/// coefficient, for example 0.6 - 0.15 - 0.15 = 0.3 with a coefficient of 0.25 and both
	/// bonuses.
	/// </summary>
	public void GetReady () {
		currentAction = "ready";
		hideTimerText.ShowAlarmBar ();
		hideTimerText.setScaleSpeedDigits (hideStopTime);

		this.enemySpeed = 0.6f;
		if (GlobalGameSettings.SharedInstance.checkTrophyInSlots (13)) {
			this.enemySpeed -= 0.6f * GlobalGameSettings.SharedInstance.detectiveSpeedSpeedCoef;
		}
		if (GlobalGameSettings.SharedInstance.skin12IndianDetectiveSpeed) {
			this.enemySpeed -= 0.6f * GlobalGameSettings.SharedInstance.detectiveSpeedSpeedCoef;
		}
	}

	/// <summary>
	/// "stop" matches none of the state branches, so the enemy stands still. The touch check does
	/// not look at currentAction.
	/// </summary>
	public void detectiveStop () {
		hideTimerText.HideAlarmBar ();
		this.enemySpeed = 0f;
		currentAction = "stop";
		enemyAnim.AnimationName = "anim _idle";	
		resetAction ();
	}

	/// <summary>
	/// Compares the last character of the new name with that of the last stored name. For example,
	/// adding "lift3" after "stair3" removes "stair3" and adds nothing. With an empty list the name
	/// is always accepted.
	/// </summary>
	bool CheckSameStair (string pointName)
	{
		string lastPoint;
		if (this.checkPoints.Count == 0) {
			return true;			
		} else {
			lastPoint = this.checkPoints [this.checkPoints.Count - 1];
		}
		if (lastPoint [lastPoint.Length - 1] == pointName [pointName.Length - 1]) {
			this.checkPoints.RemoveAt (this.checkPoints.Count - 1);
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Puts the enemy back to the hidden pre-countdown state: it is placed off screen, a lift ride
	/// under way is ended and it is drawn on the hero layer again, the saved setup and route are
	/// restored, and the appear animation is frozen until prepareToFall starts it.
	/// </summary>
	public void restartDetective () {
		detectiveShadow.position = new Vector2 (0f, 10f);
		hideTimerText.HideAlarmBar ();
		this.transform.localPosition = new Vector3 (-4.2f, 20f, 0f);
		hideStopTime = startHideStopTime;
		direction = startDirection;
		whereBobToGo = startWhereBobToGo;
		sensor = startSensor;
		// The route is rebuilt from the saved copy, undoing any addCheckPoint changes.
		checkPoints.Clear ();
		for (int i = 0; i < startCheckPoints.Count; i++) {
			checkPoints.Add (startCheckPoints[i]);
		}

		enemyAnim.AnimationName = "anim _appear";
		// timeScale 0 holds the appear animation until prepareToFall sets it back to 1.
		enemyAnim.timeScale = 0f;
		warningSprite.sortingLayerName = "Default";
		warningSprite.sortingOrder = -10;
		alertSprite.sortingLayerName = "Default";
		alertSprite.sortingOrder = -10;

		currentPoint = 1;
		idleTimer = idleStopTime;
		hideTimer = hideStopTime;

		mSec = 0f;
		mSec2 = 0f;
		mSec3 = 0f;
		mlSec = 99;

		Sec = Mathf.FloorToInt (hideStopTime);

		currentAction = "hide";
		see = "front";

		isElevated = false;
		// Undoes the kinematic flag from a lift ride. Turning simulation off keeps the touch check
		// off until the next drop.
		body.isKinematic = false;
		body.simulated = false;
		enemySprite.sortingLayerName = "hero";
		enemySprite.sortingOrder = -1;
	}

	/// <summary>
	/// Called when animationTimer runs out, and chooses the next state from the current one. States
	/// that start another timed step set isAnimation again.
	/// </summary>
	private void SwitchAnim () {

		if (currentAction == "warning") {
			// Still seeing the hero after the warning leads to palert for 0.2 s, then to alert if
			// the hero is still there.
			if (sensor.bobHereForDetective) {
				currentAction = "palert";
				animationTimer = 0.2f;
				isAnimation = true;
				warningSprite.sortingLayerName = "Default";
				warningSprite.sortingOrder = -10;
			} else {
				currentAction = "stay";
				enemyAnim.AnimationName = "anim _idle";	
				resetAction ();
				warningSprite.sortingLayerName = "Default";
				warningSprite.sortingOrder = -10;
			}
		} else if (currentAction == "palert") {
			if (sensor.bobHereForDetective) {
				currentAction = "alert";
				enemyAnim.AnimationName = "anim _warning_red";
				// Setting gameover also stops the touch check in Update from firing a second
				// alert.
				GlobalGameSettings.SharedInstance.gameover = true;
				bob.GetComponent<BobScript> ().detectiveCatch = true;
				GetComponent<AudioSource> ().PlayOneShot (radioSound);
				alertSprite.sortingLayerName = "screens";
				alertSprite.sortingOrder = 6;
				enemySprite.sortingLayerName = "hero";
				enemySprite.sortingOrder = 2;
			} else {
				currentAction = "stay";
				enemyAnim.AnimationName = "anim _idle";	
				resetAction ();
				warningSprite.sortingLayerName = "Default";
				warningSprite.sortingOrder = -10;
			}
		} else if (currentAction == "goStairIn") {
			// Placed 0.45 below the exit for the door-out animation.
			transform.position = new Vector3 (stairExitCoor.x, stairExitCoor.y - 0.45f, 1);
			currentAction = "goStairOut";
			enemyAnim.AnimationName = "anim _door_out";
			animationTimer = 0.4f;
			isAnimation = true;
		} else if (currentAction == "goStairOut") {
			// Physics comes back only once the enemy is fully out of the stair.
			body.simulated = true;
			enemySprite.sortingLayerName = "hero";
			enemySprite.sortingOrder = -1;
			currentAction = "stay";
			enemyAnim.AnimationName = "anim _idle";
		} else if (currentAction == "waitForLiftDoors") {
			currentAction = "liftIn";
			enemySprite.sortingLayerName = "background";
			enemySprite.sortingOrder = -1;
			enemyAnim.skeleton.FlipX = false;
			// Kinematic for the ride, which keeps the touch check off until liftOut ends.
			body.isKinematic = true;
			transform.position = new Vector3 (stairExitCoor.x, transform.position.y + 0.15f, 1);
			enemyAnim.AnimationName = "anim _door_in";
			animationTimer = 0.4f;
			isAnimation = true;
			currentPoint++;
		} else if (currentAction == "liftIn") {
			readyToElevate ();
		} else if (currentAction == "liftOut") {
			body.isKinematic = false;
			enemySprite.sortingLayerName = "hero";
			enemySprite.sortingOrder = -1;
			currentAction = "stay";

			enemyAnim.AnimationName = "anim _idle";
		} else if (currentAction == "fallDown") {
			// After the 1.4 s drop, the enemy begins walking.
			startWalk ();
		} else if (currentAction == "prepareToFall") {
			body.simulated = true;
			enemyAnim.loop = true;
			enemyAnim.timeScale = 1;
			currentAction = "fallDown";
			enemyAnim.AnimationName = "anim _appear";
			animationTimer = 1.4f;
			isAnimation = true;
			GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript> ().playSound ("detectiveIncomingSound");
			// Falls from the saved start spot with physics on.
			this.transform.localPosition = startPosition;
		}
	}
}
