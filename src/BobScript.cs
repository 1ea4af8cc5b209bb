/*
 * Drives the player character Bob in a side-scrolling stealth level. It reads arrow, up and number
 * keys, or a tap target under mobile control, moves Bob, and runs a string state machine in
 * currentAction. That state machine sequences Spine animations through animationTimer and
 * SwitchAnim. Trigger callbacks keep objectNearBob and objectNearBobName pointing at whatever Bob
 * stands beside, and goUp acts on that pair while the up key is held. Once gotAlert starts
 * recording, interactions are appended to three parallel checkpoint lists. After a game over,
 * startRewind begins a timed rewind in Update that undoes those events, returns Bob to the first
 * checkpoint and restores money, timer, gadgets and stash count.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

/// <summary>
/// Unity calls Start once, Update every frame for input and animation timing, FixedUpdate every
/// physics step for movement, and the 2D collision and trigger callbacks when Bob's colliders meet
/// level objects. Much state is shared with other scripts through
/// GlobalGameSettings.SharedInstance, such as gadgetSlots, the suit flags and gameover.
/// </summary>
public class BobScript : MonoBehaviour {

	private ScreensInput screen;

	/// <summary>
	/// Tap target used under mobile control: newCross reads its x to choose a direction, and
	/// FixedUpdate stops Bob and hides it once he is within 0.2 units of it.
	/// </summary>
	private Transform cross;
	//bob speed
	private float bobSpeed = 1.6f; 
	// Для лифта
	private  float elevatorSpeed = 1.2f; 
	//Плавное исчезновение боба
	private float showSpeed = 0.004f;

	//таймер бездействия
	private float idleStopTime = 7.5f;
	/// <summary>
	/// The name of the footstep event.
	/// </summary>
	[SpineEvent]
	public string footstepEventName;
	/// <summary>
	/// checkPointsVec, thisEvent and thisEventTags are parallel lists, so entry i in each holds
	/// Bob's position, the object touched and its tag for one recorded event. gotAlert,
	/// writeEventForRewind and interactWithEnemy append to all three together, and CheckSameStair
	/// and CheckSameElevator remove from all three together. The first entry recorded is
	/// gotAlert's, with a null object and the tag stop.
	/// </summary>
	public List<Vector2> checkPointsVec = new List<Vector2>();
	public List<GameObject> thisEvent = new List<GameObject>();
	public List<string> thisEventTags = new List<string>();
	/// <summary>
	/// Index of the last entry in the checkpoint lists. It is kept equal to their count minus one,
	/// so -1 means nothing has been recorded. The rewind loop in Update walks indices 0 through
	/// this value.
	/// </summary>
	public int checkpointPos = -1;

	//used gadgets for rewind
	private int [] usedGadgetSlot = new int[3];
	/// <summary>
	/// Per slot, the gadget value last used since recording began; restoreUsedGadgetsRewind writes
	/// the nonzero entries back into gadgetSlots when a rewind ends. usedGadgetSlot just above
	/// records the same over the whole level and feeds restoreUsedGadgets.
	/// </summary>
	private int [] usedGadgetSlotRecon = new int[3];
	//rewind speed
	private float recRate = 1.0f;
	
	/// <summary>
	/// Seconds of scaled game time between rewind frames. With screenshotCount starting at 20, the
	/// rewind lasts 20 × 0.042 = 0.84 s of game time, or about 0.76 s of real time at the 1.1 time
	/// scale set by startRewind.
	/// </summary>
	private float playRate = 0.042f;
	
	private List<Sprite> bobSprites = new List<Sprite> ();
	private List<Vector3> bobPositions = new List<Vector3> ();

	/// <summary>
	/// Holds either left or right. goLeft, goRight and newCross set it; wall stops, walking, the
	/// direction passed to stairs and lifts, checkGuardPosition and the shocker layout read it.
	/// </summary>
	private string lastDirection;

	//Преграждает вход.
	public bool wallLeft;
	/// <summary>
	/// wallLeft and wallRight are set when Bob touches a Sidedoor on that side and cleared when
	/// contact ends. While one is set, FixedUpdate does not move Bob that way and goLeft or goRight
	/// drops him back to standing.
	/// </summary>
	public bool wallRight;
	
	//Невидим
	public bool bobInShadow;
	/// <summary>
	/// Set when a rewind starts and by the skin17Splinter walk into shadow. Stair exit, kicks,
	/// shocks, leaving a shadow while walking and the end of a rewind clear it.
	/// </summary>
	public bool bobFinish;
	/// <summary>
	/// Set when Bob enters the endLevel trigger; it is not read in this class.
	/// </summary>
	public bool endLevel;
	//Спрайты и анимация
	private SkeletonAnimation playerAnim;
	/// <summary>
	/// Renderer of Bob's skeleton; its sorting layer is switched to put him in front of or behind
	/// doors, lifts and enemies for each action.
	/// </summary>
	private MeshRenderer bobSprite;

	/// <summary>
	/// The interactive object in reach. objectNearBobName is usually its tag, but for the exit it
	/// is the object's name, and goUp branches on that name. removeObjectNearBob sets the name to
	/// none.
	/// </summary>
	public GameObject objectNearBob;
	public string objectNearBobName;
	/// <summary>
	/// Camera place Bob is within 0.4 units of; the photo gadget needs it. lastCameraWas keeps the
	/// last one, so a finished photo still finds its camera after Bob has left the trigger.
	/// </summary>
	public GameObject cameraNearBob;
	private GameObject lastCameraWas = null;

	/// <summary>
	/// Lift being used, taken in OnTriggerStay2D only while the lift has no one inside. Its
	/// exitLift supplies stairExitCoor, and setBusy, EndLoop and the door calls go through it
	/// during a ride.
	/// </summary>
	private ElevatorScript liftGoIn;
	private StairsScript stairGoIn;

	/// <summary>
	/// Object named Body found in OnTriggerStay2D, or the enemy hit in OnTriggerEnter2D. The box
	/// gadget renames it to BoxCover when its animation ends.
	/// </summary>
	private GameObject enemyNearBob;
	private string enemyNearBobName;
	/// <summary>
	/// Shadows trigger Bob is inside. shadowNearBobName is its tag or none, and FixedUpdate starts
	/// hiding when Bob stands still while it reads Shadows.
	/// </summary>
	public GameObject shadowNearBob;
	public string shadowNearBobName;
	
	//Rigid body Боба
	private Rigidbody2D body;

	/// <summary>
	/// World position of the exit of the stair or lift in reach. It decides whereToGo and the spot
	/// where Bob comes out.
	/// </summary>
	private Vector3 stairExitCoor;
	/// <summary>
	/// True while a lift ride runs: FixedUpdate moves bobShadow toward stairExitCoor until it
	/// arrives.
	/// </summary>
	private bool isElevated;
	private Transform bobInElev;
	private Transform bobShadow;
	/// <summary>
	/// Counts down 0.6 s of door time in the readyToElevate and readyToLiftOut states.
	/// </summary>
	private float timerWaitForLiftDoors;
	
	//Флаг работы, ходьба сейчас или нет
	public bool isBusy;
	private bool leftKey;
	private bool rightKey;
	/// <summary>
	/// FixedUpdate calls goUp on every physics step while this is set. Branches that must run only
	/// once therefore clear it or make Bob busy, while the trophy and alert searches rely on it
	/// staying held.
	/// </summary>
	public bool upKey;
	/// <summary>
	/// Current state, compared by exact text in Update, FixedUpdate, goUp and SwitchAnim; a value
	/// that matches no branch leaves Bob in that state.
	/// </summary>
	public string currentAction;
	/// <summary>
	/// Set to down when the exit is lower than Bob, otherwise up. It picks the drift of the stair
	/// entry and the direction of the lift ride.
	/// </summary>
	public  string whereToGo;
	/// <summary>
	/// bobKick, bobShocker and bobPhoto are public flags. They are set at the hit moment of a kick
	/// or shock, 0.4 s into the long shocker, and when a photo finishes. The code here clears them
	/// in interactWithEnemy, in the shocker2 end step and in cameraOff.
	/// </summary>
	public bool bobKick;
	public bool bobShocker;
	public bool bobPhoto;

	/// <summary>
	/// endLevel object seen in OnTriggerStay2D; SwitchAnim closes it when bobGoToExit ends.
	/// </summary>
	private GameObject exitDoor;

	private DetectiveScript detective;
	/// <summary>
	/// Set by gotAlert. From then on, every stair or lift entry reports the object's name to the
	/// detective.
	/// </summary>
	private bool targetReach;

	/// <summary>
	/// Seconds left in the current timed animation. Update counts it down only while isAnimation is
	/// true and calls SwitchAnim once it reaches zero.
	/// </summary>
	private float animationTimer;
	private bool isAnimation;	
	/// <summary>
	/// Counts down from idleStopTime while Bob stands in plain view; any key press refills it.
	/// </summary>
	private float idleTimer;
	private BobIconsScript bobIcons;
	private LevelTargetScript levelTarget;
	private LevelAlertScript levelAlert;
	/// <summary>
	/// When false, Start leaves Bob busy with physics off. The bobLiftOut step started by
	/// startDoorOut frees him when it ends in SwitchAnim.
	/// </summary>
	public  bool noStartDoor;

	//player money counter icon near bob
	private int moneyNear;
	/// <summary>
	/// moneyNear is the amount in the money object in reach, and -1 means none. lastMoneyNear keeps
	/// the last amount seen so goUp can restore it when Bob acts from the shadow.
	/// </summary>
	private int lastMoneyNear;

	//Screens
	private GameObject note;
	private GameObject computer;
	private GameObject codePanel;
	/// <summary>
	/// Holds whichever screen or effect was spawned last: padlock, wires, hacker kit, flying money
	/// or flying trophy.
	/// </summary>
	private GameObject padlock;
	
	//Sounds
	public AudioClip searchSound;
	public AudioClip stepsSound;
	public AudioClip bobPunch;
	public AudioClip bobShock;
	public AudioClip blinkSound;
	public AudioClip shockerShot;
	public AudioClip levelComplete;

	//Shocker
	private SkeletonAnimation shockerAnim;
	private MeshRenderer shockerLine;
	private Transform shockerMask;
	private float enemyDistance;
	/// <summary>
	/// Makes the game-over block in Update run once per game over; restoreBobStateBeforeAlert
	/// clears it.
	/// </summary>
	private bool bobCatched;
	
	
	//Recon
	public bool recOn;
	/// <summary>
	/// True while the rewind countdown runs in Update. It mirrors walk facing in goLeft and goRight
	/// and makes padlock triggers ignored.
	/// </summary>
	public bool rewind;
	/// <summary>
	/// moneyBeforeRecon and timeBeforeRecon are taken in gotAlert and written back by
	/// restoreBobStateBeforeAlert.
	/// </summary>
	private int moneyBeforeRecon;
	private int timeBeforeRecon;
	private MeshRenderer RewindNoise;
	private SkeletonAnimation RewindNoiseAnim;


	//GameTips
	private TipsMachineScript TipsMachine;
	/// <summary>
	/// ShowTip triggers set this, and goUp, the gadget code and the enemy code hide a tip only when
	/// it matches the number tied to that step. It starts at -1.
	/// </summary>
	private int currentTipNumber;
	//bool detector
	public bool detectiveCatch;

	private string stairNameGoIn;
	private string elevatorNameGoIn;
	
	//screenshot rewind
	private ScreenCapture MakeScreenShot;
	/// <summary>
	/// Frames left in the rewind; startRewind sets it to 20 and Update takes one off every playRate
	/// seconds.
	/// </summary>
	private int screenshotCount;
	/// <summary>
	/// Captured once at game over, then turned into a sprite on RewindScreen by startRewind.
	/// </summary>
	private Texture2D endGameScreenshot;
	private SpriteRenderer RewindScreen;
	private float rewindTimer;

	private Camera MainCamera;

	/// <summary>
	/// Money objects picked up. collected_stash_beforeAlert is its value at gotAlert, restored when
	/// a rewind ends.
	/// </summary>
	private int collected_stash;
	private int collected_stash_beforeAlert;
	
	// Use this for initialization
	void Start () {
		collected_stash = 0;
		collected_stash_beforeAlert = 0;
		// Total of Money-tagged objects at load; the win step logs it beside collected_stash.
		GlobalGameSettings.SharedInstance.hidden_stash = GameObject.FindGameObjectsWithTag ("Money").Length;
		currentAction = "bobStay";
		lastDirection = "left";
		// Scene objects are found by exact name. If one is missing, Find returns null and the
		// chained member access throws.
		cross = GameObject.Find ("Cross").transform;
		playerAnim = gameObject.GetComponent<SkeletonAnimation>();
		bobSprite = playerAnim.gameObject.GetComponent<MeshRenderer> ();

		MainCamera = GameObject.Find ("MainCamera").GetComponent<Camera>();
		
		body = GameObject.Find("BobHero").GetComponent<Rigidbody2D>();

		bobInElev = GameObject.Find("bobInLift").transform;
		bobShadow = GameObject.Find("bobShadow").transform;

		bobIcons = GameObject.Find ("BobIcons").GetComponent<BobIconsScript>();
		levelTarget = GameObject.Find ("levelTarget").GetComponent<LevelTargetScript>();
		levelAlert = GameObject.Find ("alertDoor").GetComponent<LevelAlertScript>();
		detective = GameObject.Find ("Detective").GetComponent<DetectiveScript>();

		shockerAnim = GameObject.Find ("ShockerLine").GetComponent<SkeletonAnimation>();
		shockerLine = GameObject.Find ("ShockerLine").GetComponent<MeshRenderer>();
		shockerMask = GameObject.Find ("ShockerMask").transform;

		RewindNoise = GameObject.Find ("RewindNoise").GetComponent<MeshRenderer>();
		RewindNoiseAnim =  GameObject.Find ("RewindNoise").GetComponent<SkeletonAnimation>();
		// The noise animation stays frozen until startRewind runs it at speed 2.
		RewindNoiseAnim.timeScale = 0.0f;
		
		// TipsMachine is looked up only in these levels and stays null in all others.
		if(
			Application.loadedLevelName == "Level0" ||
			Application.loadedLevelName == "France2" ||
			Application.loadedLevelName == "France4" ||
			Application.loadedLevelName == "France5" ||
			Application.loadedLevelName == "France7" ||
			Application.loadedLevelName == "France10" ||
			Application.loadedLevelName == "France11")
			TipsMachine = GameObject.Find ("TipsMachine").GetComponent<TipsMachineScript>();
		leftKey = false;
		rightKey = false;
		upKey = false;
		
		if (noStartDoor) {
			isBusy = false;
		} else {
			isBusy = true;
			// Unless noStartDoor is set, Bob starts busy with his body out of the physics
			// simulation.
			body.simulated = false;
		}

		bobInElev.position = transform.position;
		
		bobKick = false;
		bobShocker = false;
		bobPhoto = false;
		targetReach = false;
		// Setting a different name first makes the idle assignment a real change of name, so the
		// idle loop starts afresh.
		playerAnim.AnimationName = "anim_walk_side";
		playerAnim.AnimationName = "anim_idle1";
		// Bob gets the full 7.5 s before the first idle fidget.
		idleTimer = idleStopTime;
		GlobalGameSettings.SharedInstance.levelMoney = 0;
		// -1 marks that no money object is in reach.
		moneyNear = -1;
		GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen = false;

		// changeSkin resets bobSpeed and the suit flags before applying the skin's bonus, so it
		// has to run before setTrophyEffect or it would wipe the trophy boost. Example: skin2 with
		// trophy 1 gives 1.6 → 1.68 → 1.764.
		changeSkin (GlobalGameSettings.SharedInstance.currentBobGameCostume);
		changeHat (GlobalGameSettings.SharedInstance.currentBobGameCostume);
		setTrophyEffect();


		// Source of the game-over screenshot used by the rewind.
		MakeScreenShot = GameObject.Find ("MakeScreenShot").GetComponent<ScreenCapture> ();
		RewindScreen = GameObject.Find ("RewindScreen").GetComponent<SpriteRenderer>();
			
		// Scales RewindScreen to fill the camera view. A screen-sized sprite at 100 pixels per
		// unit is pixelHeight/100 units tall, so the scale is the view size over that. Example: a
		// view 10 units high on 1080 pixels gives 10 / 10.8 ≈ 0.93.
		Vector2 bottomLeft = MainCamera.ScreenToWorldPoint(Vector2.zero);
		Vector2 topRight = MainCamera.ScreenToWorldPoint(new Vector2(MainCamera.pixelWidth, MainCamera.pixelHeight));
		float scaleY = (topRight.y - bottomLeft.y)/(MainCamera.pixelHeight/100.0f);
		float scaleX = (topRight.x - bottomLeft.x)/(MainCamera.pixelWidth/100.0f);
		RewindScreen.transform.localScale = new Vector3(scaleX, scaleY, 1.0f);
		currentTipNumber = -1;
	}
	// Update is called once per frame
	void Update () {	
		// Runs once per game over thanks to bobCatched. It takes the screenshot for the rewind,
		// drops all key flags and physics, stops footsteps and switches to the fear pose.
		if (GlobalGameSettings.SharedInstance.gameover && !bobCatched) {
			cross.GetComponent<CrossScript>().hideCross();

			endGameScreenshot = MakeScreenShot.GetScreenshot (CaptureMethod.RenderToTex_Synch, 0);
			bobCatched = true;
			isBusy = true;
			isAnimation = false;
			this.GetComponent<AudioSource>().Stop();
			leftKey = false;
			rightKey = false;
			upKey = false;

			// An unfinished alert door search is reset.
			if (levelAlert.isProgress) {
				levelAlert.resetProgress ();
			}

			body.simulated = false;
			currentAction = "bobFear";
			playerAnim.AnimationName = "anim_afraid";
			bobSprite.sortingLayerName = "hero";
			bobSprite.sortingOrder = 0;
			GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobBustedSound");
		} else {	
			
			// Timed animations advance on frame time here, while movement advances in FixedUpdate.
			if (isAnimation) {
				animationTimer -= Time.deltaTime;

				// The long shocker runs 1.3 s. The hit flag turns on once 0.4 s have passed (timer
				// below 0.9), and the line drops behind everything at 1.0 s (timer below 0.3).
				if (currentAction == "shocker2" && !bobShocker && animationTimer < 0.9f) {
					enemyDistance = 0.0f;
					bobShocker = true;
				}
				
				if (currentAction == "shocker2" && animationTimer < 0.3f) {
					shockerLine.sortingLayerName = "Default";
					shockerLine.sortingOrder = -10;
				}
				
				// SwitchAnim picks the next state, and many states set a new timer there. Example
				// chain: bobKick 0.3 s → bobPush 0.25 s → bobStay.
				if (animationTimer <= 0) {
					isAnimation = false;
					SwitchAnim();
				}
			}

			// The != bobIdle test is covered by == bobStay, so the countdown runs only while Bob
			// stands in plain view.
			if (!bobInShadow && currentAction != "bobIdle" && currentAction == "bobStay") {
				idleTimer -= Time.deltaTime;
			}

			// After 7.5 s of standing, an even chance picks idle2 for 2.6 s or idle3 for 1.6 s.
			// SwitchAnim then returns bobIdle to bobStay.
			if (idleTimer <= 0 ) {
				idleTimer = idleStopTime;
				if (Random.Range(0.0f, 1.0f) < 0.5f) {
					currentAction = "bobIdle";
					animationTimer = 2.6f;
					isAnimation = true;
					playerAnim.AnimationName = "anim_idle2";
				} else {
					currentAction = "bobIdle";
					animationTimer = 1.6f;
					isAnimation = true;
					playerAnim.AnimationName = "anim_idle3";
				}
			}

			//бобу скучно если вы ничего не нажимаете
			if (Input.anyKeyDown) {
				idleTimer = idleStopTime;
			}

			// Assigning idle1 first makes the back action assignment a change, so a key press
			// restarts it.
			if (Input.anyKeyDown && (playerAnim.AnimationName == "anim_action_back")) {
				playerAnim.AnimationName = "anim_idle1";
				playerAnim.AnimationName = "anim_action_back";
			}

			// Any key during a side action, except a money pickup, restarts it as actionSide for
			// 0.5 s, after which SwitchAnim switches to action_side2. actionSide also blocks arrow
			// input below.
			if ( Input.anyKeyDown && (playerAnim.AnimationName == "anim_action_side" || playerAnim.AnimationName == "anim_action_side2")) {
				if (currentAction != "bobGetMoney") {
					playerAnim.AnimationName = "anim_idle1";
					playerAnim.AnimationName = "anim_action_side";
					currentAction = "actionSide";
					animationTimer = 0.5f;
					isAnimation = true;
				}
			}

			// Rewind frames are counted on scaled time, so the 1.1 time scale shortens the real
			// duration.
			if (rewind) {
				rewindTimer += Time.deltaTime;
				if (rewindTimer >= playRate) {
					screenshotCount--;
					rewindTimer = 0;
					if (screenshotCount <= 0) {//Окончание перемотки времени
						rewind = false;

						// Undoes every recorded event from index 0 up, dispatching on its tag. The
						// first entry's tag, stop, matches none of these cases.
						for (int i = 0; i <= checkpointPos; i++) {
							Debug.Log("thisEventTags[i] " + thisEventTags[i]);
							// A camera disabled by the photo gadget comes back online.
							if (thisEventTags[i] == "Cameras") {
								GameObject camera = thisEvent[i].GetComponent<CameraPlaceScript>().camera;
								camera.GetComponent<CameraScript>().cameraOnline();
							}
							// A hacked door is closed again.
							if (thisEventTags[i] == "HackerDoors") {
								thisEvent[i].GetComponent<DoorScript>().closeDoor();
							}
							// Padlocks are looked up again by name instead of through the stored
							// reference, and their side door is shut.
							if (thisEventTags[i] == "Padlocks") {
								GameObject.Find(thisEvent[i].name).GetComponent<PadScript>().closeSidedoor();
							}
							if (thisEventTags[i] == "Electrics") {
								thisEvent[i].GetComponent<PanelScript>().backMessage();
							}
							// A used code panel gets its message reset, and the door it names is
							// closed.
							if (thisEventTags[i] == "CodePanels") {
								thisEvent[i].GetComponent<PanelScript>().backMessage();
								GameObject.Find(thisEvent[i].GetComponent<PanelScript>().doorName).GetComponent<DoorScript>().closeDoor();
							}
							// Money taken while recording was only retagged Untagged, so restoring
							// the Money tag makes it collectable again.
							if (thisEventTags[i] == "Money") {
								thisEvent[i].tag = thisEventTags[i];
							}
							// Robot entries revive their scientist, and enemy entries below revive
							// their enemy.
							if (thisEventTags[i] == "Robot") {
								thisEvent[i].GetComponent<ScientistScript>().resurrectScientist();
							}
							if (thisEventTags[i] == "Enemies") {
								thisEvent[i].GetComponent<EnemyScript>().resurrectEnemy();
							}
							// The trophy object is reactivated and retagged, the flying trophy
							// created in gotTarget, which is named FlyTrophy, is removed, and the
							// exit that gotTarget opened no longer ends the level.
							if (thisEventTags[i] == "Targets") {
								thisEvent[i].SetActive(true);
								thisEvent[i].tag = thisEventTags[i];
								thisEvent[i].GetComponent<LevelTargetScript>().backTimer();
								Destroy(GameObject.Find("FlyTrophy"));
								GameObject.Find("endDoor").tag = "Untagged";
							}
						}
						// Bob goes back to the first checkpoint: 0.15 units left of where he stood
						// when the alert door opened.
						transform.position = checkPointsVec[0];
						restoreBobStateBeforeAlert();
						// The rewind screen object is destroyed once the rewind ends.
						Destroy(GameObject.Find("RewindScreen").gameObject);
						bobIcons.showIcon(12);
						// The alert door becomes the near object again, so holding up restarts its
						// search from here.
						objectNearBob = GameObject.Find("alertDoor").gameObject;
						objectNearBobName = "Alerts";

						// In France13 Bob comes back already hiding, using the same state the
						// shadow trigger starts.
						if(Application.loadedLevelName == "France13"){
							playerAnim.timeScale = 2f;
							currentAction = "bobShadowIn";
							playerAnim.AnimationName = "anim_shadow_in";
							animationTimer = 0.4f;
							isAnimation = true;
							bobInShadow = true;
							body.simulated = false;
						}
					}
				}
			}else{
				// While the padlock screen is shown (the actionSide state that follows showPadlock),
				// arrow and up keys are not taken as new input, but key releases below still clear the flags.
				if (currentAction != "actionSide") {	
					//Если нажали РА:= Лево или Право то начать движение
					if (Input.GetKeyDown(KeyCode.LeftArrow)) {
						// Left is tested first, so if both arrows go down in one frame only left
						// is taken.
						leftKey = true;
						//если есть открытая записка и нажали стрелку на которую запись о данной двери - записка исчезает
						if (currentAction == "showPaper") {
							isBusy = false;
							Destroy(note);	
							currentAction = "bobStay";
							resetAction();
						}
						//если есть открытый экран с панелью и нажали стрелку на которую запись о данной двери - панелька исчезает, только исчезаем
						if (currentAction == "showCodePanel") {
							isBusy = false;
							Destroy(codePanel);
							currentAction = "bobStay";
							resetAction();
						}
						//если есть открытый экран ноута и нажали стрелку на которую запись о данной двери - ноут исчезает
						if (currentAction == "showComputer") {
							isBusy = false;
							Destroy(computer);
							currentAction = "bobStay";
							resetAction();
						}
						
					} else {
						if (Input.GetKeyDown(KeyCode.RightArrow)) {
							rightKey = true;
							//если есть открытая записка и нажали стрелку на которую запись о данной двери - записка исчезает
							if (currentAction == "showPaper") {
								isBusy = false;
								Destroy(note);	
								currentAction = "bobStay";
								resetAction();
							}
							//если есть открытый экран с панелью и нажали стрелку на которую запись о данной двери - панелька исчезает
							if (currentAction == "showCodePanel") {
								isBusy = false;
								Destroy(codePanel);
								currentAction = "bobStay";
								resetAction();
							}
							//если есть открытый экран ноута и нажали стрелку на которую запись о данной двери - ноут исчезает
							if (currentAction == "showComputer") {
								isBusy = false;
								Destroy(computer);
								currentAction = "bobStay";
								resetAction();
							}	
						}
					}
					//Если нажали СТРЕЛКУ ВВЕРХ := ИСПОЛНЕНИЕ, ВХОД
					if (Input.GetKeyDown(KeyCode.UpArrow) && !GlobalGameSettings.SharedInstance.mobileControl)	{
						// Under mobileControl the keyboard neither sets nor clears upKey.
						upKey = true;
					}
					//alerts text process animation
					if (Input.GetKeyUp(KeyCode.UpArrow) && (objectNearBobName == "Alerts")) {
						bobIcons.showIcon(1);
					}
				}
				if (Input.GetKeyUp(KeyCode.LeftArrow)) {
					leftKey = false;
					
				} else {
					if (Input.GetKeyUp(KeyCode.RightArrow)) {
						rightKey = false;
						
					}
				}

				if (Input.GetKeyUp(KeyCode.UpArrow)) {
					if (!GlobalGameSettings.SharedInstance.mobileControl)
						upKey = false;

					// Letting go of up stops the search sound that the back action plays.
					if (playerAnim.AnimationName == "anim_action_back"){
						this.GetComponent<AudioSource>().Stop();
					}
				}
			
				// Выбираем гаджет с гаджет-панели
				if (Input.GetKeyDown (KeyCode.Alpha1)) {
					// && binds tighter than ||, so the slot check applies only to the umbrella
					// case. In bobStay or bobInShadow the slot is passed to useGadgetInSlot
					// whatever it holds, and that method decides what, if anything, happens.
					if (currentAction == "bobStay" || currentAction == "bobInShadow" || currentAction == "umbrella" && GlobalGameSettings.SharedInstance.gadgetSlots[0] == 6) {
						useGadgetInSlot (0);
					}
				}
				
				if (Input.GetKeyDown (KeyCode.Alpha2)) {
					if (currentAction == "bobStay" || currentAction == "bobInShadow" || currentAction == "umbrella" && GlobalGameSettings.SharedInstance.gadgetSlots[1] == 6) {
						useGadgetInSlot(1);
					}
				}
				
				if (Input.GetKeyDown (KeyCode.Alpha3)) {
					if (currentAction == "bobStay" || currentAction == "bobInShadow" || currentAction == "umbrella" && GlobalGameSettings.SharedInstance.gadgetSlots[2] == 6) {
						useGadgetInSlot(2);
					}
				}			
				
			}	
		}	
	}

	
	/// <summary>
	/// Time.deltaTime read here is the fixed step, so walking moves bobSpeed × step per call. At
	/// the default 0.02 s step that is 1.6 × 0.02 = 0.032 units.
	/// </summary>
	void FixedUpdate () {
		//Если нажали СТРЕЛКУ ВВЕРХ := ИСПОЛНЕНИЕ, ВХОД
		if (upKey)	{
			// goUp runs only at normal time scale, so up does nothing while paused or at the 1.1
			// rewind speed. The trophy and alert checks below still run.
			if(Time.timeScale == 1){
				goUp();
			}
			//Обрабатываем цели 2уровня
			if (objectNearBobName == "Targets" && !levelTarget.isProgress) {
				levelTarget.startProgress();
				bobIcons.hideIcon();
				currentAction = "targetProgress";
				playerAnim.AnimationName = "anim_action_back";
				this.GetComponent<AudioSource>().Stop();
				gameObject.GetComponent<AudioSource>().clip = searchSound;
				gameObject.GetComponent<AudioSource>().Play();
			}
			//Обрабатываем базы 3уровня
			if (objectNearBobName == "Alerts" && !levelAlert.isProgress) {
				levelAlert.startProgress();
				bobInShadow = false;
				body.simulated = true;
				
				bobIcons.hideIcon();
				currentAction = "targetProgress";
				playerAnim.AnimationName = "anim_action_back";
				playerAnim.timeScale = 1.0f;
				this.GetComponent<AudioSource>().Stop();
				gameObject.GetComponent<AudioSource>().clip = searchSound;
				gameObject.GetComponent<AudioSource>().Play();
			}
		} else {
			//Не обработали поиск, бросили
			if (objectNearBobName == "Targets" && levelTarget.isProgress) {
				levelTarget.resetProgress();
				currentAction = "bobStay";
				playerAnim.AnimationName = "anim_idle1";
			}	
			//Не обработали поиск, бросили
			if (objectNearBobName == "Alerts" && levelAlert.isProgress) {
				bobIcons.showIcon(12);
				levelAlert.resetProgress();
				currentAction = "bobStay";
				playerAnim.AnimationName = "anim_idle1";
			}
			//Если нажали СТРЕЛКУ ВЛЕВО := ХОДЬБА ВЛЕВО
			if (leftKey) {
				// Walking out of a shadow restores speed, physics and the hero layer before
				// moving.
				if (bobInShadow) {
					playerAnim.timeScale = 1f;
					bobInShadow = false;
					body.simulated = true;
					bobSprite.sortingLayerName = "hero";
					goLeft();
				} else {
					goLeft();
				}
			} else {
				//Если нажали СТРЕЛКУ ВПРАВО := ХОДЬБА ВПРАВО
				if (rightKey) {
					if (bobInShadow) {
						playerAnim.timeScale = 1f;
						bobInShadow = false;
						body.simulated = true;
						bobSprite.sortingLayerName = "hero";
						goRight();
					} else {
						goRight();
					}
				}
			}
		}	
		//Если боб стоит и влево или вправо - двигаемся
		if (currentAction == "bobStay" || currentAction == "bobInShadow" || currentAction == "bobShadowIn" || currentAction == "bobIdle") {
			if (leftKey || rightKey) {
				if (!isBusy) {
					bobInShadow = false;
					body.simulated = true;
					currentAction = "bobWalk";
					playerAnim.timeScale = 1;
					playerAnim.AnimationName = "anim_walk_side";
					gameObject.GetComponent<AudioSource>().Play();
				}
			}
		}
		
		// Releasing both arrows ends a walk and its footsteps.
		if (currentAction == "bobWalk" && !rightKey && !leftKey) {
			this.GetComponent<AudioSource>().Stop();
			currentAction = "bobStay";
			resetAction();
			
		}
		
		// Stopping inside a Shadows trigger starts hiding: the 0.4 s shadow-in plays at double
		// speed. With the body not simulated, Bob's colliders take no part in physics contacts.
		if (currentAction == "bobStay" && !rightKey && !leftKey && shadowNearBobName == "Shadows") {
			playerAnim.timeScale = 2f;
			currentAction = "bobShadowIn";
			playerAnim.AnimationName = "anim_shadow_in";
			animationTimer = 0.4f;
			isAnimation = true;
			bobInShadow = true;
			body.simulated = false;
		}
		
		//Если в лифте закрылись двери - ехать
		if (currentAction == "readyToElevate") {
			timerWaitForLiftDoors -= Time.deltaTime;
			if (timerWaitForLiftDoors <= 0) {
				// bobShadow starts 0.3 above Bob and carries the ride, while Bob's own transform
				// stays put until arrival.
				bobShadow.transform.position = new Vector3 (transform.position.x, transform.position.y+0.3f, transform.position.z);
				isElevated = true;
				currentAction = "elevating";
				
			}
		}

		if (currentAction == "readyToLiftOut") {
			timerWaitForLiftDoors -= Time.deltaTime;
			if (timerWaitForLiftDoors <= 0) {			
				// bobInElev is parked, and the lift is marked empty when Bob steps out.
				bobInElev.position = new Vector2 (0, 10);
				currentAction = "bobLiftOut";
				playerAnim.AnimationName = "anim_lift_out";
				animationTimer = 0.5f;
				isAnimation = true;
				bobSprite.sortingLayerName = "objects";
				bobSprite.sortingOrder = -1;
				liftGoIn.setBusy("none");
				
			}
		}
	

		//Ехать вниз или вверх на лифте
		if (isElevated) {
			if (whereToGo == "down") {
					bobShadow.transform.position = new Vector2(transform.position.x, bobShadow.transform.position.y - elevatorSpeed * Time.deltaTime);
			} else {
					bobShadow.transform.position = new Vector2(transform.position.x, bobShadow.transform.position.y + elevatorSpeed * Time.deltaTime);
			}
			// Arrival happens when shadow y + 0.3 is within 0.1 of the exit y. At 1.2 units per
			// second and a 0.02 s step, the shadow moves 0.024 per step, less than the 0.2-wide
			// window, so it cannot pass over the window; with the trophy boost it is 0.0288 per
			// step.
			if (Mathf.Abs(bobShadow.transform.position.y+0.3f - stairExitCoor.y) < 0.1f) {
				isElevated = false;
				bobSprite.sortingLayerName = "background";
				bobSprite.sortingOrder = -1;
				liftGoIn.EndLoop();
				bobInElev.position = stairExitCoor;
				// Bob is put 0.4 below the exit point with z set to 1, then the exit lift's doors
				// open.
				transform.position = new Vector3(transform.position.x, stairExitCoor.y-0.4f, 1);
				bobShadow.position = new Vector2(0, 10);
				currentAction = "readyToLiftOut";
				timerWaitForLiftDoors = 0.6f;
				this.GetComponent<AudioSource>().PlayOneShot(blinkSound);
				liftGoIn.exitLift.GetComponent<ElevatorScript>().OpenDoors();
			}
		}		
		
		//Если боб идет вправо/влево и не уперся в стенку - бежим
		if (currentAction == "bobWalk") {		
			 // Each direction checks only its own wall, so Bob can always walk away from a wall.
			 if (!wallRight && lastDirection == "right") {
				transform.position = new Vector2(transform.position.x + bobSpeed * Time.deltaTime, transform.position.y);
			}
			 if (!wallLeft && lastDirection == "left") {
				transform.position = new Vector2(transform.position.x - bobSpeed * Time.deltaTime, transform.position.y);
			}
		}
		
		//Боб заходит на лестницу или в лифт
		if ((currentAction == "bobStairIn")) {
			// Stair entry shrinks Bob by 0.004 per step and drifts him 0.005 down or 0.012 up per
			// step. These amounts are per call, not per second.
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - showSpeed, 
			                                              gameObject.transform.localScale.y - showSpeed, 
			                                              1f);
			//перемещение по лестнице		
			if (whereToGo == "down") {
				transform.position = new Vector3(transform.position.x, 
				                                 transform.position.y - 0.005f, 
				                                 transform.position.z);
			} else {
				transform.position = new Vector3(transform.position.x, 
				                                 transform.position.y + 0.012f, 
				                                 transform.position.z);
			}
			
		}
		//Боб заходит на лестницу или в лифт
		if ((currentAction == "bobGoToExit" || currentAction == "bobLiftIn")) {
			// Shrinking stops once scale x drops below zero; from 1 at 0.004 per step that takes
			// about 250 steps.
			if (gameObject.transform.localScale.x >= 0) {
				gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - showSpeed, 
				                                              gameObject.transform.localScale.y - showSpeed, 
				                                              1f);
				transform.position = new Vector3(transform.position.x, 
				                                 transform.position.y + 0.012f, 
				                                 transform.position.z);
			}
		}
		//Боб выходит со второй лестницы
		if (currentAction == "bobStairOut") {
			// Bob grows back while coming out of a stair; SwitchAnim sets the scale to exactly 1
			// when the step ends.
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, 
			                                              gameObject.transform.localScale.y + showSpeed, 
			                                              1f);
			
		}
		//Боб выезжает из лифта
		if (currentAction == "bobLiftOut") {
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, 
			                                              gameObject.transform.localScale.y + showSpeed, 
			                                              1f);
			transform.position = new Vector3(transform.position.x, 
			                                 transform.position.y - 0.012f, 
			                                 transform.position.z);
		}

		if (GlobalGameSettings.SharedInstance.mobileControl) {
			// The tap walk ends once Bob is within 0.2 units of the cross.
			if (Mathf.Abs(transform.position.x - cross.position.x) < 0.2f) {
				leftKey = false;
				rightKey = false;
				cross.GetComponent<CrossScript>().hideCross();
			}
		}
	}
	
	/// <summary>
	/// Acts on objectNearBobName through a run of separate if blocks, not an else chain. Later
	/// blocks therefore see what earlier ones changed, for example the stair branch clears the near
	/// object. Nothing happens while Bob is busy.
	/// </summary>
	public void goUp() {
		if (!isBusy) {
			stopMove();
			if (bobInShadow) {
				// From the shadow the money amount may have been reset to -1, so the last amount
				// seen is used.
				moneyNear = lastMoneyNear;	
			}
			//ЕСЛИ НА ДВЕРИ БОБ ИДЕТ НА ВТОРОЙ ЭТАЖ
			if (objectNearBobName == "Stairs" && !objectNearBob.GetComponent<StairsScript>().isBusy) {
				cameraNearBob = null;
				cameraTipHide();
				if(Application.loadedLevelName == "Level0" && currentTipNumber == 3){
					TipsMachine.HideTip ();
				}

				stairNameGoIn = objectNearBob.GetComponent<StairsScript>().exitStair.name;
				
				bobInShadow = false;
				body.simulated = true;
				stairGoIn.setBusy(true);
				bobInShadow = false;
				upKey = false;
				isBusy = true;
				body.simulated = false;
				
				// The exit being lower than Bob means the shrink drifts downward.
				if (stairExitCoor.y < transform.position.y) {
					whereToGo = "down";
				} else {
					whereToGo = "up";
				}
				currentAction = "bobStairIn";	
				playerAnim.AnimationName = "anim_door_in";
				animationTimer = 0.3f;
				isAnimation = true;
				
				bobSprite.sortingLayerName = "background";
				// Bob is moved to the exit's x and 0.2 higher, on the background layer, before the
				// door-in animation.
				transform.position = new Vector3(stairExitCoor.x, transform.position.y+0.2f, transform.position.z);
				
				// After the alert, each stair used is reported to the detective by name.
				if (targetReach) {
					detective.addCheckPoint(objectNearBob.name);
				}
				this.GetComponent<AudioSource>().Stop();
				removeObjectNearBob(); 
			}	
			
			//ЕСЛИ ЛИФТ - ИДЕМ В ЛИФТ
			if (objectNearBobName == "Elevators" && objectNearBob.GetComponent<ElevatorScript>().someOneInLift == "none") {
				bobInShadow = false;
				body.simulated = true;
				elevatorNameGoIn = objectNearBob.name;
				
				liftGoIn.setBusy("bob");
				upKey = false;
				isBusy = true;
				body.simulated = false;
				
				if (stairExitCoor.y < transform.position.y) {
					whereToGo = "down";
				} else {
					whereToGo = "up";
				}
				
				bobSprite.sortingLayerName = "objects";
				bobSprite.sortingOrder = -1;
				
				currentAction = "bobLiftIn";
				playerAnim.AnimationName = "anim_lift_in";
				animationTimer = 0.5f;
				isAnimation = true;
				playerAnim.skeleton.FlipX = false;
				transform.position = new Vector3(stairExitCoor.x, transform.position.y, transform.position.z);
				playerAnim.skeleton.FlipX = false;
				if (targetReach) {
					detective.addCheckPoint(objectNearBob.name);
				}
				this.GetComponent<AudioSource>().Stop();
			}
			
			//Если выход - идем в дверь
			if (objectNearBobName == "endDoor_remove") {
				upKey = false;
				isBusy = true;
				bobInShadow = true;
				currentAction = "bobYes";
				playerAnim.loop = false;
				playerAnim.AnimationName = "anim_happy";
				animationTimer = 1.5f;
				isAnimation = true;
				transform.position = new Vector3(objectNearBob.transform.position.x, transform.position.y, transform.position.z);
				this.GetComponent<AudioSource>().Stop();
				GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobYesSound");
				this.GetComponent<AudioSource>().PlayOneShot(levelComplete);
			}
			
			//Если экран 1 - читаем записку
			if (objectNearBobName == "Messages") {
				if(Application.loadedLevelName == "Level0"){
					TipsMachine.HideTip ();
				}
				bobInShadow = false;
				body.simulated = true;
				currentAction = "bobActionBack";
				isBusy = true;
				currentAction = "showPaper";
				note = Instantiate(Resources.Load ("Note")
				                   , new Vector3(0,-0.3f,0)
				                   , transform.rotation) as GameObject;
				note.GetComponent<NoteScript>().addDoorCode(objectNearBob.GetComponent<PaperScript>().doorName);
				playerAnim.loop = false;
				playerAnim.AnimationName = "anim_action_back";
				this.GetComponent<AudioSource>().Stop();
				GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("openPaper");
			}
			
			//Если экран 3 - открываем ноут
			if (objectNearBobName == "Computers") {
				bobInShadow = false;
				body.simulated = true;
				currentAction = "bobActionBack";
				isBusy = true;
				currentAction = "showComputer";
				computer = Instantiate(Resources.Load ("Computer")
				                       , new Vector3(0,0,0)
				                       , transform.rotation) as GameObject;
				// In France7 the laptop gets false as its second argument, everywhere else true.
				if (Application.loadedLevelName == "France7") {
					computer.GetComponent<ComputerScript> ().addDoorCode (objectNearBob.GetComponent<PaperScript> ().doorName, false);
				} else {
					computer.GetComponent<ComputerScript>().addDoorCode(objectNearBob.GetComponent<PaperScript>().doorName, true);
				}
				playerAnim.loop = false;
				playerAnim.AnimationName = "anim_action_back";
				this.GetComponent<AudioSource>().Stop();
				if(currentTipNumber == 12){
					TipsMachine.HideTip ();
				}
			}
			
			//Если экран 2 - открываем панельку
			if (objectNearBobName == "CodePanels") {
				bobIcons.hideIcon();
				//Если первый код - панелька - уничтожаем подсказку
				if(Application.loadedLevelName == "Level0" && currentTipNumber == 8){
					TipsMachine.HideTip ();
				}
				// A used panel only loses its icon. An unused one opens the code screen, which an
				// arrow key or autoRemoveScreens closes.
				if (!objectNearBob.GetComponent<PanelScript>().isUsed) {
					bobInShadow = false;
					body.simulated = true;			
					currentAction = "bobStay";
					isBusy = true;
					currentAction = "showCodePanel";
					codePanel = Instantiate (Resources.Load ("CodePanel")
					                         , new Vector3 (0, -0.25f, 0)
					                         , transform.rotation) as GameObject;
					codePanel.GetComponent<CodePanelScript> ().addDoorCode (objectNearBob.GetComponent<PanelScript>().doorName, objectNearBob.name);
					playerAnim.loop = false;
					playerAnim.AnimationName = "anim_action_back";
					this.GetComponent<AudioSource>().Stop();
				}				
			}
			
			//Если экран 6 нам нужнен гаджет - показываем наладки
			if (objectNearBobName == "Padlocks") {	
				// Bob turns to face the lock. His body stays kinematic until UnFreezeBob, and the
				// branch ends in actionSide for 0.5 s, which blocks arrow input.
				if (objectNearBob.transform.position.x > transform.position.x) {
					playerAnim.skeleton.FlipX = false;
				} else {
					playerAnim.skeleton.FlipX = true;
				}
				
				body.isKinematic = true;
				if(Application.loadedLevelName == "Level0" && currentTipNumber == 5){
					TipsMachine.HideTip ();
				}
				
				bobInShadow = false;
				body.simulated = true;
				
				currentAction = "bobActionSide";
				isBusy = true;
				currentAction = "showPadlock";
				padlock = Instantiate(Resources.Load ("Padlock")
				                      , new Vector3(0, -1, 0)
				                      , transform.rotation) as GameObject;
				// Level0's sidedoor1 gets false as its last argument, every other padlock true.
				if(Application.loadedLevelName == "Level0" && objectNearBob.GetComponent<PadScript>().doorName == "sidedoor1"){
					padlock.GetComponent<PadlockScript>().addDoorName(objectNearBob.GetComponent<PadScript>().doorName
					                                                 , objectNearBob.name
					                                                 , objectNearBob.GetComponent<PadScript>().padLevel
					                                                 , false);
				}else{
					padlock.GetComponent<PadlockScript>().addDoorName(objectNearBob.GetComponent<PadScript>().doorName
					                                                 , objectNearBob.name
					                                                 , objectNearBob.GetComponent<PadScript>().padLevel
					                                                 , true);
				}
				playerAnim.loop = false;
				playerAnim.AnimationName = "anim_action_side";
				currentAction = "actionSide";
				animationTimer = 0.5f;
				isAnimation = true;
				
				this.GetComponent<AudioSource>().Stop();
			}
			
			//Показываeм электощиток
			if (objectNearBobName == "Electrics") {
				// The panel is recorded before its wires screen opens, so a rewind can reset its
				// message.
				writeEventForRewind(objectNearBob.name, objectNearBob.tag);
				bobInShadow = false;
				body.simulated = true;
				currentAction = "bobStay";
				isBusy = true;
				currentAction = "showElectric";
				padlock = Instantiate(Resources.Load ("Wires")
				                      , new Vector3(0, 0.2f, 0)
				                      , transform.rotation) as GameObject;
				if (Application.loadedLevelName == "France3") {
					padlock.GetComponent<WiresScript>().addLaserName(objectNearBob.GetComponent<PanelScript>().doorName,
					                                                 objectNearBob.name, false);
				} else {
					padlock.GetComponent<WiresScript>().addLaserName(objectNearBob.GetComponent<PanelScript>().doorName,
					                                                 objectNearBob.name, true);
				}

				playerAnim.loop = false;
				playerAnim.AnimationName = "anim_action_back";
				this.GetComponent<AudioSource>().Stop();			
			}
			
			//Показываeм взлом
			if (objectNearBobName == "HackerDoors") {
				// The hacked door is recorded so a rewind can close it again.
				writeEventForRewind(objectNearBob.name, objectNearBob.tag);
				bobInShadow = false;
				body.simulated = true;
				currentAction = "bobStay";
				isBusy = true;
				currentAction = "showHackerKit";
				padlock = Instantiate(Resources.Load ("HackerKit")
				                      , new Vector3(0, 0, 0)
				                      , transform.rotation) as GameObject;
				if (Application.loadedLevelName == "France7") {
					padlock.GetComponent<HackerKitScript>().addDoorName(objectNearBob.name, false);
				} else {
					padlock.GetComponent<HackerKitScript>().addDoorName(objectNearBob.name, true);
				}

				playerAnim.loop = false;
				playerAnim.AnimationName = "anim_action_back";
				this.GetComponent<AudioSource>().Stop();
			}			
			
			//Показываем экран денег
			if (objectNearBobName == "Money" && moneyNear > 0) {
				//Выносим подсказку мешка денег
				if(Application.loadedLevelName == "Level0" && currentTipNumber == 4){
					TipsMachine.HideTip ();
				}
				bobInShadow = false;
				body.simulated = true;
				this.GetComponent<AudioSource>().Stop();
				isBusy = true;
				if (recOn) {

					writeEventForRewind(objectNearBob.name, objectNearBob.tag);
					objectNearBob.tag = "Untagged";
					removeObjectNearBob();
				} else {
					Destroy(objectNearBob);
					removeObjectNearBob();
				}
				
				padlock = Instantiate(Resources.Load ("FlyMoney")
				                      , new Vector3(transform.position.x, transform.position.y + 0.7f , 0)
				                      , transform.rotation) as GameObject;
				padlock.GetComponent<FlyMoneyScript>().setMoney (moneyNear);
				currentAction = "bobGetMoney";
				playerAnim.AnimationName = "anim_action_back";
				animationTimer = 0.2f;
				isAnimation = true;
				GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobMoney1Sound");
				collected_stash ++;
			} else {
				if (objectNearBobName == "Money") {
					//Выносим подсказку мешка денег
					if(Application.loadedLevelName == "Level0" && currentTipNumber == 4){
						TipsMachine.HideTip ();
					}
					bobInShadow = false;
					body.simulated = true;
					if (recOn) {
						
						writeEventForRewind(objectNearBob.name, objectNearBob.tag);
						objectNearBob.tag = "Untagged";
						removeObjectNearBob();
					} else {
						Destroy(objectNearBob);
						removeObjectNearBob();
					}
					
					if (objectNearBobName == "Money") {
						Destroy (objectNearBob);
						removeObjectNearBob ();
					}
					currentAction = "bobGetMoney";
					playerAnim.AnimationName = "anim_action_back";
					animationTimer = 0.2f;
					isAnimation = true;
					GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobMoney2Sound");					
				}
			}

			// Pressing up in the shadow with nothing else to do steps Bob out, except at the alert
			// door.
			if (bobInShadow) {
				if (!isBusy && objectNearBobName != "Alerts") {
					upKey = false;
					stepFromShadow();
				}
			}
		}			
	}
	
	/// <summary>
	/// Called every physics step while leftKey is held. It cancels a running trophy or alert
	/// search, sets the step sound and faces Bob left, mirrored while rewinding. It stops him at a
	/// left wall.
	/// </summary>
	private void goLeft () {
		if (!isBusy) {
			if (objectNearBobName == "Targets" && levelTarget.isProgress) {
				upKey = false;
				levelTarget.resetProgress();
			}
			
			if (objectNearBobName == "Alerts" && levelAlert.isProgress) {
				upKey = false;
				levelAlert.resetProgress();
			}
			gameObject.GetComponent<AudioSource>().clip = stepsSound;
			leftKey = true;
			
			if (rewind) {
				playerAnim.skeleton.FlipX = false;
			} else {
				playerAnim.skeleton.FlipX = true;
			}
			
			lastDirection = "left";

			if (!playerAnim.loop) {
				playerAnim.loop = true;
			}
			
			//Остановка на краю ПК-экрана
			if (wallLeft){
				this.GetComponent<AudioSource>().Stop();
				leftKey = false;
				currentAction = "bobStay";
				playerAnim.AnimationName = "anim_idle1";
			}
		}
	}
	
	/// <summary>
	/// Mirror of goLeft for the right side: cancels searches, faces right, mirrored during rewind,
	/// and stops at a right wall.
	/// </summary>
	private void goRight() {
		if (!isBusy) {
			if (objectNearBobName == "Targets" && levelTarget.isProgress) {
				upKey = false;
				levelTarget.resetProgress();
			}
			
			if (objectNearBobName == "Alerts" && levelAlert.isProgress) {
				upKey = false;
				levelAlert.resetProgress();
			}
			gameObject.GetComponent<AudioSource>().clip = stepsSound;
			rightKey = true;
			
			if (rewind) {
				playerAnim.skeleton.FlipX = true;
			} else {
				playerAnim.skeleton.FlipX = false;
			}
			
			lastDirection = "right";
			
			if (!playerAnim.loop) {
				playerAnim.loop = true;
			}
			
			//Остановка на краю ПК-экрана
			if (wallRight){
				this.GetComponent<AudioSource>().Stop();
				rightKey = false;
				currentAction = "bobStay";
				playerAnim.AnimationName = "anim_idle1";
			}
		}
	}
	
	private void OnCollisionEnter2D (Collision2D collision) {
		// A Sidedoor to Bob's left blocks leftward walking. Under mobile control the tap walk is
		// also cancelled.
		if (collision.gameObject.tag == "Sidedoor") {
			if (collision.gameObject.transform.position.x < transform.position.x) {
				wallLeft = true;
				currentAction = "bobStay";
				if (GlobalGameSettings.SharedInstance.mobileControl) {
					stopMove();
					this.GetComponent<AudioSource>().Stop();
					currentAction = "bobStay";
					playerAnim.AnimationName = "anim_idle1";
				}
			}
		}
		
		// The same test with the door to Bob's right.
		if (collision.gameObject.tag == "Sidedoor") {
			if (collision.gameObject.transform.position.x > transform.position.x) {
				wallRight = true;
				currentAction = "bobStay";
				if (GlobalGameSettings.SharedInstance.mobileControl) {
					stopMove();
					this.GetComponent<AudioSource>().Stop();
					currentAction = "bobStay";
					playerAnim.AnimationName = "anim_idle1";
				}
			}
		}
	}
	
	/// <summary>
	/// When contact ends, the wall flag is cleared for the side the door is on. A door at exactly
	/// Bob's x changes neither flag.
	/// </summary>
	private void OnCollisionExit2D(Collision2D collision) {		
		if (collision.gameObject.tag == "Sidedoor") {
			if (collision.gameObject.transform.position.x < transform.position.x) {
				wallLeft = false;
			}
		}
		
		if (collision.gameObject.tag == "Sidedoor") {
			if (collision.gameObject.transform.position.x > transform.position.x) {
				wallRight = false;
			}
		}
		
	}
	
	/// <summary>
	/// Tip triggers are destroyed on touch so each shows once. For tips 0–7, currentTipNumber is
	/// set one higher than the tip shown: tip 3 sets 4, which is the value goUp's money branch
	/// checks before hiding it.
	/// </summary>
	private void OnTriggerEnter2D (Collider2D coll) {
		// tuturial -- level0
		if (coll.gameObject.name == "gametip0") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (0);
			currentTipNumber = 1;
		}
		if (coll.gameObject.name == "gametip1") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (1);
			currentTipNumber = 2;
		}
		if (coll.gameObject.name == "closetip1") {
			Destroy(coll.gameObject);
			TipsMachine.HideTip();
		}
		if (coll.gameObject.name == "gametip2") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (2);
			currentTipNumber = 3;
		}
		if (coll.gameObject.name == "gametip3") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (3);
			currentTipNumber = 4;
		}
		if (coll.gameObject.name == "gametip4") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (4);
			currentTipNumber = 5;
		}
		if (coll.gameObject.name == "gametip5") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (5);
			currentTipNumber = 6;
		}
		if (coll.gameObject.name == "gametip6") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (6);
			currentTipNumber = 7;
		}
		if (coll.gameObject.name == "gametip7") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (7);
			currentTipNumber = 8;
		}
		if (coll.gameObject.name == "gametip9") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (9);
			currentTipNumber = 9;
		}
		
		// Tips 10, 12 and 14 appear only while the matching entry of levels is below 2.
		if (coll.gameObject.name == "gametip10" && GlobalGameSettings.SharedInstance.levels[3] < 2) {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (10);
			currentTipNumber = 10;
		}
		if (coll.gameObject.name == "closetip10") {
			Destroy(coll.gameObject);
			TipsMachine.HideTip();
		}
		
		if (coll.gameObject.name == "gametip11") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (11);
			currentTipNumber = 11;
		}
		if (coll.gameObject.name == "closetip11") {
			Destroy(coll.gameObject);
			TipsMachine.HideTip();
		}
		
		if (coll.gameObject.name == "gametip12" && GlobalGameSettings.SharedInstance.levels[6] < 2) {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (12);
			currentTipNumber = 12;
		}
		if (coll.gameObject.name == "closetip12") {
			Destroy(coll.gameObject);
			TipsMachine.HideTip();
		}

		if (coll.gameObject.name == "gametip13") {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (13);
			currentTipNumber = 13;
		}
		if (coll.gameObject.name == "closetip13") {
			Destroy(coll.gameObject);
			TipsMachine.HideTip();
		}
		
		if (coll.gameObject.name == "gametip14" && GlobalGameSettings.SharedInstance.levels[10] < 2) {
			Destroy(coll.gameObject);
			TipsMachine.ShowTip (14);
			currentTipNumber = 14;
		}
		if (coll.gameObject.name == "closetip14") {
			Destroy(coll.gameObject);
			TipsMachine.HideTip();
		}
		
		
		// A camera place counts only when Bob's x is within 0.4 of it.
		if (coll.gameObject.tag == "camera_place" && Mathf.Abs(transform.position.x - coll.gameObject.transform.position.x)<0.4f) {
			cameraTipShow();
			cameraNearBob = coll.gameObject;
			lastCameraWas = cameraNearBob;
		}
		
		// Enemies react only if Bob is in plain view, the game is not over and he is not entering
		// a lift.
		if (coll.gameObject.tag == "Enemies" && !bobInShadow && !GlobalGameSettings.SharedInstance.gameover && currentAction != "bobLiftIn") {
			enemyNearBob = coll.gameObject;
			
			string enemyType;
			// The Mummy is typed by its name, without reading an EnemyScript.
			if (coll.gameObject.name == "Mummy") {
				enemyType = "Mummy";
			} else {
				enemyType = enemyNearBob.GetComponent<EnemyScript>().enemyType.ToString();
			}
			
			this.GetComponent<AudioSource>().Stop();
			isBusy = true;

			if (enemyType == "Guard") {

				// A guard is met with the shocker when a slot holds value 4. Slots are searched
				// from 2 down to 0, and the first match is used and emptied.
				int slotNumberShockers = getShockerSlotNumber();
				if (slotNumberShockers>=0) {
					//стукнуть шокером если можно
					playerAnim.timeScale = 1f;
					currentAction = "bobShock";
					playerAnim.AnimationName = "anim_attack_shocker";
					animationTimer = 0.3f;
					
					
					if (currentTipNumber == 14) {
						TipsMachine.HideTip ();
					}

					// The used gadget is remembered so restoreUsedGadgets and, while recording,
					// the rewind can return it.
					usedGadgetSlot[slotNumberShockers] = 4;
					if (recOn) {
						usedGadgetSlotRecon[slotNumberShockers] = 4;
					}
					GlobalGameSettings.SharedInstance.gadgetSlots[slotNumberShockers] = 0;
					GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
					GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(4);
					bobFinish = false;					
				} else {
					//толкнуть охранника
					isBusy = false;
				}
			} else {
				// Every other enemy type is kicked: 0.3 s attack, then bobPush.
				playerAnim.timeScale = 1f;
				currentAction = "bobKick";
				playerAnim.AnimationName = "anim_attack_side";
				animationTimer = 0.3f;
				
				bobFinish = false;
			}
			
			isAnimation = true;
			bobSprite.sortingLayerName = "foreground";
			bobSprite.sortingOrder = 1;
		}
		
		// Turrets and robots are kicked when Bob is in plain view; SwitchAnim's kick step clears
		// the near object.
		if (coll.gameObject.tag == "Turret" || coll.gameObject.tag == "Robot") {
			if (!bobInShadow) {
				//выносим подсказку автоматической турельке
				if(Application.loadedLevelName == "Level0" && currentTipNumber == 6){
					TipsMachine.HideTip ();
				}
				//выносим подсказку ростбота
				if(Application.loadedLevelName == "France2" && currentTipNumber == 9){
					TipsMachine.HideTip ();
				}
				objectNearBob = coll.gameObject;
				this.GetComponent<AudioSource>().Stop();
				isBusy = true;
				currentAction = "bobKick";
				playerAnim.AnimationName = "anim_attack_side";
				animationTimer = 0.3f;
				isAnimation = true;
				bobSprite.sortingLayerName = "foreground";
				bobSprite.sortingOrder = 1;
			}
		}
		// Touching the exit starts the win: a 2 s happy pose at 0.8 speed, then bobStay2 in
		// SwitchAnim saves progress and loads the next scene.
		if (coll.gameObject.tag == "endLevel") {
			stopMove();
			endLevel = true;
			GameObject.Find("endDoor").GetComponent<ExitDoorScript>().hideArrows();
			isBusy = true;
			currentAction = "bobYes";
			playerAnim.loop = false;
			playerAnim.AnimationName = "anim_happy";
			playerAnim.timeScale = 0.8f;
			animationTimer = 2f;
			isAnimation = true;
			detective.detectiveStop();
			transform.position = new Vector3(coll.gameObject.transform.position.x, transform.position.y, transform.position.z);
			this.GetComponent<AudioSource>().Stop();
			GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobYesSound");
			GameObject.Find ("wellDone").GetComponent<WellDoneScript> ().startWellDone();
			this.GetComponent<AudioSource>().PlayOneShot(levelComplete);
		}
	}
	
	/// <summary>
	/// Runs on every physics step while overlapping, so the near object is refreshed continuously.
	/// The tag tests form an else chain, so each collider is handled by the first test it matches.
	/// </summary>
	private void OnTriggerStay2D (Collider2D coll) {
		// A guard body in reach shows the box tip and becomes the box gadget's target.
		if (coll.gameObject.name == "Body") {
			enemyNearBob = coll.gameObject;
			enemyNearBobName = coll.gameObject.name;	
			GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().showTips(3);
		}
		
		if (coll.gameObject.tag == "Shadows") {
			shadowNearBob = coll.gameObject;
			shadowNearBobName = coll.gameObject.tag;
			// With skin17Splinter, walking into a shadow sets bobFinish.
			if(GlobalGameSettings.SharedInstance.skin17Splinter){
				if(!bobFinish){
					if(currentAction == "bobWalk"){
						bobFinish = true;
					}
				}
			}
		}
		
		if (coll.gameObject.tag == "Elevators") {
			objectNearBob = coll.gameObject;
			// A free lift opens its doors and becomes the near object. An occupied lift clears the
			// near object instead.
			if (objectNearBob.GetComponent<ElevatorScript>().someOneInLift == "none") {
				liftGoIn = objectNearBob.GetComponent<ElevatorScript>();
				stairExitCoor = liftGoIn.exitLift.position;
				
				liftGoIn.OpenDoors();
				
				objectNearBobName = coll.gameObject.tag;
				//показать иконку лифта
				bobIcons.showIcon(5);
			} else {
				removeObjectNearBob();
			}
		} else {
			// Stairs are taken only when nothing else is near, so a near object already held wins.
			if (coll.gameObject.tag == "Stairs" && objectNearBob == null) {
				objectNearBob = coll.gameObject;
				if(!objectNearBob.GetComponent<StairsScript>().isBusy){
					stairGoIn = objectNearBob.GetComponent<StairsScript>();
					bobIcons.showIcon(5);
					stairExitCoor = objectNearBob.GetComponent<StairsScript>().exitStair.position;
					objectNearBobName = coll.gameObject.tag;
				}else{
					removeObjectNearBob();
				}
			} else {
				if (coll.gameObject.tag == "Targets") {
					// The icon is shown only while up is not held, so it stays hidden during the
					// search.
					if (!upKey)
						bobIcons.showIcon(13);
					
					objectNearBob = coll.gameObject;
					objectNearBobName = coll.gameObject.tag;
				} else {
					if (coll.gameObject.tag == "Alerts") {
						if (!upKey)
							bobIcons.showIcon(12);
						
						objectNearBob = coll.gameObject;
						objectNearBobName = coll.gameObject.tag;
					} else {
						if (coll.gameObject.tag == "Doors") {
							objectNearBob = coll.gameObject;
							objectNearBobName = coll.gameObject.tag;
						} else {
							if (coll.gameObject.tag == "HackerDoors") {
								bobIcons.showIcon(9);
								objectNearBob = coll.gameObject;
								objectNearBobName = coll.gameObject.tag;
							} else {
								if (coll.gameObject.tag == "endLevel") {
									objectNearBob = coll.gameObject;
									objectNearBobName = coll.gameObject.name;
									exitDoor = objectNearBob;
								} else {
									// Touching a laser ends the game at once.
									if (coll.gameObject.tag == "Lasers") {
										GlobalGameSettings.SharedInstance.gameover = true;
									} else {
										if (coll.gameObject.tag == "Computers") {
											//если экран 3 то показываем иконку ок
											bobIcons.showIcon(8);
											objectNearBob = coll.gameObject;
											objectNearBobName = coll.gameObject.tag;
										}else {
											if (coll.gameObject.tag == "Money") {
												// With skin11PirateAutopick, money is collected on
												// touch. Destroy takes effect at the end of the
												// frame, so the amount can still be read afterwards.
												if (GlobalGameSettings.SharedInstance.skin11PirateAutopick) {
													Destroy(coll.gameObject);
													moneyNear = coll.gameObject.GetComponent<HiddenMoneyScript>().moneyAmount;
													if (moneyNear > 0) {
														padlock = Instantiate(Resources.Load ("FlyMoney")
																	, new Vector3(transform.position.x, transform.position.y + 0.7f , 0)
																	, transform.rotation) as GameObject;
														padlock.GetComponent<FlyMoneyScript>().setMoney (moneyNear);
														GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobMoney1Sound");
													}
													moneyNear = -1;
													collected_stash ++;
												} else {
													bobIcons.showIcon(1);
													objectNearBob = coll.gameObject;
													objectNearBobName = coll.gameObject.tag;
													moneyNear = objectNearBob.GetComponent<HiddenMoneyScript>().moneyAmount;
													lastMoneyNear = moneyNear;
												}
											} else {
												if (coll.gameObject.tag == "Messages") {
													bobIcons.showIcon(2);
													objectNearBob = coll.gameObject;
													objectNearBobName = coll.gameObject.tag;
												} else {
													if (coll.gameObject.tag == "Electrics") {
														bobIcons.showIcon(3);
														
														objectNearBob = coll.gameObject;
														objectNearBobName = coll.gameObject.tag;
													} else {
														if (coll.gameObject.tag == "CodePanels" && !isBusy) {
															//если экран 2 то показываем иконку 
															bobIcons.showIcon(7);
															objectNearBob = coll.gameObject;
															objectNearBobName = coll.gameObject.tag;
														} else {																										
															// Padlocks are ignored during rewind. A lift still
															// set as the near object gets its doors closed
															// first. The icon depends on whether any slot holds
															// value 1, the value useGadgetInSlot uses to open
															// padlocks.
															if (coll.gameObject.tag == "Padlocks" && !rewind) {
																if (objectNearBobName == "Elevators") {
																	objectNearBob.GetComponent<ElevatorScript>().whereBobToGo = lastDirection;
																	objectNearBob.GetComponent<ElevatorScript>().CloseDoors ("none");
																}
																bobIcons.hideIcon();
																if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == 1 || GlobalGameSettings.SharedInstance.gadgetSlots[1] == 1 || GlobalGameSettings.SharedInstance.gadgetSlots[2] == 1) {
																	bobIcons.showIcon(11);
																}else{
																	bobIcons.showIcon(4);
																}
																GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().showTips(1);
																objectNearBob = coll.gameObject;
																objectNearBobName = coll.gameObject.tag;
															}
														}
													}
												}												
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}		
	}
	
	/// <summary>
	/// The near object is cleared on exit only while Bob is walking. If he leaves during another
	/// action, it stays set.
	/// </summary>
	private void OnTriggerExit2D (Collider2D coll) {		
		if (coll.gameObject.tag == "camera_place") {
			if (currentAction == "bobWalk") {
				cameraNearBob = null;
				cameraTipHide();
			}
		}
		
		if (coll.gameObject.tag == "Shadows") {
			shadowNearBob = null;
			shadowNearBobName = "none";
			if(currentAction == "bobWalk"){
				bobFinish = false;
			}
		} else {
			if (coll.gameObject.tag == "Money" ||
			    coll.gameObject.tag == "Stairs" ||
			    coll.gameObject.tag == "Messages" ||
			    coll.gameObject.tag == "Computers" ||
			    coll.gameObject.tag == "Doors" ||
			    coll.gameObject.tag == "CodePanels" ||
			    coll.gameObject.tag == "Padlocks"||
			    coll.gameObject.tag == "Electrics" || 
			    coll.gameObject.tag == "HackerDoors") {
				if (currentAction == "bobWalk") {
					removeObjectNearBob();
					moneyNear = -1;
					// currentAction is bobWalk inside this block, so the != bobStairIn test always
					// holds.
					if (coll.gameObject.tag == "Stairs" && currentAction != "bobStairIn") {
						coll.gameObject.GetComponent<StairsScript>().whereBobToGo = lastDirection;
					}
					//если отошел от дверки убираем иконку скрепки
					if (coll.gameObject.tag == "Padlocks") {
						GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(1);
					}
				}			
			} else {
				if (coll.gameObject.tag == "Targets" || coll.gameObject.tag == "Alerts") {
					removeObjectNearBob();
				} else {
					//Если ушел от лифта не нажав вверх - двери закрываются
					if (coll.gameObject.tag == "Elevators" && (body.simulated == true && currentAction == "bobWalk")) {
						coll.gameObject.GetComponent<ElevatorScript>().whereBobToGo = lastDirection;
						coll.gameObject.GetComponent<ElevatorScript>().CloseDoors ("none");
						removeObjectNearBob();
					}  else {
						if (coll.gameObject.tag == "endLevel") {
							removeObjectNearBob();
						}
					}
				}
			}
		}
		// Leaving a guard body or a Shadowed object clears the box target and its tip.
		if (coll.gameObject.name == "Body" || coll.gameObject.name == "Shadowed") {
			enemyNearBob = null;
			enemyNearBobName = "none";
			GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(3);
		}
	}
	
	/// <summary>
	/// Called when a new tap target is set under mobile control. It starts walking toward the
	/// cross, or cancels at once if a wall blocks that side.
	/// </summary>
	public void newCross() {
		gameObject.GetComponent<AudioSource>().clip = stepsSound;
		if (cross.position.x < transform.position.x) {
			lastDirection = "left";
			leftKey = true;
			rightKey = false;
			//Если перед нами стена, нажимаем кнопку и убиваем процесс курсора
			if (wallLeft) {
				cross.GetComponent<CrossScript>().hideCross();
				currentAction = "bobStay";
				leftKey = false;
				rightKey = false;
			}
		} else {
			lastDirection = "right";
			rightKey = true;
			leftKey = false;
			//Если перед нами стена, нажимаем кнопку и убиваем процесс курсора
			if (wallRight) {
				cross.GetComponent<CrossScript>().hideCross();
				currentAction = "bobStay";
				leftKey = false;
				rightKey = false;
			}
		}
	}
	
	public void hideBobIcons() {
		bobIcons.hideIcon();
	}
	
	/// <summary>
	/// Cancels any walk, from keys or from a tap.
	/// </summary>
	private void stopMove() {
		cross.GetComponent<CrossScript>().hideCross();
		leftKey = false;
		rightKey = false;
	}
	
	public void resetAction() {
		playerAnim.AnimationName = "anim_idle1";
	}
	
	/// <summary>
	/// Reuses the bobLiftOut path: after 0.5 s SwitchAnim makes Bob free, enables physics and
	/// resets his scale.
	/// </summary>
	public void startDoorOut() {
		bobInElev.position = new Vector2 (0, 10);
		currentAction = "bobLiftOut";
		playerAnim.AnimationName = "anim_door_out";
		animationTimer = 0.5f;
		isAnimation = true;
		bobSprite.sortingLayerName = "hero";
		bobSprite.sortingOrder = 0;
	}
	
	/// <summary>
	/// Sends Bob into the exit. SwitchAnim ends it in the exited state and closes exitDoor.
	/// </summary>
	public void goToExit() {
		body.simulated = false;
		currentAction = "bobGoToExit";
		playerAnim.AnimationName = "anim_lift_in";
		animationTimer = 0.5f;
		isAnimation = true;
		bobSprite.sortingLayerName = "background";
		playerAnim.skeleton.FlipX = false;
	}
	
	/// <summary>
	/// Frees Bob after a screen is done: the body is no longer kinematic, and state returns to
	/// bobStay. Pass false to keep the near object.
	/// </summary>
	public void UnFreezeBob(bool clearNear = true) {
		body.isKinematic = false;
		if (objectNearBobName == "Padlocks") {
			GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(1);
		}
		
		isBusy = false;
		currentAction = "bobStay";
		if (clearNear) {
			removeObjectNearBob();
		}
		resetAction();
	}
	
	/// <summary>
	/// Does nothing while Bob hides, so objects in reach stay targeted from the shadow.
	/// </summary>
	private void removeObjectNearBob() {
		if (!bobInShadow) {
			objectNearBob = null;
			objectNearBobName = "none";
			bobIcons.hideIcon();
		}
	}
	
	/// <summary>
	/// Called when the trophy search completes. It records the trophy for rewind and shows the exit
	/// arrows, then pays a reward or spawns the flying trophy.
	/// </summary>
	public void gotTarget() {
		this.GetComponent<AudioSource>().Stop();
		if(Application.loadedLevelName == "Level0"){
			TipsMachine.ShowTip (8);
		}

		// Must run before removeObjectNearBob, which clears the object being recorded.
		writeEventForRewind(objectNearBob.name, objectNearBob.tag);
		GameObject.Find("endDoor").GetComponent<ExitDoorScript>().showArrows();
		GameObject.Find("levelTarget").GetComponent<LevelTargetScript>().hideArrows();
		
		removeObjectNearBob();
		upKey = false;
		currentAction = "bobStay";
		playerAnim.AnimationName = "anim_idle1";
		GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("great");
		int reward;
		
		if (GlobalGameSettings.SharedInstance.currentLevelNumber > 0) {
			if (GlobalGameSettings.SharedInstance.levels[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] == 2) {
				padlock = Instantiate(Resources.Load ("FlyMoney")
				                      , new Vector3(transform.position.x, transform.position.y + 0.7f , 0)
				                      , transform.rotation) as GameObject;
				// An already cleared level pays 30% of its loot, rounded. Example: loot 250 → 75.
				reward = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot[GlobalGameSettings.SharedInstance.currentLevelNumber-1] * 0.3f);
				padlock.GetComponent<FlyMoneyScript>().setMoney (reward);
				Debug.Log("% с лута за трофей " + reward);
			} else {
				padlock = Instantiate(Resources.Load ("FlyTrophy")
				                      , new Vector3(transform.position.x, transform.position.y + 0.5f , 0)
				                      , transform.rotation) as GameObject;
				// The name lets the rewind find and destroy this object.
				padlock.name = "FlyTrophy";
			}
		} else {
			padlock = Instantiate(Resources.Load ("FlyMoney")
			                      , new Vector3(transform.position.x, transform.position.y + 0.7f , 0)
			                      , transform.rotation) as GameObject;
			// The training level pays 30% of its loot only when levels[0] is 1, otherwise a flat
			// 100.
			reward = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.trainingLevelLoot * 0.3f);
			
			if (GlobalGameSettings.SharedInstance.levels[0] == 1) {
				padlock.GetComponent<FlyMoneyScript>().setMoney (reward);
			} else {
				padlock.GetComponent<FlyMoneyScript>().setMoney (100);
			}
			Debug.Log("% с лута за трофей " + reward);
		}
	}
	
	/// <summary>
	/// Called when the alert door opens. It starts the detective outside Level0, turns on stair
	/// reporting, targets the named stair, and begins recording with a first checkpoint plus
	/// snapshots of money, timer and stash.
	/// </summary>
	public void gotAlert(string stairName) {
		//Чистим с экрана подсказку у дверки, мы уже получили сигнал тревоги.
		if(Application.loadedLevelName == "Level0"){
			TipsMachine.HideTip ();
		}
		this.GetComponent<AudioSource>().Stop();
		removeObjectNearBob();

		if (Application.loadedLevelName != "Level0") {
			detective.GetReady();
			GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("startWarningTimer");	
		}

		targetReach = true;
		littleMove();
		
		upKey = false;

		// The stair is found by exact name and must exist.
		objectNearBob = GameObject.Find(stairName);
		bobIcons.showIcon(5);
		if(!objectNearBob.GetComponent<StairsScript>().isBusy){
			stairGoIn = objectNearBob.GetComponent<StairsScript>();
			bobIcons.showIcon(5);
			stairExitCoor = objectNearBob.GetComponent<StairsScript>().exitStair.position;
			objectNearBobName = "Stairs";
		}else{
			removeObjectNearBob();
		}
		
		GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("gratesSound");
		currentAction = "bobStay";
		playerAnim.AnimationName = "anim_idle1";
		GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen = true;
		
		recOn = true;
		// The first checkpoint is 0.15 units left of Bob; the rewind returns him there.
		checkPointsVec.Add(new Vector2(transform.position.x-0.15f, transform.position.y));
		thisEvent.Add(null);
		thisEventTags.Add("stop");
		checkpointPos ++;
		moneyBeforeRecon = GlobalGameSettings.SharedInstance.levelMoney;
		timeBeforeRecon = GameObject.Find ("TimeCounter").GetComponent<TimeCounterScript>().getSeconds();
		collected_stash_beforeAlert = collected_stash;				
	}
	
	/// <summary>
	/// Trophy 1 adds 5% walk speed and trophy 3 adds 20% lift speed: 1.2 → 1.44.
	/// </summary>
	private void setTrophyEffect () {
		//Если установили маску насмешки, буст скорости
		if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(1)) {
			bobSpeed += bobSpeed * 0.05f;
		}

		//Если установили буса варп буст лифта
		if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(3)) {
			elevatorSpeed += elevatorSpeed * 0.2f;
		}

	}
	
	/// <summary>
	/// Applies a skin named skin plus the number. It first resets speed and every suit flag, then
	/// sets the one bonus for that skin. Called after Start, it resets bobSpeed to 1.6 plus only
	/// the skin bonus.
	/// </summary>
	public void changeSkin (int num) {
		playerAnim.skeleton.SetSkin ("skin" + num);
		clearAllEffects ();
		Debug.Log(playerAnim.skeleton.skin.name);
		if (playerAnim.skeleton.skin.name == "skin2" ) {		
			bobSpeed += bobSpeed * 0.05f;
		}
		if (playerAnim.skeleton.skin.name == "skin4" ) {
			GlobalGameSettings.SharedInstance.skin4SpyTimeReaction = true;
		}
		if (playerAnim.skeleton.skin.name == "skin5" ) {
			GlobalGameSettings.SharedInstance.skin5PadlocksEasy = true;
		}
		if (playerAnim.skeleton.skin.name == "skin6" ) {
			GlobalGameSettings.SharedInstance.skin6GavsCodeEasy = true;
		}
		if (playerAnim.skeleton.skin.name == "skin8" ) {
			GlobalGameSettings.SharedInstance.skin8LoganAlertDoorSpeed = true;
		}
		if (playerAnim.skeleton.skin.name == "skin9" ) {
			GlobalGameSettings.SharedInstance.skin9LupenMoreMoney = true;
		}	
		if (playerAnim.skeleton.skin.name == "skin10" ) {
			GlobalGameSettings.SharedInstance.skin10CowboyScientistSpeed = true;
		}		
		if (playerAnim.skeleton.skin.name == "skin11" ) {
			GlobalGameSettings.SharedInstance.skin11PirateAutopick = true;
		}		
		if (playerAnim.skeleton.skin.name == "skin12" ) {
			GlobalGameSettings.SharedInstance.skin12IndianDetectiveSpeed = true;
		}	
		if (playerAnim.skeleton.skin.name == "skin13" ) {
			GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy = true;
		}
		if (playerAnim.skeleton.skin.name == "skin14" ) {
			GlobalGameSettings.SharedInstance.skin14DragonMummyOut = true;
		}
		if (playerAnim.skeleton.skin.name == "skin17" ) {
			GlobalGameSettings.SharedInstance.skin17Splinter = true;
		}
		if (playerAnim.skeleton.skin.name == "skin19" ) {
			GlobalGameSettings.SharedInstance.skin19DishonoredCameraReaction = true;
		}
		if (playerAnim.skeleton.skin.name == "skin22" ) {
			GlobalGameSettings.SharedInstance.skin3ArmyKickOff = true;
		}
		if (playerAnim.skeleton.skin.name == "skin23" ) {
			GlobalGameSettings.SharedInstance.skin23FreemanLaserActivation = true;
		}
	}	
	
	/// <summary>
	/// Returns walk speed to its base of 1.6 and clears the suit flags in GlobalGameSettings.
	/// </summary>
	private void clearAllEffects () {
		bobSpeed = 1.6f;
		GlobalGameSettings.SharedInstance.clearSuitsEffects();
	}
	
	public void changeHat (int hatNumber) {
		this.GetComponent<ChangeSkeletonElements>().changeHat(hatNumber);
	}
	
	/// <summary>
	/// True when the guard is on the side Bob faces. Example: Bob at x 2 facing left with the guard
	/// at 1.5 → true.
	/// </summary>
	public bool checkGuardPosition (Vector3 guardPos) {
		if (
			(guardPos.x < transform.position.x && lastDirection == "left") 
			|| (guardPos.x > transform.position.x && lastDirection == "right")
			) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Ends a photo by disabling the nearby camera. It reuses the bobGetMoney state for 0.2 s, so
	/// SwitchAnim then frees Bob.
	/// </summary>
	private void cameraOff() {
		bobPhoto = false;
		currentAction = "bobGetMoney";
		playerAnim.AnimationName = "anim_action_back";
		animationTimer = 0.2f;
		isAnimation = true;
		GameObject currentCamera = cameraNearBob.GetComponent<CameraPlaceScript>().camera;
		currentCamera.GetComponent<CameraScript>().cameraOffline();
	}
	
	/// <summary>
	/// Places the shocker line dist units toward Bob's facing and mirrors its mask, at x ±0.75 with
	/// x scale ±40, to the same side.
	/// </summary>
	public void setEnemyDistance (float dist) {
		enemyDistance = dist;
		if (lastDirection == "left") {
			shockerAnim.skeleton.FlipX = false ;
			shockerLine.transform.localPosition = new Vector3(-enemyDistance,shockerLine.transform.localPosition.y,shockerLine.transform.localPosition.z);
			shockerMask.localPosition = new Vector3(-0.75f, shockerMask.localPosition.y, shockerMask.localPosition.z);
			shockerMask.localScale = new Vector3(-40f, shockerMask.localScale.y, shockerMask.localScale.z);
		} else {
			shockerAnim.skeleton.FlipX = true;
			shockerLine.transform.localPosition = new Vector3(enemyDistance,shockerLine.transform.localPosition.y,shockerLine.transform.localPosition.z);
			shockerMask.localPosition = new Vector3(0.75f, shockerMask.localPosition.y, shockerMask.localPosition.z);
			shockerMask.localScale = new Vector3(40f, shockerMask.localScale.y, shockerMask.localScale.z);
		}
		shockerLine.sortingLayerName = "hero";
		shockerLine.sortingOrder = -1;
	}
	
	/// <summary>
	/// Called when a timed animation ends. It moves currentAction to its next state, and each
	/// branch returns, so one transition happens per call. A state with no branch here stays
	/// unchanged.
	/// </summary>
	private void SwitchAnim() {
		
		if (currentAction == "bobLiftOut") {
			upKey = false;
			isBusy = false;
			currentAction = "bobStay";
			bobSprite.sortingLayerName = "hero";
			bobSprite.sortingOrder = 0;
			playerAnim.AnimationName = "anim_idle1";
			body.simulated = true;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			littleMove();
			
			return;
		}
		
		if (currentAction == "bobStairIn") {
			// Bob reappears 0.5 below the stair exit and plays the door-out for 0.3 s.
			transform.position = new Vector3(stairExitCoor.x, (stairExitCoor.y -0.5f), 1);
			currentAction = "bobStairOut";
			playerAnim.AnimationName = "anim_door_out";
			animationTimer = 0.3f;
			isAnimation = true;
			return;
		}
		
		if (currentAction == "bobStairOut") {
			upKey = false;
			if (GlobalGameSettings.SharedInstance.skin17Splinter) {
				bobFinish = false;
			}
			// The final stair step sets y from localPosition, which matches world position only
			// when Bob has no parent offset.
			transform.position = new Vector3(stairExitCoor.x, (transform.localPosition.y -0.2f), 1);
			currentAction = "bobStay";
			playerAnim.AnimationName = "anim_idle1";
			isBusy = false;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			bobSprite.sortingLayerName = "hero";
			body.simulated = true;
			stairGoIn.setBusy(false);
			return;
		}
		
		// The kick lands: the punch sound plays, bobKick is set for other scripts, and a 0.25 s
		// push follows.
		if (currentAction == "bobKick" && !GlobalGameSettings.SharedInstance.gameover) {
			currentAction = "bobPush";
			bobKick = true;
			this.GetComponent<AudioSource>().PlayOneShot(bobPunch);
			animationTimer = 0.25f;
			isAnimation = true;
			removeObjectNearBob();
			return;
		}		
		
		// The shock lands the same way with a 0.75 s push. The near object is not cleared here.
		if (currentAction == "bobShock" && !GlobalGameSettings.SharedInstance.gameover) {
			currentAction = "bobPush";
			bobKick = true;
			this.GetComponent<AudioSource>().PlayOneShot(bobShock);
			animationTimer = 0.75f;
			isAnimation = true;
			return;
		}
		
		if (currentAction == "bobPush") {
			currentAction = "bobStay";
			playerAnim.AnimationName = "anim_idle1";
			isBusy = false;
			bobSprite.sortingLayerName = "hero";
			bobSprite.sortingOrder = 0;
			return;
		}
		
		// Reached after goToExit's 0.5 s lift-in.
		if (currentAction == "bobGoToExit") {
			currentAction = "exited";
			playerAnim.AnimationName = "anim_idle1";
			exitDoor.GetComponent<ExitDoorScript>().fCloseDoor();
			return;
		}
		
		
		
		//бобу пришла победа
		if (currentAction == "bobYes") {
			// A 0.1 s pause in bobStay2 comes before the win is processed.
			playerAnim.timeScale = 1;
			animationTimer = 0.1f;
			isAnimation = true;
			currentAction = "bobStay2";
			playerAnim.AnimationName = "anim_idle1";
			return;
		}
		
		if (currentAction == "bobIdle") {
			currentAction = "bobStay";
			playerAnim.AnimationName = "anim_idle1";
			isBusy = false;
			return;
		}
		
		if (currentAction == "umbrella_in") {
			currentAction = "umbrella";
			playerAnim.AnimationName = "anim_umbrella_idle";
			return;
		}
		
		
		// Short actions end here and free Bob. A finished photo goes on to disable the camera last
		// seen, and a box renames the guard body to BoxCover.
		if (currentAction == "bobGetMoney" || currentAction == "photo"  || currentAction == "shocker2" || currentAction == "box" || currentAction == "umbrella_out") {
			//если отснялся - ставим подстановщик
			if (currentAction == "photo") {
				bobPhoto = true;
				if (lastCameraWas != null) {
					cameraNearBob = lastCameraWas;
				}

				if (cameraNearBob != null) {
					cameraOff();
				} else {
					currentAction = "bobStay";
					playerAnim.AnimationName = "anim_idle1";
				}
			} else {
				if (currentAction == "shocker2") {
					bobShocker = false;
				}
				if (currentAction == "box") {
					enemyNearBob.name = "BoxCover";
				}				
				currentAction = "bobStay";
				playerAnim.AnimationName = "anim_idle1";
			}
			isBusy = false;
			return;
		}
		
		//Бобу пришла победа
		if (currentAction == "bobStay2") {
			Debug.Log("bobStay2----win");
			// Level money is added to the total, then progress is saved.
			CcClass.post_show_inter(4, 500);
			
			int seconds = GameObject.Find("TimeCounter").GetComponent<TimeCounterScript>().getSeconds();
			//суммируем личные сбережения
			GlobalGameSettings.SharedInstance.totalMoney += GlobalGameSettings.SharedInstance.levelMoney;
			if (GlobalGameSettings.SharedInstance.currentLevelNumber > 0) {
				Debug.Log("collected_stash "+collected_stash);
				Debug.Log("hidden_stash "+GlobalGameSettings.SharedInstance.hidden_stash);
				// Progress is saved only for numbered levels.
				GlobalGameSettings.SharedInstance.current_hidden_stash = collected_stash;

				GlobalGameSettings.SharedInstance.pickUpTrophyAndLevelComplete ();
				GlobalGameSettings.SharedInstance.setScore(seconds);
			} else {
				// The training level marks itself done and keeps the larger of the old and new
				// seconds.
				GlobalGameSettings.SharedInstance.levels[0] = 1;
				GlobalGameSettings.SharedInstance.saveLevelsProgress();
				
				if (seconds > GlobalGameSettings.SharedInstance.levelTime0) {
					GlobalGameSettings.SharedInstance.levelTime0 = seconds;
				}
			}
			GlobalGameSettings.SharedInstance.lifetime_wins++;
			GlobalGameSettings.SharedInstance.saveParam("bob4_lifetime_wins", GlobalGameSettings.SharedInstance.lifetime_wins);
			if (Application.loadedLevelName == "Level0") {
				// Finishing training sets the current level to 1 and loads BobsRoom. Other levels
				// load LevelComplete.
				GlobalGameSettings.SharedInstance.currentLevelNumber = 1;
			}
			if (Application.loadedLevelName == "Level0") {
				Application.LoadLevel("BobsRoom");
			} else {
				Application.LoadLevel("LevelComplete");
			}
			return;
		}
		
		//Интересны переходы боба в тень
		if (currentAction == "bobShadowIn") {
			// Hiding ends on the enemies layer and frees Bob, so he can use gadgets or walk out.
			bobSprite.sortingLayerName = "enemies";
			currentAction = "bobInShadow";
			playerAnim.AnimationName = "anim_shadow";
			playerAnim.timeScale = 1f;
			isBusy = false;
			return;
		}
		
		if (currentAction == "bobShadowOut") {
			playerAnim.timeScale = 1f;
			currentAction = "bobStay";
			playerAnim.AnimationName = "anim_idle1";
			isBusy = false;
			return;
		}
		
		if (currentAction == "bobLiftIn") {
			// Lift doors close with Bob inside. The 0.6 s readyToElevate wait in FixedUpdate
			// follows.
			objectNearBob.gameObject.GetComponent<ElevatorScript>().CloseDoors("bob");
			removeObjectNearBob();
			bobSprite.sortingLayerName = "background";
			bobSprite.sortingOrder = -1;
			currentAction = "readyToElevate";
			playerAnim.AnimationName = "anim_idle1";
			bobInElev.position = transform.position;
			timerWaitForLiftDoors = 0.6f;
			
			return;
		}		
		
		if (currentAction == "actionSide") {
			// actionSide stays in its state and only switches to the second side animation; the
			// open screen frees Bob through UnFreezeBob.
			playerAnim.AnimationName = "anim_action_side2";
			return;
		}
	}
	
	//небольшой толчок в сразу после открытия итоговой базы, дабы он не убежал 
	private void littleMove () {
		// The two shifts cancel, so Bob ends at the same position.
		transform.position = new Vector3 (transform.position.x - 0.1f, transform.position.y, transform.position.z);
		transform.position = new Vector3 (transform.position.x + 0.1f, transform.position.y, transform.position.z);
	}
	
	public string getDirection () {
		return lastDirection;
	}
	
	
	public void cameraTipShow() {
			GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().showTips(2);
	}
	
	public void cameraTipHide() {
			GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(2);
	}
	
	/// <summary>
	/// Returns the highest slot index holding value 4, checking 2, then 1, then 0, or -1 if none
	/// holds it.
	/// </summary>
	private int getShockerSlotNumber () {
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == 4) {
			return 2;
		} else {
			if(GlobalGameSettings.SharedInstance.gadgetSlots[1] == 4) {
				return 1;
			} else {
				if(GlobalGameSettings.SharedInstance.gadgetSlots[0] == 4) {
					return 0;
				} else {
					return -1;
				}
			}
		}
	}

	/// <summary>
	/// Uses the gadget in one slot, chosen by its value. Value 1 opens a padlock in reach, 2
	/// photographs a near camera, 3 needs a guard body for the box, 5 fires the long shocker, and 6
	/// opens or closes the umbrella. Each use empties the slot and records the value for restoring.
	/// </summary>
	public void useGadgetInSlot (int slotNumber) {
		if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 1 && objectNearBobName == "Padlocks" && !isBusy) {
					usedGadgetSlot[slotNumber] = 1;
					if (recOn) {
						usedGadgetSlotRecon[slotNumber] = 1;
					}
					Debug.Log(objectNearBob.name);
					// The tag is written as Padlocks, so the rewind's padlock case closes this
					// door.
					writeEventForRewind(objectNearBob.name, "Padlocks");
					
					GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("doorOpenSound");
					objectNearBob.GetComponent<PadScript>().openSidedoor(); 
					GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(1);
				
				removeObjectNearBob();
				isBusy = true;
				currentAction = "bobGetMoney";
					playerAnim.AnimationName = "anim_action_side";
					animationTimer = 0.3f;
					isAnimation = true;
		}
		
		// The photo plays for 1.5 s. SwitchAnim then disables the camera through cameraOff.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 2 && cameraNearBob != null) {
					if(currentTipNumber == 10){
						TipsMachine.HideTip();
					}
					usedGadgetSlot[slotNumber] = 2;
					if (recOn) {
						usedGadgetSlotRecon[slotNumber] = 2;
					}
					
					writeEventForRewind(cameraNearBob.name, "Cameras");
					
					currentAction = "photo";
					playerAnim.AnimationName = "anim_photo_side";
					animationTimer = 1.5f;
					isAnimation = true;
					isBusy = true;
					GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobPhoto");
					GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(2);
				bobInShadow = false;
				body.simulated = true;
					

		}
		
		// The box takes 0.6 s, after which SwitchAnim renames the guard body.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 3 && enemyNearBobName == "Body") {
					if(currentTipNumber == 12){
						TipsMachine.HideTip ();
					}
					usedGadgetSlot[slotNumber] = 3;
					if (recOn) {
						usedGadgetSlotRecon[slotNumber] = 3;
					}
					
					upKey = false;
					isBusy = true;
					currentAction = "box";
					playerAnim.AnimationName = "anim_action_box";
					animationTimer = 0.6f;
					isAnimation = true;
					
					GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(3);

		}
		
		
		// The long shocker needs no target check here; its hit flag turns on 0.4 s in.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 5) {
					usedGadgetSlot[slotNumber] = 5;
					if (recOn) {
						usedGadgetSlotRecon[slotNumber] = 5;
					}
					playerAnim.timeScale = 1f;
					currentAction = "shocker2";
					playerAnim.AnimationName = "anim_attack_shocker2";
					animationTimer = 1.3f;
					isAnimation = true;
					isBusy = true;
					
					this.GetComponent<AudioSource>().PlayOneShot(shockerShot);
					GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(5);
		}
		

		if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 6) {
			// The first press while standing opens the umbrella and keeps the slot. The next press
			// in the umbrella state closes it and empties the slot.
			if(currentAction == "bobStay"){
					isBusy = true;
					currentAction = "umbrella_in";
					playerAnim.AnimationName = "anim_umbrella_in";
					animationTimer = 1.3f;
					isAnimation = true;
					bobInShadow = true;
					body.simulated = false;
			}
			
			if (currentAction == "umbrella") {
				usedGadgetSlot[slotNumber] = 6;
				if (recOn) {
					usedGadgetSlotRecon[slotNumber] = 6;
				}
				isBusy = true;
				currentAction = "umbrella_out";
				playerAnim.AnimationName = "anim_umbrella_out";
				animationTimer = 0.3f;
				isAnimation = true;
				bobInShadow = false;
				body.simulated = true;
				GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
				GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(6);
			}
		}
	}
	
	/// <summary>
	/// Appends one entry to all three checkpoint lists while recording; outside recording it does
	/// nothing.
	/// </summary>
	public void writeEventForRewind(string objectName, string objectTag){
		if (recOn) {
			checkPointsVec.Add (new Vector2 (transform.position.x, transform.position.y));
			thisEvent.Add(GameObject.Find(objectName));
			thisEventTags.Add(objectTag);
			checkpointPos ++;
		}
	}
	
	
	//скипаем запись о стэйре с тем же номером
	private bool CheckSameStair (string newName) {
		
		if (rewind) {
			return true;
		}
		
		if (thisEvent.Count == 0) {
			return true;
		}
		
		// A stair entry directly after another is compared by the last character of the two names.
		// On a match the older entry is dropped from all three lists and false is returned.
		if (thisEventTags[thisEventTags.Count-1] != "Stairs") {
			return true;
		}
		
		string lastName = thisEvent[thisEvent.Count-1].name;
		// Example: recorded stair2 and new stair12 both end in 2, so they count as the same stair.
		// newName must not be empty.
		if (lastName.Substring(lastName.Length -1) == newName.Substring(newName.Length-1)) {
			thisEvent.RemoveAt(thisEvent.Count-1);
			thisEventTags.RemoveAt(thisEventTags.Count-1);
			checkPointsVec.RemoveAt(checkPointsVec.Count-1);
			checkpointPos --;
			return false;
		} else {
			return true;
		} 
	}
	
	/// <summary>
	/// Same rule as CheckSameStair, applied to consecutive Elevators entries.
	/// </summary>
	private bool CheckSameElevator (string newName) {
		
		if (rewind) {
			return true;
		}
		
		if (thisEvent.Count == 0) {
			return true;
		}
		
		if (thisEventTags[thisEventTags.Count-1] != "Elevators") {
			return true;
		}
		
		string lastName = thisEvent[thisEvent.Count-1].name;
		
		Debug.Log ("lastName " + lastName);
		
		Debug.Log ("newName " + newName);
		
		if (lastName.Substring(lastName.Length -1) == newName.Substring(newName.Length-1)) {
			thisEvent.RemoveAt(thisEvent.Count-1);
			thisEventTags.RemoveAt(thisEventTags.Count-1);
			checkPointsVec.RemoveAt(checkPointsVec.Count-1);
			checkpointPos --;
			return false;
		} else {
			return true;
		} 
	}
	/// <summary>
	/// Records an enemy interaction like writeEventForRewind, after clearing bobKick.
	/// </summary>
	public void interactWithEnemy(string objectName, string objectTag){
		bobKick = false;  
		if (recOn) {
			checkPointsVec.Add (new Vector2 (transform.position.x, transform.position.y));
			thisEvent.Add(GameObject.Find(objectName));
			thisEventTags.Add(objectTag);
			checkpointPos ++;
		}
	}
	
	/// <summary>
	/// Looks the detective up again by name, for when the Detective object is replaced.
	/// </summary>
	public void setNewDetective () {
		detective = GameObject.Find ("Detective").GetComponent<DetectiveScript>();
	}
	
	/// <summary>
	/// Starts the rewind: shows the game-over screenshot as a sprite, moves Bob to height 10,
	/// speeds time to 1.1, stops recording and clears every near target. Update then counts 20
	/// frames and calls restoreBobStateBeforeAlert.
	/// </summary>
	public void startRewind() {
		screenshotCount = 20;
		
		RewindScreen.sprite = Sprite.Create (endGameScreenshot, new Rect (0, 0, endGameScreenshot.width, endGameScreenshot.height), new Vector2 (0.5f, 0.5f), 100);

		body.isKinematic = true;
		transform.localPosition = new Vector3(transform.localPosition.x, 10, 0);			
		GameObject.Find("LevelObjects").GetComponent<ScreensInput>().SetRewindMusic();
		Time.timeScale = 1.1f;
		
		GameObject.Find ("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobBustedSoundStop");
		recOn = false;
		rewind = true;
		bobFinish = true;
		// Bob stays busy during the rewind only if detectiveCatch is set.
		isBusy = detectiveCatch;
		
		removeObjectNearBob();
		cameraNearBob = null;
		cameraTipHide();
		enemyNearBob = null;
		enemyNearBobName = "none";
		GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(3);

		detective.restartDetective();
		currentAction = "bobStay";
		resetAction();
		
		RewindNoise.sortingLayerName = "screens";
		RewindNoise.sortingOrder = 20;
		RewindNoiseAnim.timeScale = 2f;
		GameObject.Find("endDoor").GetComponent<ExitDoorScript>().hideArrows();
	}
	
	/// <summary>
	/// Ends the rewind. It hides the noise, returns time and music to normal, resets the alert
	/// door, and writes back money, timer, gadgets used since the alert and the stash count from
	/// gotAlert.
	/// </summary>
	private void restoreBobStateBeforeAlert() {
		RewindNoise.sortingLayerName = "Default";
		RewindNoise.sortingOrder = -20;
		RewindNoiseAnim.timeScale = 0;
		
		body.isKinematic = false;
		rewind = false;
		bobFinish = false;
		leftKey = false;
		rightKey = false;
		Time.timeScale = 1f;
		GameObject.Find("LevelObjects").GetComponent<ScreensInput>().ReturnOriginalMusic();
		
		//Время до начала детекивной базы
		GameObject.Find("alertDoor").GetComponent<LevelAlertScript>().resetDoor();

		//верну бобу очки и таймер перед базой
		GlobalGameSettings.SharedInstance.levelMoney = moneyBeforeRecon;
		GameObject.Find ("MoneyCounter").GetComponent<MoneyCounterScript>().setScoreAfterRewind(moneyBeforeRecon);
		GameObject.Find ("TimeCounter").GetComponent<TimeCounterScript>().setTimer(timeBeforeRecon);

		bobCatched = false;
		isBusy = false;
		this.GetComponent<AudioSource>().Stop();
		resetAction();
		restoreUsedGadgetsRewind();
		GameObject.Find ("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();

		collected_stash = collected_stash_beforeAlert;
	}
	
	/// <summary>
	/// Puts back every gadget used this level. Slots with no recorded use keep their current value.
	/// </summary>
	public void restoreUsedGadgets() {
		if (usedGadgetSlot[0] > 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots[0] = usedGadgetSlot[0];
		}
		if (usedGadgetSlot[1] > 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots[1] = usedGadgetSlot[1];
		}
		if (usedGadgetSlot[2] > 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots[2] = usedGadgetSlot[2];
		}
	}

	/// <summary>
	/// Puts back only gadgets used since recording began. Slots with a recorded 0 are left as they
	/// are.
	/// </summary>
	private void restoreUsedGadgetsRewind() {
		if (usedGadgetSlotRecon[0] > 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots[0] = usedGadgetSlotRecon[0];
		}
		if (usedGadgetSlotRecon[1] > 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots[1] = usedGadgetSlotRecon[1];
		}
		if (usedGadgetSlotRecon[2] > 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots[2] = usedGadgetSlotRecon[2];
		}		
	}

	/// <summary>
	/// Closes whichever note, code panel or laptop screen is open and frees Bob, the same way an
	/// arrow key does.
	/// </summary>
	public void autoRemoveScreens () {
			if (currentAction == "showPaper") {
				isBusy = false;
				Destroy(note);	
				currentAction = "bobStay";
				resetAction();
			}
			if (currentAction == "showCodePanel") {
				isBusy = false;
				Destroy(codePanel);
				currentAction = "bobStay";
				resetAction();
			}
			if (currentAction == "showComputer") {
				isBusy = false;
				Destroy(computer);
				currentAction = "bobStay";
				resetAction();
			}	
	}

	/// <summary>
	/// Leaves hiding at once, without the shadow-out animation.
	/// </summary>
	public void stepFromShadow() {
		bobInShadow = false;
		body.simulated = true;
		currentAction = "bobStay";
		resetAction();
	}
	
}
