/*
 * Runs a sliding-marker puzzle. Start keeps generating a random 11x14 grid until generateGame and
 * testWinTripleStep both accept it, then spawns block, target and marker sprites from it.
 * generateGame walks a cursor through eight straight legs and drops a block past the end of each
 * turning leg so a sliding marker would stop there. It rejects layouts whose target is too near
 * the start, lines up badly with turn points, or can be crossed within three slides. In play,
 * Update turns clicks, on-screen buttons or arrow keys into a heading, and MoveMarker steps the
 * marker one cell every 0.08 s until a block stops it. Reaching the target opens the door named
 * through addDoorName and leaving the board counts as failure; in both cases BobScript is unfrozen
 * and the kit destroys itself 0.4 s later.
 */
using UnityEngine;
using System.Collections.Generic;

public class HackerKitScript : MonoBehaviour {
	
	/// <summary>
	/// Result of the zero-length raycast at the pointer; clicks read it to detect the on-screen
	/// buttons.
	/// </summary>
	private RaycastHit2D hit;
	private Vector3 inputPos;
	private Vector3 mousePos;
	private Camera guiCamera;

	/// <summary>
	/// Limits that raycast to these layers.
	/// </summary>
	public LayerMask layerMask;
	
	/// <summary>
	/// Set when the puzzle ends by success or by leaving the board; it blocks further input and
	/// starts the 0.4 s countdown held in _timer.
	/// </summary>
	private bool       _targetReach = false;
	private float      _timer       = 0;
	private float      _timerStop   = 0.4f;
	
	/// <summary>
	/// Counts down to the next one-cell marker step, so a slide moves at most one cell per 0.08 s,
	/// about 12.5 cells per second.
	/// </summary>
	private float      _timerMarker       = 0;
	private float      _timerMarkerStop   = 0.08f;
	/// <summary>
	/// Marker world position, changed in whole blockDelta steps and used by MoveMarker for the
	/// block, bounds and target tests.
	/// </summary>
	private float      _markerPosX = 0;
	private float      _markerPosY = 0;
	
	/// <summary>
	/// True while the marker slides; every input handler checks it, so a new heading is only taken
	/// once the marker has stopped.
	/// </summary>
	private bool      _isMarkerMove = false;
	/// <summary>
	/// Holds "left", "right", "up" or "down"; MoveMarker compares these strings.
	/// </summary>
	private string      _markerDirection;
	
	/// <summary>
	/// Generator cursor while a layout is built; markerX and markerY keep the cell it started from.
	/// </summary>
	private int  idx = 0;
	private int  idy = 0;
	/// <summary>
	/// Current generator heading and leg length, shared by newDirection, newTarget and
	/// moveGenMarker through these fields.
	/// </summary>
	private string direction = "";
	private int steps = 0;
	private float currentX = 0;
	private float currentY = 0;
	private int markerX = 0;
	private int markerY = 0;
	
	/// <summary>
	/// Layout indexed [column, row]: 0 empty, -1 start, 1 cell crossed by the cursor, 2 block, 3
	/// target.
	/// </summary>
	private int[,] grid      = new int[11,14];
	private int [] gridLine;
	/// <summary>
	/// Number of turning legs generateGame lays before the target leg; Start sets it to 7.
	/// </summary>
	private int kolHodov = 0;
	/// <summary>
	/// World position of cell [0,0]; cell [c,r] sits at (c*blockDelta+deltaX, r*blockDelta+deltaY).
	/// </summary>
	private float deltaX = -1.95f;
	private float deltaY = -2.3f;
	
	/// <summary>
	/// Cleared by moveGenMarker when the cursor cannot advance, ending the current leg early.
	/// </summary>
	private bool isGo = false;
	/// <summary>
	/// Raised by any generation or check step that rejects the layout; Start repeats until a full
	/// pass leaves it false.
	/// </summary>
	private bool regenerate = false;
	
	/// <summary>
	/// Cursor cells at the start (index 0) and after each turning leg; newTarget checks them
	/// against the target.
	/// </summary>
	private List<int>      markersPosX = new List<int>();
	private List<int>      markersPosY = new List<int>();
	
	private GameObject marker;
	private GameObject markerAlpha;
	private GameObject target;
	/// <summary>
	/// Spawned block transforms, scanned by checkBlocks on every marker step.
	/// </summary>
	private List<Transform> blocks = new List<Transform>();
	/// <summary>
	/// The 0.355 spacing between cell centres, used by setBlock, setTarget and setMarker and by
	/// the sliding marker.
	/// </summary>
	private float blockDelta = 0.355f;
	
	private string doorName;
	/// <summary>
	/// Marker rotation at spawn; each heading is applied as a Z turn from it: up 0, left 90, right
	/// -90, down 180.
	/// </summary>
	private Quaternion defaultRot;

	/// <summary>
	/// Played once for each cell the marker advances.
	/// </summary>
	public AudioClip markerSound;
	// переменные при триплпроверке поля (генерации)
	private int       checkMarkerX;
	private int       checkMarkerY;
	private Vec2      tempMarkerCoor;
	/// <summary>
	/// Every resting cell found by checkPath, in the order found; tempMarkerPos is a copy used to
	/// walk a fixed earlier level.
	/// </summary>
	private List<Vec2>      checkMarkerPos = new List<Vec2>();
	private List<Vec2>      tempMarkerPos = new List<Vec2>();
	
	void Start () {		
		// Without mobile control the on-screen arrow and close objects are removed from the scene.
		if(!GlobalGameSettings.SharedInstance.mobileControl){
			Destroy(GameObject.Find("mobileUp"));
			Destroy(GameObject.Find("mobileDown"));
			Destroy(GameObject.Find("mobileLeft"));
			Destroy(GameObject.Find("mobileRight"));
			Destroy(GameObject.Find("closeComputer"));
		}
		guiCamera = GameObject.Find ("MainCamera").GetComponent<Camera> ();
		kolHodov = 7;
		// Generation can fail at many steps, so it repeats until one generateGame pass and its
		// slide check both leave regenerate false; only then are objects spawned.
		regenerate = true;
		while(regenerate) {
			regenerate = false;
			generateGame();
			if(!regenerate){
				testWinTripleStep();
			}
		}
		
		// Sprites are spawned only for block (2) and target (3) cells; cells marked 1 or -1 stay
		// empty.
		for (var k = 0; k < 11; k++){
			for (var l = 0; l < 14; l++){
				if(grid[k,l] == 2){
					setBlock(k,l);
				}
				if(grid[k,l] == 3){
					setTarget(k,l);
				}
			}
		}
		setMarker(markerX,markerY);
			
		// Both timers start full: 0.4 s for the end delay, 0.08 s before the first slide step.
		_timer = _timerStop;
		_timerMarker = _timerMarkerStop;
	}


	void Update () {
		// Once the global game-over flag is set the kit removes itself.
		if(GlobalGameSettings.SharedInstance.gameover){
			Destroy(gameObject);
		}
		if(!_targetReach){
			
			mousePos = GetInputPosition();
			// The screen point is mapped to world space with z forced to 0 so it compares directly
			// with marker positions.
			inputPos = guiCamera.ScreenToWorldPoint (mousePos);
			inputPos.z = 0;
			
			// check raycast from the camera to the mouse click position
			hit = Physics2D.Raycast(inputPos, new Vector2(0,0), 1.5f, layerMask);
			if (HasInput())
			{
				Debug.Log(inputPos);
				if(hit.collider != null){
					// The close button unfreezes Bob without the true flag and destroys the kit at
					// once, skipping the 0.4 s delay.
					if(hit.collider.name == "closeComputer"){
						GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob();
						_isMarkerMove = false;
						_targetReach = true;
						Destroy(marker);
						Destroy(markerAlpha);
						Destroy (gameObject);
					}
					// Each mobile button starts a slide only while the marker is idle; the sprite
					// is reset to defaultRot, then turned to face the heading.
					if(hit.collider.name == "mobileUp"&&!_isMarkerMove){
						_markerDirection = "up";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
					}
					if(hit.collider.name == "mobileDown"&&!_isMarkerMove){
						_markerDirection = "down";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate(0,0,180);
					}
					if(hit.collider.name == "mobileLeft"&&!_isMarkerMove){
						_markerDirection = "left";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate(0,0,90);
					}
					if(hit.collider.name == "mobileRight"&&!_isMarkerMove){
						_markerDirection = "right";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate(0,0,-90);
					}
				}
				// A click also steers when it lies within 0.2 of the marker's row or column; e.g.
				// marker at (0.5, 0.3) and click at (-1, 0.35) differ by 0.05 in y, so the marker
				// slides left.
				if(inputPos.x < marker.transform.position.x){
					if(Mathf.Abs(inputPos.y - marker.transform.position.y) < 0.2f&&!_isMarkerMove){
						_markerDirection = "left";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate(0,0,90);
					}
				}
				if(inputPos.x > marker.transform.position.x){
					if(Mathf.Abs(inputPos.y - marker.transform.position.y) < 0.2f&&!_isMarkerMove){
						_markerDirection = "right";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate(0,0,-90);
					}
				}
				if(inputPos.y > marker.transform.position.y){
					if(Mathf.Abs(inputPos.x - marker.transform.position.x) < 0.2f&&!_isMarkerMove){
						_markerDirection = "up";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
					}
				}
				if(inputPos.y < marker.transform.position.y){
					if(Mathf.Abs(inputPos.x - marker.transform.position.x) < 0.2f&&!_isMarkerMove){
						_markerDirection = "down";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate(0,0,180);
					}
				}
			}

			// Arrow keys give the same headings as the buttons and work whether or not mobile
			// control is on.
			if (Input.GetKeyDown(KeyCode.LeftArrow)&&!_isMarkerMove){
				_markerDirection = "left";
				_isMarkerMove = true;
				marker.transform.rotation = defaultRot;
				marker.transform.Rotate(0,0,90);
			}
			if (Input.GetKeyDown(KeyCode.RightArrow)&&!_isMarkerMove){
				_markerDirection = "right";
				_isMarkerMove = true;
				marker.transform.rotation = defaultRot;
				marker.transform.Rotate(0,0,-90);
			}
			if (Input.GetKeyDown(KeyCode.UpArrow)&&!_isMarkerMove){
				_markerDirection = "up";
				_isMarkerMove = true;
				marker.transform.rotation = defaultRot;
			}
			if (Input.GetKeyDown(KeyCode.DownArrow)&&!_isMarkerMove){
				_markerDirection = "down";
				_isMarkerMove = true;
				marker.transform.rotation = defaultRot;
				marker.transform.Rotate(0,0,180);
			}
		}
		
		// While sliding, one MoveMarker step runs each time the 0.08 s timer runs out; the timer
		// is reset to full, not carried over.
		if(_isMarkerMove){
			_timerMarker -= Time.deltaTime;
			if (_timerMarker <= 0)
			{
				_timerMarker = _timerMarkerStop;
				MoveMarker();
			}
		}
		// After the puzzle ends, wait 0.4 s, then unfreeze Bob with true and remove the kit.
		if (_targetReach)
		{
			_timer -= Time.deltaTime;
			if (_timer <= 0)
			{
				GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(true);
				Destroy(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Rejects layouts solved too quickly: it collects the cells where one, two and three slides
	/// from the start come to rest against a block, and checkPath raises regenerate if any of those
	/// slides crosses the target.
	/// </summary>
	private void testWinTripleStep(){
		int indexCheck = 0;
		// checkPath continues from checkMarkerX/Y, so the probe is reset to the start cell before
		// each of the four headings.
		checkMarkerPos.Clear();
		//проверяем в 4 разных направлениях
		checkMarkerX = markerX;
		checkMarkerY = markerY;
		checkPath(1);
		checkMarkerX = markerX;
		checkMarkerY = markerY;
		checkPath(2);
		checkMarkerX = markerX;
		checkMarkerY = markerY;
		checkPath(3);
		checkMarkerX = markerX;
		checkMarkerY = markerY;
		checkPath(4);
		
		// The first-slide stops are copied; the loop below appends second-slide stops to
		// checkMarkerPos while reading this fixed copy.
		tempMarkerPos.Clear();
		for(int j = 0; j < checkMarkerPos.Count; j++){
			tempMarkerPos.Add(checkMarkerPos[j]);
		}
		int kol = tempMarkerPos.Count;
		for(int i = 0; i < kol; i++){
			
			checkMarkerX = tempMarkerPos[i].x;
			checkMarkerY = tempMarkerPos[i].y;
			checkPath(1);
			
			checkMarkerX = tempMarkerPos[i].x;
			checkMarkerY = tempMarkerPos[i].y;
			checkPath(2);
			
			checkMarkerX = tempMarkerPos[i].x;
			checkMarkerY = tempMarkerPos[i].y;
			checkPath(3);
			
			checkMarkerX = tempMarkerPos[i].x;
			checkMarkerY = tempMarkerPos[i].y;
			checkPath(4);
			
		}
		// kol - 1 points at the last first-slide stop, so the third pass reads from there through
		// every second-slide stop; e.g. 3 first stops and 5 second ones make it scan indices 2 to
		// 7.
		indexCheck = kol - 1;
		
		tempMarkerPos.Clear();
		for(int j = 0; j < checkMarkerPos.Count; j++){
			tempMarkerPos.Add(checkMarkerPos[j]);
		}
		kol = tempMarkerPos.Count;
		// kol fixes the bound, so stops appended during this pass are not explored further.
		for(int i = indexCheck; i < kol; i ++){
			
			checkMarkerX = checkMarkerPos[i].x;
			checkMarkerY = checkMarkerPos[i].y;
			checkPath(1);
			
			checkMarkerX = checkMarkerPos[i].x;
			checkMarkerY = checkMarkerPos[i].y;
			checkPath(2);
			
			checkMarkerX = checkMarkerPos[i].x;
			checkMarkerY = checkMarkerPos[i].y;
			checkPath(3);
			
			checkMarkerX = checkMarkerPos[i].x;
			checkMarkerY = checkMarkerPos[i].y;
			checkPath(4);
			
			indexCheck ++;
		}
		indexCheck = kol - 1;
	}
	
	/// <summary>
	/// Slides the probe one cell at a time in heading 1 (x-1), 2 (x+1), 3 (y+1) or 4 (y-1); it
	/// stops at a block or on leaving the examined range (x or y below 1, x above 10, y above 13),
	/// and leaving that range records nothing.
	/// </summary>
	private void checkPath(int dir){		
		if(dir == 1){
			for (var j = 0; j < 11; j++){
				checkMarkerX--;
				if(checkMarkerX < 1){
					break;
				}
				// A block on the very first cell means the marker cannot move, so no new stop is
				// recorded.
				if(grid[checkMarkerX,checkMarkerY] == 2 && j == 0){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2){
					tempMarkerCoor = new Vec2();
					// The stop is one cell back from the block; e.g. a block reached at x=4 while
					// moving left records x=5.
					tempMarkerCoor.setXY(checkMarkerX+1, checkMarkerY);
					checkMarkerPos.Add(tempMarkerCoor);
					break;
				}
				// The slide crosses the target, so the layout is rejected; the scan still goes on
				// to the next block.
				if(grid[checkMarkerX,checkMarkerY] == 3){
					regenerate = true;
				}
			}
		}
		
		if(dir == 2){
			for (var j = 0; j < 11; j++){
				checkMarkerX++;
				if(checkMarkerX > 10){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2 && j == 0){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2){
					tempMarkerCoor = new Vec2();
					tempMarkerCoor.setXY(checkMarkerX-1, checkMarkerY);
					checkMarkerPos.Add(tempMarkerCoor);
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 3){
					regenerate = true;
				}
			}
		}
		
		//вниз
		if(dir == 3){
			for (var j = 0; j < 14; j++){
				checkMarkerY++;
				if(checkMarkerY > 13){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2 && j == 0){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2){
					tempMarkerCoor = new Vec2();
					tempMarkerCoor.setXY(checkMarkerX, checkMarkerY-1);
					checkMarkerPos.Add(tempMarkerCoor);
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 3){
					regenerate = true;
				}
			}
		}
		
		//вверх
		if(dir == 4){
			for (var j = 0; j < 14; j++){
				checkMarkerY--;
				if(checkMarkerY < 1){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2 && j == 0){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2){
					tempMarkerCoor = new Vec2();
					tempMarkerCoor.setXY(checkMarkerX, checkMarkerY+1);
					checkMarkerPos.Add(tempMarkerCoor);
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 3){
					regenerate = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Advances the marker one cell per call in _markerDirection, first leaving a fading copy at
	/// the old position, and ends the slide when the next cell holds a block.
	/// </summary>
	private void MoveMarker(){
		setMarkerAlpha(_markerPosX,_markerPosY);
		if(_markerDirection == "left"){
			if(checkBlocks(_markerPosX - blockDelta,_markerPosY)){
				_isMarkerMove = false;
			} else {
				_markerPosX -=blockDelta;
				GetComponent<AudioSource>().PlayOneShot(markerSound);
			}
		}
		if(_markerDirection == "right"){
			if(checkBlocks(_markerPosX+blockDelta,_markerPosY)){
				_isMarkerMove = false;
			} else {
				_markerPosX +=blockDelta;
				GetComponent<AudioSource>().PlayOneShot(markerSound);
			}
		}
		if(_markerDirection == "up"){
			if(checkBlocks(_markerPosX,_markerPosY+blockDelta)){
				_isMarkerMove = false;
			} else {
				_markerPosY +=blockDelta;
				GetComponent<AudioSource>().PlayOneShot(markerSound);
			}
		}
		if(_markerDirection == "down"){
			if(checkBlocks(_markerPosX,_markerPosY-blockDelta )){
				_isMarkerMove = false;
			} else {
				_markerPosY -=blockDelta;
				GetComponent<AudioSource>().PlayOneShot(markerSound);
			}
		}
		// Written on every call, so a blocked step just re-applies the unchanged position.
		marker.transform.position = new Vector2(_markerPosX,_markerPosY);
		
		// The limits sit one spacing outside the grid: x below -2.305 or above 1.955, or y below
		// -2.655 or above 2.67, ends the attempt as a failure.
		if(_markerPosX < deltaX-(blockDelta)||_markerPosX > (11*blockDelta+deltaX)||
		   _markerPosY < deltaY - blockDelta||_markerPosY > (14*blockDelta+deltaY)){
			GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("hackerFailSound");
			GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob();
			_isMarkerMove = false;
			_targetReach = true;
			Destroy(marker);
			Destroy(markerAlpha);
		}
		// Success needs the marker within 0.15 of the target on both axes; the target sprite then
		// switches to index 2 and the door named through addDoorName opens.
		if(Mathf.Abs(_markerPosX - target.transform.position.x) < 0.15f){
			if(Mathf.Abs(_markerPosY - target.transform.position.y) < 0.15f){
				_isMarkerMove = false;
				_targetReach = true;
				GameObject.Find(doorName).GetComponent<DoorScript>().openDoor();
				Destroy(marker);
				Destroy(markerAlpha);
				target.GetComponent<HackerBlock>().setBlock(2);
				GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("hackerDoneSound");
			}
		}
	}
	/// <summary>
	/// Linear scan of every block; the 0.3 tolerance is below the 0.355 spacing, so only a block on
	/// that very cell counts.
	/// </summary>
	private bool checkBlocks(float x, float y){
		for(int i = 0, kol = blocks.Count; i<kol;i++){
			if(Mathf.Abs(x - blocks[i].position.x) < 0.3f){
				if(Mathf.Abs(y - blocks[i].position.y) < 0.3f){
					return true;
				}
			}
		}
		return false; 
	}
	
	/// <summary>
	/// Builds one candidate layout: it clears state, picks a start at column 2-9 and row 2-11, sets
	/// a random heading, lays kolHodov legs each followed by a perpendicular turn, then places the
	/// target.
	/// </summary>
	private void generateGame(){
		blocks.Clear();
		markersPosX.Clear();
		markersPosY.Clear();
		//чистим поле
		for(var i = 0; i < 11; i++){
			for(var j = 0; j < 14; j++){
				grid[i,j] = 0;
			}
		}
		idx = Random.Range(2,10);
		idy = Random.Range(2,12);
		markerX = idx;
		markerY = idy;
		grid[idx,idy] = -1;//стартовая позиция
		markersPosX.Add(idx);
		markersPosY.Add(idy);
		// getDirection gives each heading two of the eight values, so every start heading has
		// equal odds.
		direction = getDirection(Random.Range(0,8));
		for(var i = 1; i <= kolHodov; i++){
			newDirection();
			changeDirection();
		}
		newTarget();
	}
	
	/// <summary>
	/// Lays a final leg of 2-6 cells; its end becomes the target only if it is not a block and lies
	/// more than 3 columns and more than 3 rows from the start.
	/// </summary>
	private void newTarget() {
		steps = Random.Range(2,7);
		// A leg that would pass the limits flips first; e.g. heading left from column 4 with 3
		// steps gives 1 < 2, so it turns right.
		if(direction == "left"&&idx - steps < 2){
			direction = "right";
		}
		if(direction == "right"&&idx + steps > 9){
			direction = "left";
		}
		if(direction == "up"&&idy - steps < 2){
			direction = "down";
		}
		if(direction == "down"&&idy + steps > 12){
			direction = "up";
		}
		isGo = true;
		for( var i = 0; i < steps; i ++) {
			moveGenMarker();
			if(!isGo){
				break;
			}
		}
		if(checkPlace(idx,idy) < 2&&checkPlace(idx,idy) != -1&&Mathf.Abs(markerX-idx) > 3&&Mathf.Abs(markerY-idy) > 3){
			grid[idx,idy] = 3;//не стартовая позиция
		} else {
			regenerate = true;
		}
		
		// Checks turn points from index 1: one of the first two sharing the target's row or column
		// rejects the layout, and later ones only do if they also share a row or column with the
		// start.
		int count = 1;
		int countAll = markersPosX.Count;
		string componentDir;
		int x = markersPosX[0];
		int y = markersPosY[0];
		if(!regenerate){
			while(count < countAll){
				if(count < 3){
					if(markersPosX[count]==idx||markersPosY[count]==idy){
						regenerate = true;
					}
				} else {
					if(markersPosX[count]==idx||markersPosY[count]==idy){
						if(markersPosX[count]==markerX||markersPosY[count]==markerY){
							regenerate = true;
						}
					}
				}
				// When a turn point shares the target's row, every cell from the one after it up
				// to the target is checked, and any block rejects the layout; e.g. point at column
				// 3 and target at 6 checks 4, 5 and 6.
				if(markersPosY[count] == idy){
					if(markersPosX[count] < idx){
						componentDir = "right";
					} else {
						componentDir = "left";
					}
					x = markersPosX[count];
					for(var pos = 0; pos < Mathf.Abs(markersPosX[count] - idx); pos++){
						if(componentDir == "right"){
							x ++;
						} else {
							x --;
						}	
						if(checkPlace(x,idy) == 2){
							regenerate = true;
							break;
						}
					}
				}
				// The same walk runs along the column when they share a column.
				if(markersPosX[count] == idx){
					if(markersPosY[count] < idy){
						componentDir = "up";
					} else {
						componentDir = "down";
					}
					y = markersPosY[count];
					for(var pos = 0; pos < Mathf.Abs(markersPosY[count] - idy); pos++){
						if(componentDir == "up"){
							y ++;
						} else {
							y --;
						}	
						if(checkPlace(idx,y) == 2){
							regenerate = true;
							break;
						}
					}
				}
				if(regenerate){
					break;
				}
				count++;
				x = markersPosX[count-1];
				y = markersPosY[count-1];
			}			
		}
	}
	
	//добавляем выбор перегородки
	private void setChoice(){
		if(direction == "left"){
			steps =  Random.Range(1,Random.Range(2,idx-1));
			if(checkPlace(idx-steps,idy) == 0){
				grid[idx-steps,idy] = 2;
			} else {
				regenerate = true;
			}
		}
		if(direction == "right"){
			steps = Random.Range(1,Random.Range(2,9-idx));
			if(checkPlace(idx+steps,idy) == 0){
				grid[idx+steps,idy]= 2;
			} else {
				regenerate = true;
			}
		}
		if(direction == "up"){
			steps = Random.Range(1,Random.Range(2,idy-1));
			if(checkPlace(idx,idy-steps)== 0){
				grid[idx,idy-steps]= 2;
			} else {
				regenerate = true;
			}
		}
		if(direction == "down"){
			steps = Random.Range(1,Random.Range(2,12-idy));
			if(checkPlace(idx,idy+steps)== 0){
				grid[idx,idy+steps]= 2;
			} else {
				regenerate = true;
			}
		}
	}
	
	/// <summary>
	/// Turns the generator 90 degrees; Random.Range(0,10) gives 0-4 for one side and 5-9 for the
	/// other, an even split.
	/// </summary>
	private void changeDirection(){
		if(direction == "left"||direction == "right") {
			if(Random.Range(0,10)<5){
				direction = "up";
			} else {
				direction = "down";
			}
		} else if(direction == "up"||direction == "down"){
			if(Random.Range(0,10)<5){
				direction = "left";
			} else {
				direction = "right";
			}
		}
	}
	
	
	/// <summary>
	/// 0 and 4 give left, 1 and 6 right, 2 and 7 up, and 3 or 5 down.
	/// </summary>
	private string getDirection(int num) {
		if(num == 0||num == 4) {
 			return "left";
		} else if(num == 1||num == 6) {
 			return "right";    
		} else if(num == 2||num == 7) {
 			return "up";    
		} else {
 			return "down";                     
		}
	}
	
	/// <summary>
	/// Lays one turning leg: horizontal legs try 2-5 cells and vertical ones 1-6, flipping near the
	/// limits, though a block or limit can stop the cursor sooner. The reached cell is recorded
	/// even after zero moves, and a block goes on the next cell along the heading so a slide would
	/// stop there; if that cell is not empty the layout is rejected.
	/// </summary>
	private void newDirection() {
		if(direction == "left"||direction == "right") {
			steps = Random.Range(2,6);
		}else{
			steps = Random.Range(1,7);
		}
		if(direction == "left"&&idx - steps < 2){
			direction = "right";
		}
		if(direction == "right"&&idx + steps > 9){
			direction = "left";
		}
		if(direction == "up"&&idy - steps < 2){
			direction = "down";
		}
		if(direction == "down"&&idy + steps > 12){
			direction = "up";
		}
		isGo = true;
		for( var i = 0; i < steps; i ++) {
			moveGenMarker();
			if(!isGo){
				break;
			}
		}
		markersPosX.Add(idx);
		markersPosY.Add(idy);
		if(direction == "left") {
			if(checkPlace(idx-1,idy) == 0){
				grid[idx-1,idy]= 2;
			} else {
				regenerate = true;
			}
		}
		if(direction == "right") {
			if(checkPlace(idx+1,idy) == 0){
				grid[idx+1,idy]= 2;
			} else {
				regenerate = true;
			}
		}
		if(direction == "up") {
			if(checkPlace(idx,idy-1) == 0){
				grid[idx,idy-1]= 2;
			} else {
				regenerate = true;
			}
		}
		if(direction == "down") {
			if(checkPlace(idx,idy+1) == 0){
				grid[idx,idy+1]= 2;
			} else {
				regenerate =true;
			}
		}
	}
	
	/// <summary>
	/// Collapses grid codes to three answers: 0 empty, 2 block, and 1 for anything else (start,
	/// crossed cell or target).
	/// </summary>
	private int checkPlace(int x, int y) {
		if(grid[x,y] == 0) {
			return 0;
		}
		if(grid[x,y] == 2) {
			return 2;
		} 
			return 1;
	}
	
	/// <summary>
	/// Moves the cursor one cell and marks it 1 if the next cell is not a block and within the
	/// limits, else clears isGo; left and up keep the index at 3 or more, and right keeps the
	/// column at 8 or less.
	/// </summary>
	private void moveGenMarker() {
		if(direction == "left") {
			if(idx-1>2 && checkPlace(idx-1,idy) < 2) {
				idx--;
				grid[idx,idy] = 1;
				setDot(idx,idy);
			} else {
				isGo = false;
			}
		}
		if(direction == "right") {
			if(idx+1<9 && checkPlace(idx+1,idy) < 2) {
				idx++;
				grid[idx,idy] = 1;
				setDot(idx,idy);
			} else {
				isGo = false;
			}
		}
		if(direction == "up") {
			if(idy-1>2 && checkPlace(idx,idy-1) < 2) {
				idy--;
				grid[idx,idy] = 1;
				setDot(idx,idy);
			} else {
				isGo = false;
			}
		}
		if(direction == "down") {
			if(idy-1<12 && checkPlace(idx,idy+1) < 2) {
				idy++;
				grid[idx,idy] = 1;
				setDot(idx,idy);
			} else {
				isGo = false;
			}
		}
	}
	
	/// <summary>
	/// Cell to world, e.g. (2,3) gives (-1.24, -1.235); the sprite is created at the rounded point,
	/// then localPosition, set before parenting, moves it to the exact value and parenting keeps
	/// that world position.
	/// </summary>
	private void setTarget(int x, int y) {
		currentX = x * blockDelta + deltaX;
		currentY = y * blockDelta + deltaY;
		
		target = Instantiate(Resources.Load("HackerBlock"), new Vector3(NormalDigit(currentX), currentY, 0), transform.rotation) as GameObject;
		target.transform.localPosition = new Vector2(currentX, currentY);
		target.transform.parent = gameObject.transform;
		target.name = "target";
		target.GetComponent<HackerBlock>().setBlock(1);
	}
	/// <summary>
	/// Same placement as setTarget with sprite 0; the transform is added to blocks for checkBlocks.
	/// </summary>
	private void setBlock(int x, int y) {
		float blockX = x * blockDelta + deltaX;
		float blockY = y * blockDelta + deltaY;
		
		GameObject block = Instantiate(Resources.Load("HackerBlock"), new Vector3(NormalDigit(blockX), blockY, 0), transform.rotation) as GameObject;
		block.transform.localPosition = new Vector2(blockX, blockY);
		block.transform.parent = gameObject.transform;
		block.name = "block";
		block.GetComponent<HackerBlock>().setBlock(0);
		blocks.Add(block.transform);
	}
	/// <summary>
	/// Also sets _markerPosX/Y to the start cell and stores the spawn rotation as defaultRot for
	/// later turns.
	/// </summary>
	private void setMarker(int x, int y) {
		_markerPosX = x * blockDelta + deltaX;
		_markerPosY = y * blockDelta + deltaY;
		marker = Instantiate(Resources.Load("HackerBlock"), new Vector3(NormalDigit(_markerPosX), _markerPosY, 0), transform.rotation) as GameObject;
		marker.transform.localPosition = new Vector2(_markerPosX, _markerPosY);
		marker.transform.parent = gameObject.transform;
		marker.name = "marker";
		marker.GetComponent<HackerBlock>().setBlock(3);
		defaultRot = marker.transform.rotation;
	}
	//добавляем шлейф маркера
	private void setMarkerAlpha(float x, float y) {
		// Named markerAlpha so its HackerBlock fades and destroys it; only the newest copy stays
		// referenced in the field.
		markerAlpha = Instantiate(Resources.Load("HackerBlock"), new Vector3(NormalDigit(x), y, 0), transform.rotation) as GameObject;
		markerAlpha.transform.localPosition = new Vector2(x, y);
		markerAlpha.transform.parent = gameObject.transform;
		markerAlpha.name = "markerAlpha";
		markerAlpha.GetComponent<HackerBlock>().setBlock(3);
		markerAlpha.transform.rotation = marker.transform.rotation;
	}
	
	//добавляем точку разлома
	private void setDot(int x, int y) {
	}
	
	/// <summary>
	/// Rounds to two decimals, e.g. 1.2345 becomes 1.23.
	/// </summary>
	private float NormalDigit(float digit){
		return Mathf.Round(digit * 100)/100f;
	}
	
	/// <summary>
	/// Stores the door opened on success; with withoutTip left true the hackerKitTip object is
	/// removed too.
	/// </summary>
	public void addDoorName(string dname, bool withoutTip = true){
		if(withoutTip){
			Destroy(GameObject.Find("hackerKitTip"));
		}
		doorName = dname;
	}
		
	/// <summary>
	/// True only on the frame the left mouse button goes down.
	/// </summary>
	bool HasInput(){
		return Input.GetMouseButtonDown( 0 );
	}
	
	bool InputReleased(){
		return Input.GetMouseButtonUp( 0 );
	}
	
	/// <summary>
	/// Screen-space mouse position, converted to world space in Update.
	/// </summary>
	Vector3 GetInputPosition(){
		return Input.mousePosition;
	}
}
