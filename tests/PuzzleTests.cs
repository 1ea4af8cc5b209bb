/*
 * Drives each puzzle end to end: a test builds a level through LevelHost, places the puzzle's
 * trigger object, registers a hand-made prefab for its screen with Host.Prefab, and then steps
 * frames and feeds keys or taps before checking tags, positions and sprite names. Door builds the
 * guarded door and its stair pair, Screen builds prefab roots, and Up presses the arrow that opens
 * a screen. HackerRoute and Field read the hacker kit's built cells and private lists so the test
 * can play and check a route. Most paths end by asserting that Engine.errors is empty, so an error
 * logged along the way fails the test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level's puzzles (A15-A21): the hero stands on the puzzle's trigger, Up opens its screen from the registered
/// prefab, and the input the screen takes opens what it guards.
/// </summary>
public class PuzzleTests {
	// "door1" (tagged as given) whose opening makes its stair pair stair1/stair2 usable.
	static DoorScript Door(string tag) {
		// The door finds its stair only by the string stair1, so later assertions reach the pair
		// with GameObject.Find; the stair stands at (3,0) and its exit at (3,3).
		StairsScript stair = Host.Make("stair1", 3, 0).AddComponent<StairsScript>();
		stair.exitStair = Host.Make("stair2", 3, 3).transform;
		DoorScript door = Host.Make("door1", 0, 0, tag).AddComponent<DoorScript>();
		// The tag argument picks the puzzle kind that guards the door: Doors for the note, the
		// code panel and the computer, and HackerDoors for the hacker kit.
		door.stairName = "stair1";
		return door;
	}

	// A prefab root holding the named children, each with a sprite.
	static GameObject Screen(string name, params string[] children) {
		// The AudioSource goes on the root, and each named child gets a SpriteRenderer and is
		// parented under it, so it becomes part of every copy made from the prefab.
		GameObject root = Host.Make(name).With<AudioSource>();
		foreach (string child in children) Host.Make(child).With<SpriteRenderer>().Under(root);
		return root;
	}

	// Held for two frames, so that a fixed step (where the hero acts on Up) follows the frame that reads it.
	static void Up() { Host.Key(KeyCode.UpArrow, 2); }

	[Fact]
	public void ReadingANoteShowsTheDoorCodeUntilAnArrowClosesIt() {
		BobScript bob = LevelHost.Build("France1");
		DoorScript door = Door("Doors");
		Host.Make("paper1", 0, 0, "Messages").Box(1, 1, true).AddComponent<PaperScript>().doorName = "door1";
		GameObject note = Screen("Note", "NoteCanvas").With<NoteScript>();
		Host.Make("NoteText").With<Text>().Under(note);
		Host.Prefab("Note", note);
		Host.Step();

		Up();
		// The expected note text is a fixed prefix, a newline, then the door's code as getDoorCode
		// returns it.
		Assert.Equal("今天的号码 \n" + door.getDoorCode(), GameObject.Find("NoteText").GetComponent<Text>().text);
		// One Left press is enough to close the note: the clone is gone, and the hero is no longer
		// busy.
		Host.Key(KeyCode.LeftArrow);
		Assert.Null(GameObject.Find("Note(Clone)"));
		Assert.False(bob.isBusy);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CodePanelRejectsAWrongCodeThenOpensTheDoorOnTheRightOne() {
		BobScript bob = LevelHost.Build("France1");
		DoorScript door = Door("Doors");
		PanelScript panel = Host.Make("panel1", 0, 0, "CodePanels").With<SpriteRenderer>().Box(1, 1, true).With<PanelScript>().GetComponent<PanelScript>();
		panel.doorName = "door1";
		// messageWithCode points at a paper three units away from the panel rather than at the
		// panel itself.
		panel.messageWithCode = Host.Make("paper1", 3, 0, "Messages").transform;
		GameObject prefab = Screen("CodePanel", "CodeCanvas").With<CodePanelScript>();
		// A mask of -1 has every bit set, so it takes in every layer.
		prefab.GetComponent<CodePanelScript>().layerMask = -1;
		prefab.GetComponent<CodePanelScript>().codePanelText = Host.Make("codeText").With<Text>().Under(prefab);
		// Twelve buttons, cbUp0 to cbUp11, lie on y = -3 at x = i - 6. A code digit is tapped
		// through the button of the same number, so digit 7 lands at (1,-3).
		for (int i = 0; i < 12; i++) Host.Make("cbUp" + i, i - 6, -3).With<SpriteRenderer>().Box(0.8f, 0.8f).Under(prefab);
		Host.Prefab("CodePanel", prefab);
		Host.Step();

		// A door code always holds two zeros, so 1111 is wrong.
		Up();
		for (int i = 0; i < 4; i++) Host.Key(KeyCode.Alpha1);
		// The screen shows err as soon as the fourth wrong digit goes in.
		Assert.Equal("err", GameObject.Find("codeText").GetComponent<Text>().text);
		// Twenty steps later the door still carries its Doors tag and the hero is free again, so a
		// second Up can open a fresh panel.
		Host.Step(20);
		Assert.Equal("Doors", door.tag);
		Assert.False(bob.isBusy);

		Up();
		// Each character of the code picks its button by name, and the tap lands on that button's
		// centre.
		foreach (char digit in door.getDoorCode()) {
			Vector3 button = GameObject.Find("cbUp" + digit).transform.position;
			Host.Tap(button.x, button.y);
		}
		Host.Step(20);
		// Opening the door clears its tag and tags stair1 as Stairs, which is the pair that Door
		// set up; the panel also marks itself used.
		Assert.Equal("Untagged", door.tag);
		Assert.Equal("Stairs", GameObject.Find("stair1").tag);
		Assert.True(panel.isUsed);
		Assert.False(bob.isBusy);
		Assert.Empty(Engine.errors);
	}

	// France13 shows 3 files, one fewer with the virus trophy on show: the reminder is then the last of 2.
	[Theory]
	[InlineData("France1", -1, 3)]
	[InlineData("France13", (int)SlotTrophyType.FictionalVirus, 2)]
	public void ComputerShowsTheDoorCodeWhenTheReminderIsSelected(string scene, int trophyOnShow, int firstReminderPlace) {
		LevelHost.Build(scene);
		// Slot 1 is written after the build but before the first Step; -1 puts no trophy there.
		GlobalGameSettings.SharedInstance.trophySlots[1] = trophyOnShow;
		DoorScript door = Door("Doors");
		// The computer trigger carries a PaperScript just as the note does, but with the Computers
		// tag.
		Host.Make("computer1", 0, 0, "Computers").Box(1, 1, true).AddComponent<PaperScript>().doorName = "door1";
		GameObject prefab = Screen("Computer", "ComputerCanvas", "MonitorSelector", "MonitorPicture", "code1", "code2", "code3", "code4").With<ComputerScript>();
		// Nine text slots take the file names. The search below walks them from 1 until one reads
		// reminder.txt.
		for (int i = 1; i <= 9; i++) Host.Make("elementText" + i).With<Text>().Under(prefab);
		Host.Prefab("Computer", prefab);
		Host.Step();

		Up();
		int reminder = 1;
		while (GameObject.Find("elementText" + reminder).GetComponent<Text>().text != "reminder.txt") reminder++;
		Assert.True(reminder >= firstReminderPlace);
		// Down is pressed once for each entry above the reminder, for example twice to reach place
		// 3.
		for (int i = 1; i < reminder; i++) Host.Key(KeyCode.DownArrow);
		// Selecting the reminder switches the monitor to the monitorPictures3 sprite, and code1 to
		// code4 each show the spriteNumbers sprite of the matching digit.
		Assert.Equal("monitorPictures3", GameObject.Find("MonitorPicture").GetComponent<SpriteRenderer>().sprite.name);
		string code = door.getDoorCode();
		for (int i = 0; i < 4; i++)
			Assert.Equal("spriteNumbers" + code[i], GameObject.Find("code" + (i + 1)).GetComponent<SpriteRenderer>().sprite.name);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void UpOnACentredKeyholePicksThePadlockAndLiftsTheSideDoor() {
		BobScript bob = LevelHost.Build("France1");
		GlobalGameSettings.SharedInstance.trophySlots[1] = 4;
		// The side door is a child of floor1 but sits at world (1,0); its world position is
		// checked both when it is lifted and after it is closed.
		GameObject sidedoor = Host.Make("sidedoor1", 1, 0).Under(Host.Make("floor1", 5, 0));
		GameObject pad = Host.Make("pad1", 0, 0, "Padlocks").With<SpriteRenderer>().Box(1, 1, true).With<PadScript>();
		pad.GetComponent<PadScript>().doorName = "sidedoor1";
		GameObject prefab = Screen("Padlock", "lockpick", "lockarc", "backpack", "lockclick", "hole1", "hole2", "hole3").With<PadlockScript>();
		// The holes are found in the scene by name and added to lockhole in order, hole1 first;
		// the test watches only hole1.
		for (int i = 1; i <= 3; i++) prefab.GetComponent<PadlockScript>().lockhole.Add(GameObject.Find("hole" + i).transform);
		Host.Prefab("Padlock", prefab);
		Host.Step();

		Up();
		Transform hole = GameObject.Find("hole1").transform;
		// Easy locks, here by trophy 4 on show alone, keep the keyhole's slow rhythm: one turn in its first 3 s.
		int turns = 0;
		// A turn is counted when the step-to-step movement changes sign. dir keeps the last
		// non-zero move, so still steps in between do not reset it: moves of +0.1, 0, -0.1 give
		// one turn. The 180 steps make up the 3 s of the comment above.
		float last = hole.position.x, dir = 0;
		for (int i = 0; i < 180; i++) {
			Host.Step();
			float d = hole.position.x - last;
			if (d * dir < 0) turns++;
			if (d != 0) dir = d;
			last = hole.position.x;
		}
		Assert.Equal(1, turns);
		// Putting hole1 at x = 0 centres it just before Up.
		hole.position = new Vector3(0, hole.position.y, 0);
		Host.Key(KeyCode.UpArrow);
		// The click shows when the lockclick child's sprite is swapped for the one named
		// lockclick.
		Assert.Equal("lockclick", GameObject.Find("lockclick").GetComponent<SpriteRenderer>().sprite.name);
		Host.Step(60);
		// Sixty steps after the click the side door has risen to y = 10 and the padlock trigger is
		// untagged.
		Assert.Equal(10f, sidedoor.transform.position.y);
		Assert.Equal("Untagged", pad.tag);
		Assert.False(bob.isBusy);
		// closeSidedoor puts the door back at (1,0), where it stood before it was lifted.
		pad.GetComponent<PadScript>().closeSidedoor();
		Assert.Equal(new Vector3(1, 0, 0), sidedoor.transform.position);
		Assert.Empty(Engine.errors);
	}

	// Left uncut, the wires run out of time (a 1 s grace, then 19 s) and the hero is caught; caught by someone else, he
	// leaves them at once: either way the puzzle closes.
	[Theory]
	[InlineData("cut")]
	[InlineData("timeout")]
	[InlineData("caught")]
	public void CuttingTheSignalledWireMovesTheLaserAway(string outcome) {
		BobScript bob = LevelHost.Build("France1");
		// The laser stands at (10,0), and the electric panel names it through doorName just as a
		// code panel names a door.
		GameObject laser = Host.Make("laser1", 10, 0, "Lasers");
		GameObject panel = Host.Make("panel1", 0, 0, "Electrics").With<SpriteRenderer>().Box(1, 1, true).With<PanelScript>();
		panel.GetComponent<PanelScript>().doorName = "laser1";
		Host.Prefab("WireBlock", Host.Make("WireBlock").With<SpriteRenderer>().With<WireBlock>());
		GameObject prefab = Screen("Wires", "nippers", "wireSignalEnd1", "wireSignalEnd2", "wireSignalEnd3", "mobileWiresButtons").With<WiresScript>();
		WiresScript wires = prefab.GetComponent<WiresScript>();
		// The mask of -1 lets the screen's hit tests reach every layer.
		wires.layerMask = -1;
		wires.wiresTimer = Host.Make("wiresTimer").With<AlarmCounterScript>().Under(prefab);
		string[] wireNames = { "wireGreen", "wireBlue", "wireOrange" };
		// The green, blue and orange wires sit at x = -2, 0 and 2 on y = -3.5. Wire i matches
		// wireSignalEnd(i+1), so target 2 is the blue wire at (0,-3.5).
		for (int i = 0; i < 3; i++) Host.Make(wireNames[i], 2 * i - 2, -3.5f).With<SpriteRenderer>().Box(0.5f, 1).Under(prefab);
		Host.Prefab("Wires", prefab);
		Host.Step();

		Up();
		// Setting gameover right after Up stands in for the hero being caught by someone else.
		if (outcome == "caught") GlobalGameSettings.SharedInstance.gameover = true;
		if (outcome != "cut") {
			// The caught case needs only 2 steps. The timeout case waits 60 × 21 = 1260 steps, one
			// second past the 1 s grace plus the 19 s countdown.
			Host.Step(outcome == "caught" ? 2 : 60 * 21);
			Assert.True(GlobalGameSettings.SharedInstance.gameover);
			Assert.Null(GameObject.Find("Wires(Clone)"));
			return;
		}
		int target = 1;
		while (GameObject.Find("wireSignalEnd" + target).GetComponent<SpriteRenderer>().sprite?.name != "signalsEndSprite") target++;
		Vector3 wire = GameObject.Find(wireNames[target - 1]).transform.position;
		Host.Tap(wire.x, wire.y);
		Host.Step(70);
		// Seventy steps after the cut the laser has moved to y = -10, the panel is untagged, and
		// the game is not over.
		Assert.Equal(-10f, laser.transform.position.y);
		Assert.Equal("Untagged", panel.tag);
		Assert.False(GlobalGameSettings.SharedInstance.gameover);
		Assert.False(bob.isBusy);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HackerKitMarkerSlidesOntoTheTargetAndOpensTheDoor() {
		BobScript bob = LevelHost.Build("France1");
		DoorScript door = Door("HackerDoors");
		// With no separate trigger object, the door itself gets the box that the hero stands on.
		door.gameObject.Box(1, 1, true);
		Host.Prefab("HackerBlock", Host.Make("HackerBlock").With<SpriteRenderer>().With<HackerBlock>());
		Host.Prefab("HackerKit", Host.Make("HackerKit").With<AudioSource>().With<HackerKitScript>());
		Host.Step();

		// Seeding Unity's generator just before Up fixes any random layout the kit draws, so the
		// checks and the route below repeat from run to run.
		UnityEngine.Random.InitState(16);
		Up();
		// No turn of the path the kit laid (kept in its private lists) shares the target's row or column with a block in between.
		HackerKitScript kit = GameObject.Find("HackerKit(Clone)").GetComponent<HackerKitScript>();
		// The kit's private turn lists, its grid and its idx and idy fields are read by
		// reflection; idx and idy serve as the target cell.
		List<int> turnX = Field<List<int>>(kit, "markersPosX"), turnY = Field<List<int>>(kit, "markersPosY");
		int[,] grid = Field<int[,]>(kit, "grid");
		int targetX = Field<int>(kit, "idx"), targetY = Field<int>(kit, "idy");
		// Turns from the second one on are checked. When a turn shares the target's row, no cell
		// strictly between them may hold 2, and the same holds for a shared column: for turn (1,4)
		// and target (6,4), cells x = 2 to 5 of row 4 are checked.
		for (int c = 1; c < turnX.Count; c++) {
			for (int x = Math.Min(turnX[c], targetX) + 1; x < Math.Max(turnX[c], targetX); x++) Assert.False(turnY[c] == targetY && grid[x, targetY] == 2);
			for (int y = Math.Min(turnY[c], targetY) + 1; y < Math.Max(turnY[c], targetY); y++) Assert.False(turnX[c] == targetX && grid[targetX, y] == 2);
		}
		// Each key of the route is pressed, and then 80 steps pass before the next key.
		foreach (KeyCode key in HackerRoute(GameObject.Find("HackerKit(Clone)").transform)) {
			Host.Key(key);
			Host.Step(80);
		}
		Assert.Equal("Untagged", door.tag);
		Assert.Equal("Stairs", GameObject.Find("stair1").tag);
		// Once the door opens, the kit's screen closes and the hero is free.
		Assert.Null(GameObject.Find("HackerKit(Clone)"));
		Assert.False(bob.isBusy);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Reads a non-public instance field by name through reflection and casts it to T; a misspelt
	/// name makes GetField return null, and the call then throws.
	/// </summary>
	static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

	// The shortest run of slides (arrow keys) from the kit's marker onto its target, read from the cells it built.
	static List<KeyCode> HackerRoute(Transform kit) {
		var blocks = new HashSet<(int, int)>();
		(int x, int y) start = (0, 0), goal = (0, 0);
		// Child positions map to grid cells with origin (-1.95,-2.3) and a step of 0.355, rounded,
		// so a child at (-1.595,-2.3) lands in cell (1,0). Children are told apart by name, and
		// start and goal stay at (0,0) if no marker or target child is found.
		foreach (Transform t in kit) {
			(int, int) cell = (Mathf.RoundToInt((t.position.x + 1.95f) / 0.355f), Mathf.RoundToInt((t.position.y + 2.3f) / 0.355f));
			if (t.name == "block") blocks.Add(cell);
			if (t.name == "marker") start = cell;
			if (t.name == "target") goal = cell;
		}
		var moves = new[] { (KeyCode.LeftArrow, -1, 0), (KeyCode.RightArrow, 1, 0), (KeyCode.UpArrow, 0, 1), (KeyCode.DownArrow, 0, -1) };
		// from maps each reached cell to the cell and key it was reached by. It also serves as the
		// visited set, and start maps to itself with KeyCode.None.
		var from = new Dictionary<(int, int), ((int, int), KeyCode)> { [start] = (start, KeyCode.None) };
		var queue = new Queue<(int x, int y)>(new[] { start });
		// A breadth-first search over whole slides: each dequeued cell tries all four keys, and
		// the search stops once the goal is reached, so the route found uses the fewest slides.
		while (queue.Count > 0 && !from.ContainsKey(goal)) {
			(int x, int y) at = queue.Dequeue();
			foreach ((KeyCode key, int dx, int dy) in moves) {
				(int x, int y) end = at;
				// A slide runs until the next cell is a block or falls outside columns 0 to 10 and
				// rows 0 to 13, and it stops early on the goal, so the marker can land there.
				while (end != goal && !blocks.Contains((end.x + dx, end.y + dy)) && end.x + dx >= 0 && end.x + dx <= 10 && end.y + dy >= 0 && end.y + dy <= 13)
					end = (end.x + dx, end.y + dy);
				// A slide counts only if it moved and then either ended on the goal or was stopped
				// by a block; a slide stopped only by the edge is dropped. Moving right from (2,5)
				// with a block at (7,5) ends at (6,5).
				bool off = end == at || end != goal && !blocks.Contains((end.x + dx, end.y + dy));
				if (off || from.ContainsKey(end)) continue;
				from[end] = (at, key);
				queue.Enqueue(end);
			}
		}
		var route = new List<KeyCode>();
		// The route is read back from the goal through from, each key inserted at the front so the
		// keys run from start to goal. An unreached goal makes from[goal] throw, and a goal equal
		// to start gives an empty route.
		for ((int, int) at = goal; at != start; at = from[at].Item1) route.Insert(0, from[at].Item2);
		return route;
	}

	[Fact]
	public void DetectiveOpensACodePanelDoorAfterTheAlarmAndTheRewindLocksTheStairsAgain() {
		LevelHost.Build("France1");
		DoorScript door = Door("Doors");
		GameObject.Find("Detective").Box(0.4f, 1).GetComponent<DetectiveScript>().hideStopTime = 0.1f;
		// The remove point at x = 50 names panel1 with the codepanel type; the panel itself stands
		// at x = 20 and gets no box.
		RemoveDetectivePoint point = Host.Make("removePoint1", 50, 0, "remove_by_detective").Box(1, 1, true).AddComponent<RemoveDetectivePoint>();
		point.removeType = "codepanel";
		point.gameobjectName = "panel1";
		PanelScript panel = Host.Make("panel1", 20, 0, "CodePanels").With<SpriteRenderer>().With<PanelScript>().GetComponent<PanelScript>();
		panel.doorName = "door1";
		panel.messageWithCode = Host.Make("paper1", 21, 0, "Messages").transform;
		LevelAlertScript alertDoor = LevelHost.AlarmDoor();
		Host.Step();
		// getDoorCode already gives four digits after the first Step, before anyone opens the
		// door.
		Assert.Matches("^[0-9]{4}$", door.getDoorCode());

		// 170 steps after the alarm starts, the door is open: it is untagged, both stairs are
		// tagged Stairs, and the door is scaled below 1 in x.
		alertDoor.startProgress();
		Host.Step(170);
		Assert.Equal("Untagged", door.tag);
		Assert.Equal("Stairs", GameObject.Find("stair1").tag);
		Assert.Equal("Stairs", GameObject.Find("stair2").tag);
		Assert.True(door.transform.localScale.x < 1);
		// A capture after the alarm rewinds the level. 190 steps later time runs at scale 1 again,
		// the door is tagged Doors, and both stairs are untagged once more.
		GlobalGameSettings.SharedInstance.gameover = true;
		Host.Step(190);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Doors", door.tag);
		Assert.Equal("Untagged", GameObject.Find("stair1").tag);
		Assert.Equal("Untagged", GameObject.Find("stair2").tag);
		Assert.Empty(Engine.errors);
	}
}
