/*
 * Runs a timed wire-cutting puzzle. Start fills an 8 by 8 grid with wire blocks, lays random wires
 * from start circles on the bottom row up to the top row until a layout passes the checks in
 * buildWireAgain, and marks one signal end as the wire to cut. Update counts down a time limit set
 * by scene name, raycasts each click to pick a wire, and after a 0.1 s delay cutWire compares the
 * picked wire with the marked one. A match opens the panel named through addLaserName and moves
 * the laser to y -10; a mismatch or timeout sets the shared gameover flag. Either way the object
 * destroys itself after a short delay, and the hero is unfrozen only on a match. In the easy skin
 * mode only two wires are built, and orange acts as wire 2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WiresScript : MonoBehaviour {

	int[] wireLengthArray = new int[3];
	int buildCount = 400;
	/// <summary>
	/// One-based number of the wire whose signal end was marked; cutWire compares it with
	/// nippersCurentWire.
	/// </summary>
	int currentWireToCut;
	RaycastHit2D hit;
	/// <summary>
	/// Number of the wire being laid, plus one for each wire that reached the top row; reaching 4
	/// ends a build pass.
	/// </summary>
	int wireCount;
	/// <summary>
	/// Starting value of 1 or 2 plus one per downward step; isValidWireSegment allows a turn
	/// downward only while it is at most 1.
	/// </summary>
	int circleCount;
	/// <summary>
	/// Travel direction: 1 moves to the previous column, 2 to the previous row (higher y), 3 to the
	/// next column, 4 to the next row.
	/// </summary>
	int curDirection;
	int curPosX;
	int curPosY;
	/// <summary>
	/// Indexed [row, column]; row 0 is the top (local y 1.45), row 7 the bottom (y -2.05), and
	/// columns run from x -1.6 in steps of 0.5.
	/// </summary>
	GameObject[,] _wires = new GameObject[8,8];
	
	Vector3 inputPos;
	Vector3 mousePos;
	
	int wiresId = 1;
	Camera guiCamera;

	public LayerMask layerMask;

	public Sprite signalsEndSprite;
	
	string currentWire;
	
	GameObject blockWire;
	/// <summary>
	/// Seconds left before the object destroys itself once a cut or timeout has happened: 1.0 after
	/// a correct cut, 0.5 otherwise.
	/// </summary>
	float timer;
	bool found;
	/// <summary>
	/// Set by a finished cut or a timeout; it stops input, the countdown and any pending cut.
	/// </summary>
	bool isWireCut;
	public Sprite nippersClose;
	Transform nippers;
	/// <summary>
	/// One-based index of the wire the nippers were last moved to; nippersPosX holds its x at index
	/// minus one.
	/// </summary>
	int nippersCurentWire = 1;
	float[] nippersPosX = new float[3];
	string laserName;
	string electricPanelName;
	float closeTimer;
	public Sprite greenSprite;
	public Sprite blueSprite;
	public Sprite orangeSprite;
	/// <summary>
	/// Time limit in seconds; Start overrides the default of 19 for certain scene names and may add
	/// a trophy bonus.
	/// </summary>
	float closeStopTime = 19.0f;
	float mSec;
	float mSec2;
	float mSec3;
	int mlSec;
	int Sec;
	public GameObject wiresTimer;

	AlarmCounterScript wiresTimerText;

	bool startTimer;

	/// <summary>
	/// One-second delay before the countdown starts; beginTimer is true while it runs.
	/// </summary>
	float start = 1.0f;
	bool beginTimer = true;

	/// <summary>
	/// Number of the next wireSignalEnd object to place; a wire that reaches the top row takes it
	/// and increments it.
	/// </summary>
	int signalsStand;

	/// <summary>
	/// Set when a wire was clicked; the cut itself follows once cutTimer has run out.
	/// </summary>
	bool isCut;

	public AudioClip nippersCutSound;
	float cutTimer = 0.1f;
	public AudioClip nippersMoveSound;

	public AudioClip electricOpenSound;

	/// <summary>
	/// Consecutive failed placement attempts; each success resets it, so a pass gives up after 40
	/// failures in a row.
	/// </summary>
	int changeWireCount;

	/// <summary>
	/// Crossing blocks (types 5 and 6) placed in the current pass; buildWireAgain needs at least 4.
	/// </summary>
	int crossCount;
	
	/// <summary>
	/// Blocks placed in the current pass; buildWireAgain needs at least 36.
	/// </summary>
	int wireBlocks;
	
	Transform wiresContainer;

	// Use this for initialization
	void Start () {
		if (!GlobalGameSettings.SharedInstance.mobileControl) {
			Destroy (GameObject.Find ("mobileNippers"));
			Destroy (GameObject.Find ("mobileLeft"));
			Destroy (GameObject.Find ("mobileRight"));
			Destroy (GameObject.Find ("closeComputer"));
		}
		wiresContainer = gameObject.transform;
		nippers = GameObject.Find("nippers").transform;
		guiCamera = GameObject.Find ("MainCamera").GetComponent<Camera>();
		wiresTimerText = wiresTimer.GetComponent<AlarmCounterScript> ();
		setUpWires ();
		currentWire = "green";
		timer = 1.0f;
		// Nippers x for each wire, taken from the wire's own x so the nippers line up with it;
		// index 0 is green, 1 blue, 2 orange.
		nippersPosX [0] = GameObject.Find ("wireGreen").transform.position.x - 0.6f;
		nippersPosX [1] = GameObject.Find ("wireBlue").transform.position.x - 0.6f;
		nippersPosX [2] = GameObject.Find ("wireOrange").transform.position.x - 0.6f;

		if (Application.loadedLevelName == "France3") {
			closeStopTime = 20.0f;
		}

		if (Application.loadedLevelName == "France4") {
			closeStopTime = 18.0f;
		}

		if (Application.loadedLevelName == "France5") {
			closeStopTime = 15.0f;
		}

		if (Application.loadedLevelName == "France7") {
			closeStopTime = 12.0f;
		}

		if (Application.loadedLevelName == "France9") {
			closeStopTime = 10.0f;
		}

		if (Application.loadedLevelName == "France10") {
			closeStopTime = 8.0f;
		}

		if (Application.loadedLevelName == "France11") {
			closeStopTime = 5.0f;
		}

		if (Application.loadedLevelName == "France12") {
			closeStopTime = 5.0f;
		}

		if (Application.loadedLevelName == "France13") {
			closeStopTime = 5.0f;
		}

		// The trophy bonus adds to the scene's limit; for example France5 gives 15 s plus
		// wiresPanelTimerCoef.
		if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(8)) {
			closeStopTime += GlobalGameSettings.SharedInstance.wiresPanelTimerCoef;
		}

		closeTimer = closeStopTime;
		mSec = 0;
		mSec2 = 0;
		mSec3 = 0;
		mlSec = 99;

		// The seconds display starts at the whole part of the limit and is counted down separately
		// from closeTimer.
		Sec = Mathf.FloorToInt (closeStopTime);

		GetComponent<AudioSource> ().PlayOneShot (electricOpenSound);

		// Easy mode hides the third signal end and the blue wire, matching the two-wire layout
		// built in constructWires.
		if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy) {
			GameObject.Find ("wireSignalEnd3").SetActive (false);
			GameObject.Find ("wireBlue").SetActive (false);
			GameObject.Find ("mobileNippersBlue").SetActive (false);
		}

		// Nippers stay invisible (alpha 0) until PrepareToCut shows them on the first click.
		GameObject.Find ("nippers").GetComponent<SpriteRenderer>().color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		// Caught by someone else, the hero leaves the puzzle at once; its own cut or timeout
		// (isWireCut) shows for a moment first.
		if (GlobalGameSettings.SharedInstance.gameover && !isWireCut) {
			Destroy (gameObject);
		}
		
		// закрытие проводов
		if (isCut && !isWireCut) {
			// The 0.1 s delay between the click and the cut; isCut blocks further clicks
			// meanwhile.
			cutTimer -= Time.deltaTime;
			if (cutTimer <= 0){
				cutWire ();
			}
		}

		if (beginTimer) {
			start -= Time.deltaTime;
			if (start <= 0){
				beginTimer = false;
				startTimer = true;
			}
		}

		// таймер
		if (startTimer) {
			closeTimer -= Time.deltaTime;
			mSec += Time.deltaTime;
			mSec2 += Time.deltaTime;
			mSec3 += Time.deltaTime;

			// mlSec drops 1 every 0.05 s and a further 8 every 0.1 s, so 100 a second, and is reset
			// to 99 each whole second.
			if (mSec3 >= 0.05f) {
				mSec3 = 0.0f;
				mlSec -= 1;
			}

			if (mSec2 >= 0.1f) {
				mSec2 = 0.0f;
				mlSec -= 8;
			}

			if (mSec >= 1) {
				mSec = 0.0f;
				mlSec = 99;
				Sec -= 1;
			}
			
			wiresTimerText.showSeconds(Sec);
			wiresTimerText.showMSeconds(mlSec);
		}

		// закрытие провода если время закончилось
		if (closeTimer <= 0 && !isWireCut) {
			isWireCut = true;
			startTimer = false;
			timer = 0.5f;
			wiresTimerText.showSeconds(0);
			wiresTimerText.showMSeconds(0);
			GlobalGameSettings.SharedInstance.gameover = true;
		}

		if (!isWireCut) {
			mousePos = GetInputPosition ();
			inputPos = guiCamera.ScreenToWorldPoint (mousePos);
			inputPos.z = 0;
			
			// The ray has a zero direction, so only a collider under the pointer's own position on
			// layerMask can be hit.
			hit = Physics2D.Raycast (inputPos, new Vector2(0, 0), 1.5f, layerMask);

			if (HasInput() && !isCut && hit.collider != null) {
				if (hit.collider.name == "closeComputer"){
				}

				if (hit.collider.name == "wireGreen" || hit.collider.name == "mobileNippersGreen"){
					nippersCurentWire = 1;
					nippers.transform.position = new Vector2 (nippersPosX[nippersCurentWire - 1] - 0.2f, nippers.transform.position.y);
					PrepareToCut();
				}

				if (hit.collider.name == "wireBlue" || hit.collider.name == "mobileNippersBlue"){
					nippersCurentWire = 2;
					nippers.transform.position = new Vector2 (nippersPosX[nippersCurentWire - 1] - 0.2f, nippers.transform.position.y);
					PrepareToCut();
				}

				if (hit.collider.name == "wireOrange" || hit.collider.name == "mobileNippersOrange") {
					// In easy mode the orange wire counts as wire 2 but keeps orange's position,
					// so the index into nippersPosX is used without the minus one.
					if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy) {
						nippersCurentWire = 2;
						nippers.transform.position = new Vector2 (nippersPosX[nippersCurentWire] - 0.2f, nippers.transform.position.y);
					}
					else {
						nippersCurentWire = 3;
						nippers.transform.position = new Vector2 (nippersPosX[nippersCurentWire - 1] - 0.2f, nippers.transform.position.y);
					}
					PrepareToCut();
				}
			}
		}
		
		if (isWireCut) {
			timer -= Time.deltaTime;
			if (timer <= 0){
				// Only a correct cut leaves gameover false, so only then is the hero unfrozen.
				if (!GlobalGameSettings.SharedInstance.gameover){
					GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(true);
				}
				Destroy (gameObject);
			}
		}
	}

	void PrepareToCut(){
		GameObject.Find ("nippers").GetComponent<SpriteRenderer>().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		// Moves the mobile wire buttons out of view once a cut has been chosen.
		GameObject.Find ("mobileWiresButtons").transform.localPosition = new Vector2 (0.0f, -20.0f);
		isCut = true;
	}

	void cutWire () {
		isCut = false;
		isWireCut = true;
		startTimer = false;
		
		GetComponent<AudioSource> ().PlayOneShot (nippersCutSound);

		// Swaps the chosen wire's sprite for its cut sprite; in easy mode wire 2 is the orange
		// wire.
		if (nippersCurentWire == 1) {
			GameObject.Find ("wireGreen").GetComponent<SpriteRenderer> ().sprite = greenSprite;
		}

		if (nippersCurentWire == 2) {
			if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy) {
				GameObject.Find ("wireOrange").GetComponent<SpriteRenderer> ().sprite = orangeSprite;
			}
			else {
				GameObject.Find ("wireBlue").GetComponent<SpriteRenderer> ().sprite = blueSprite;
			}
		}

		if (nippersCurentWire == 3) {
			GameObject.Find ("wireOrange").GetComponent<SpriteRenderer> ().sprite = orangeSprite;
		}
		
		GameObject.Find ("nippers").GetComponent<SpriteRenderer>().sprite = nippersClose;

		// A correct cut plays the laser sound, opens the panel and moves the laser to y -10, using
		// the names stored by addLaserName.
		if (currentWireToCut == nippersCurentWire){
			GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound ("laserOutSound");
			timer = 1.0f;
			GameObject.Find (electricPanelName).GetComponent<PanelScript> ().openPanel();
			GameObject.Find (laserName).transform.position = new Vector3 (GameObject.Find (laserName).transform.position.x, -10.0f, 0.0f);
		} else {
			timer = 0.5f;
			GlobalGameSettings.SharedInstance.gameover = true;
		}
		
	}

	/// <summary>
	/// Creates the 64 block objects once, then runs a first build pass and keeps rebuilding through
	/// buildWireAgain until a layout is accepted. This first pass starts with wireCount at 2 and
	/// places all three start circles, so it lays only the wire from column 1 before switching to
	/// column 5.
	/// </summary>
	void setUpWires () {
		float x = -1.6f;
		float y = 1.45f;
		
		signalsStand = 1;
		changeWireCount = 0;
		crossCount = 0;
		wireBlocks = 0;
		wireLengthArray [0] = 0;
		wireLengthArray [1] = 0;
		wireLengthArray [2] = 0;

		for (int i = 0; i < 8; i++) {
			for (int j = 0; j < 8; j++) {
				_wires [i, j] = addBlockWire (x, y);
				x += 0.5f;
			}
			x = -1.6f;
			y -= 0.5f;
		}

		wireCount = 2;
		circleCount = 1;
		curDirection = 2;
		// Every wire starts on a circle in row 7 and is laid from row 6 upward; start columns are
		// 1, 3 and 5.
		curPosX = 1;
		curPosY = 7;

		_wires [curPosY, curPosX].GetComponent<WireBlock> ().setupBlock (8); // стартовый кружок
		_wires [7, 3].GetComponent<WireBlock> ().setupBlock (8); // стартовый кружок
		_wires [7, 5].GetComponent<WireBlock> ().setupBlock (8); // стартовый кружок

		curPosY -= 1;

		while (wireCount < 4 && changeWireCount < 40) {
			addWireBlock ();
		}

		while (!found) {
			buildWireAgain ();
		}
	}

	/// <summary>
	/// Once a layout passes, the marked wire is chosen at random. In normal mode wire 3 has a
	/// chance of 1/2 and wires 2 and 1 have 1/4 each, because Range(0.01, 0.99) falls below 0.5
	/// half of the time. In easy mode wires 2 and 1 have 1/2 each.
	/// </summary>
	void buildWireAgain () {
		// Each rejected layout is rebuilt by constructWires and checked again by the loop in
		// setUpWires, until a layout has at least 4 as wireCount, 4 crossings, 36 placed blocks
		// and all signal ends at local y of 2.0 or below.
		if (wireCount < 4 || crossCount < 4 || wireBlocks < 36) {
			constructWires();
		}
		else {
			if (!isWireSignalsEndRight()) {
				constructWires ();
			}
			else {
				found = true;
				// This value is replaced later when a cut or timeout sets timer.
				timer = 100.0f;
				
				float random = UnityEngine.Random.Range (0.01f, 0.99f);
				
				if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy) {
					if (random < 0.5f) {
						currentWireToCut = 2;
					}
					else {
						currentWireToCut = 1;
					}
				}
				else {
					if (random < 0.5f) {
						currentWireToCut = 3;
					}
					else {
						random = UnityEngine.Random.Range (0.01f, 0.99f);
						if (random < 0.5f) {
							currentWireToCut = 2;
						}
						else {
							currentWireToCut = 1;
						}
					}
				}
				
				GameObject.Find ("wireSignalEnd" + currentWireToCut).GetComponent<SpriteRenderer> ().sprite = signalsEndSprite;
			}
		}
	}

	/// <summary>
	/// Rejects the layout if any active signal end has a local y above 2.0; in easy mode only ends
	/// 1 and 2 are checked.
	/// </summary>
	bool isWireSignalsEndRight () {
		if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy) {
			if (GameObject.Find ("wireSignalEnd1").transform.localPosition.y > 2.0f) {
				return false;
			}
			if (GameObject.Find ("wireSignalEnd2").transform.localPosition.y > 2.0f) {
				return false;
			}
		}
		else {
			if (GameObject.Find ("wireSignalEnd1").transform.localPosition.y > 2.0f) {
				return false;
			}
			if (GameObject.Find ("wireSignalEnd2").transform.localPosition.y > 2.0f) {
				return false;
			}
			if (GameObject.Find ("wireSignalEnd3").transform.localPosition.y > 2.0f) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Clears every block and lays the wires again from the start circles. Normal mode starts at
	/// wireCount 1, so the wires from columns 1, 3 and 5 are laid in turn. Easy mode starts at 2,
	/// which skips column 3 and lays only columns 1 and 5.
	/// </summary>
	void constructWires () {
		signalsStand = 1;

		for (int i = 0; i < 8; i++) {
			for (int j = 0; j < 8; j++) {
				_wires [i, j].GetComponent<WireBlock> ().resetBlock();
			}
		}

		changeWireCount = 0;
		crossCount = 0;
		wireBlocks = 0;

		if (GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy) {
			wireCount = 2;
		}
		else {
			wireCount = 1;
		}

		circleCount = 1;
		curDirection = 2;
		curPosX = 1;
		curPosY = 7;
		
		_wires [curPosY, curPosX].GetComponent<WireBlock> ().setupBlock (8); // стартовый кружок

		if (!GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy) {
			_wires [7, 3].GetComponent<WireBlock> ().setupBlock (8); // стартовый кружок
		}
		_wires [7, 5].GetComponent<WireBlock> ().setupBlock (8); // стартовый кружок
		
		curPosY -= 1;

		while (wireCount < 4 && changeWireCount < 40) {
			addWireBlock ();
		}
	}

	/// <summary>
	/// Makes one attempt to extend the current wire with a random block type from 1 to 8 (Range's
	/// upper bound is exclusive). On the top row the wire is ended with a block matching its
	/// direction, and its signal end is placed 0.5 above that block.
	/// </summary>
	void addWireBlock () {
		int blockRand = UnityEngine.Random.Range (1, 9);
		changeWireCount += 1;

		if (curPosY == 0) {
			if (curDirection == 1) {
				blockRand = 4;
			}
			if (curDirection == 2) {
				blockRand = 8;
			}
			if (curDirection == 3) {
				blockRand = 3;
			}
			_wires [curPosY, curPosX].GetComponent<WireBlock> ().setupBlock (blockRand);
			GameObject.Find ("wireSignalEnd" + signalsStand).transform.position = new Vector2 (_wires [curPosY, curPosX].transform.position.x, _wires [curPosY, curPosX].transform.position.y + 0.5f);
			signalsStand += 1;
			wireCount += 1;

			// вторая линия
			if (wireCount == 2) {
				// Range(0, 3) gives 0, 1 or 2, and 0 is raised to 1, so the next wire starts with
				// circleCount 1 two times in three and 2 otherwise; at 2 it can never turn
				// downward.
				circleCount = UnityEngine.Random.Range (0, 3);
				if (circleCount < 1) {
					circleCount = 1;
				}
				curDirection = 2;
				curPosX = 3;
				curPosY = 7;
				curPosY -= 1;
			}

			// третья линия
			if (wireCount == 3) {
				circleCount = UnityEngine.Random.Range (0, 3);
				if (circleCount < 1) {
					circleCount = 1;
				}
				curDirection = 2;
				curPosX = 5;
				curPosY = 7;
				curPosY -= 1;
			}
		}

		// добавим новый блок провода
		if (isValidWireSegment (curPosX, curPosY, curDirection, blockRand)) {
			_wires [curPosY, curPosX].GetComponent<WireBlock> ().setupBlock (blockRand);
			changeWireCount = 0; // сбросим счетчик блоков с одинаковым направлением для определенного провода
			wireBlocks += 1;

			if (wireCount == 1) {
				wireLengthArray [0] += 1;
			}

			if (wireCount == 2) {
				wireLengthArray [1] += 1;
			}

			if (wireCount == 3) {
				wireLengthArray [2] += 1;
			}

			if (blockRand == 5 || blockRand == 6) {
				crossCount += 1;
			}
			
			// Corner blocks turn the wire: 1 turns up into right and left into down; 2 turns up
			// into left and right into down; 3 turns down into left and right into up; 4 turns
			// down into right and left into up. Each first change makes the second test false, so
			// a block turns the wire only once.
			if (blockRand == 1) {
				if (curDirection == 2) {
					curDirection = 3;
				}
				if (curDirection == 1) {
					curDirection = 4;
				}
			}
			if (blockRand == 2) {
				if (curDirection == 2) {
					curDirection = 1;
				}
				if (curDirection == 3) {
					curDirection = 4;
				}
			}
			if (blockRand == 3) {
				if (curDirection == 4) {
					curDirection = 1;
				}
				if (curDirection == 3) {
					curDirection = 2;
				}
			}
			if (blockRand == 4) {
				if (curDirection == 4) {
					curDirection = 3;
				}
				if (curDirection == 1) {
					curDirection = 2;
				}
			}
			// движение
			if (curDirection == 2) {
				curPosY -= 1;
			}
			if (curDirection == 4) {
				curPosY += 1;
				circleCount += 1;
			}
			if (curDirection == 1) {
				curPosX -= 1;
			}
			if (curDirection == 3) {
				curPosX += 1;
			}
		}
	}
	
	/// <summary>
	/// Decides whether a block type fits the current cell and direction; cx and cy receive the
	/// current position. The cell the wire will enter next must have wireType at least 8 if entered
	/// sideways or at least 7 if entered vertically. The edge checks come before those neighbour
	/// lookups, so none of them steps outside the grid. Wires never enter column 7, and never go
	/// back down to row 7.
	/// </summary>
	bool isValidWireSegment(int cx, int cy, int curDir, int numSegment) {
		
		// внутренняя слева наверх vertical left
		if (numSegment == 1) {
			if (curDir == 3 || curDir == 4) {
				return false;
			}
			// Corners need a cell whose stepCount is 0.
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount > 0){
				return false;
			}
			if (curDir == 2 && cx == 6) {
				return false;
			}
			if (curDir == 1 && cy == 6) {
				return false;
			}
			if (curDir == 1) {
				// Turning downward is allowed only while circleCount is at most 1, and never in
				// columns 3 or 5.
				if(circleCount > 1 || cx == 3 || cx == 5) {
					return false;
				}
			}
			if (curDir == 2 && _wires[curPosY, curPosX + 1].GetComponent<WireBlock>().wireType < 8) {
				return false;
			}
			if (curDir == 1 && _wires[curPosY + 1, curPosX].GetComponent<WireBlock>().wireType < 7) {
				return false;
			}
		}
		
		// внутренняя справа наверх horizontal top,  слева вверх
		if (numSegment == 2) {
			if (curDir == 1 || curDir == 4) {
				return false;
			}
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount > 0){
				return false;
			}
			if (curDir == 2 && cx == 0) {
				return false;
			}
			if (curDir == 3 && cy == 6) {
				return false;
			}
			if (curDir == 3) {
				if(circleCount > 1 || cx == 3 || cx == 5) {
					return false;
				}
			}
			if (curDir == 2 && _wires[curPosY, curPosX - 1].GetComponent<WireBlock>().wireType < 8) {
				return false;
			}
			if (curDir == 3 && _wires[curPosY + 1, curPosX].GetComponent<WireBlock>().wireType < 7) {
				return false;
			}
		}
		
		// внутренняя справа вниз vertical right,  вверх вправо
		if (numSegment == 3) {
			if (curDir == 1 || curDir == 2) {
				return false;
			}
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount > 0){
				return false;
			}
			if (curDir == 4 && cx == 0) {
				return false;
			}
			if (curDir == 3 && cy == 0) {
				return false;
			}
			if (curDir == 4 && _wires[curPosY, curPosX - 1].GetComponent<WireBlock>().wireType < 8) {
				return false;
			}
			if (curDir == 3 && _wires[curPosY - 1, curPosX].GetComponent<WireBlock>().wireType < 7) {
				return false;
			}
		}
		
		// внутренняя левая вниз right bottom,   вниз вправо
		if (numSegment == 4) {
			if (curDir == 3 || curDir == 2) {
				return false;
			}
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount > 0){
				return false;
			}
			if (curDir == 4 && cx == 6) {
				return false;
			}
			if (curDir == 1 && cy == 0) {
				return false;
			}
			if (curDir == 4 && _wires[curPosY, curPosX + 1].GetComponent<WireBlock>().wireType < 8) {
				return false;
			}
			if (curDir == 1 && _wires[curPosY - 1, curPosX].GetComponent<WireBlock>().wireType < 7) {
				return false;
			}
		}
		
		// прямая вертикаль vertical, вниз вверх, шаг вверх
		// шаг вниз
		if (numSegment == 5 || numSegment == 8) {
			if (curDir == 1 || curDir == 3) {
				return false;
			}
			// Type 5 needs a cell whose stepCount is nonzero, and type 8 one whose stepCount is
			// not 1. Types 6 and 7 below follow the same rule, and types 5 and 6 count as
			// crossings.
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount == 1 && numSegment == 8){
				return false;
			}
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount == 0 && numSegment == 5){
				return false;
			}
			if (curDir == 2 && cy == 0) {
				return false;
			}
			if (curDir == 4 && cy == 6) {
				return false;
			}
			if (curDir == 2 && _wires[curPosY - 1, curPosX].GetComponent<WireBlock>().wireType < 7) {
				return false;
			}
			
			if (curDir == 4 && _wires[curPosY + 1, curPosX].GetComponent<WireBlock>().wireType < 7) {
				return false;
			}
		}
		
		// прямая горизонталь horizontal, влево вправо, шаг влево
		// шаг вправо
		if (numSegment == 6 || numSegment == 7) {
			if (curDir == 2 || curDir == 4) {
				return false;
			}
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount == 1 && numSegment == 7){
				return false;
			}
			if (_wires[curPosY, curPosX].GetComponent<WireBlock>().stepCount == 0 && numSegment == 6){
				return false;
			}
			if (curDir == 1 && cx == 0) {
				return false;
			}
			if (curDir == 3 && cx == 6) {
				return false;
			}
			if (curDir == 1 && _wires[curPosY, curPosX - 1].GetComponent<WireBlock>().wireType < 8) {
				return false;
			}
			
			if (curDir == 3 && _wires[curPosY, curPosX + 1].GetComponent<WireBlock>().wireType < 8) {
				return false;
			}
		}
		
		
		return true;
	}
	
	
	GameObject addBlockWire (float x, float y) {
		// The prefab is spawned at a rounded x and then placed at the exact (x, y). It is parented
		// afterwards, which keeps that world position.
		GameObject wire = Instantiate (	Resources.Load("WireBlock"), new Vector3(NormalDigit(x), y, 0), transform.rotation	) as GameObject;
		wire.transform.localPosition = new Vector2 (x, y);
		wire.transform.parent = wiresContainer;
		// Blocks are named wire1 to wire64 in row order.
		wire.name = "wire" + wiresId;
		wiresId++;
		return wire;
	}
	
	float NormalDigit (float digit){
		// Rounds to two decimals; for example 1.2345 becomes 1.23.
		return Mathf.Round(digit*100.0f)/100.0f;
	}
	
	bool HasInput()
	{
		return Input.GetMouseButtonDown(0);
	}
	
	bool InputReleased()
	{
		return Input.GetMouseButtonUp(0);
	}
	
	Vector3 GetInputPosition()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// Stores the names of the laser and the panel that cutWire uses after a correct cut. By
	/// default it also removes the electricTip object.
	/// </summary>
	public void addLaserName(string lname, string pname, bool withoutTip = true){
		if (withoutTip) {
			Destroy (GameObject.Find ("electricTip"));
		}
		laserName = lname;
		electricPanelName = pname;
	}
}
