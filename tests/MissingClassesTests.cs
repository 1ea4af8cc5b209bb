/*
 * Tests three components on their own, without a full level. The wires panel lays its grid, the
 * time counter turns frames into seconds and text, and a stair pair shares its busy flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissingClassesTests {
	[Fact]
	public void WiresPanelLaysThreeWiresOverEmptyCells() {
		Host.Begin("France3");
		Host.Camera();
		GameObject cell = Host.Make("WireBlock").With<SpriteRenderer>();
		WireBlock block = cell.AddComponent<WireBlock>();
		// Eight wire sprites go on the WireBlock prefab; the panel's 64 cells are found afterwards
		// as wire1 to wire64.
		for (int i = 0; i < 8; i++) block.wireSprites.Add(new Sprite());
		Host.Prefab("WireBlock", cell);
		foreach (string name in new[] { "nippers", "wireGreen", "wireBlue", "wireOrange", "wireSignalEnd1", "wireSignalEnd2", "wireSignalEnd3" })
			Host.Make(name).With<SpriteRenderer>();
		WiresScript wires = Host.Make("Wires").With<AudioSource>().AddComponent<WiresScript>();
		wires.wiresTimer = Host.Make("wiresTimer");

		// One frame lays the whole panel, and Host.Begin's Random.InitState(1) keeps the layout
		// the same on every run.
		Host.Step();

		Assert.Empty(Engine.errors);
		var cells = new List<WireBlock>();
		for (int id = 1; id <= 64; id++) cells.Add(GameObject.Find("wire" + id).GetComponent<WireBlock>());
		// Start circles sit on the bottom row, columns 1, 3 and 5, laid once.
		foreach (int id in new[] { 58, 60, 62 }) {
			Assert.Equal(8, cells[id - 1].wireType);
			Assert.Equal(1, cells[id - 1].stepCount);
		}
		// Untouched cells are type 9. Cells crossed twice are type 5 or 6, with at least 4
		// crossings and 36 used cells in all.
		Assert.All(cells.FindAll(c => c.stepCount == 0), c => Assert.Equal(9, c.wireType));
		List<WireBlock> crossings = cells.FindAll(c => c.stepCount == 2);
		Assert.True(crossings.Count >= 4);
		Assert.All(crossings, c => Assert.True(c.wireType == 5 || c.wireType == 6));
		Assert.True(cells.FindAll(c => c.stepCount > 0).Count >= 36);
	}

	[Fact]
	public void TimeCounterCountsFramesAndContinuesFromSetTimer() {
		Host.Begin("France1");
		GameObject counter = Host.Make("TimeCounter").With<Text>();
		TimeCounterScript time = counter.AddComponent<TimeCounterScript>();

		Host.Step(130);
		// 130 frames read as 2 whole seconds. After setTimer(59), 70 frames add one second, giving
		// 60, which shows as 1:00.
		Assert.Equal(2, time.getSeconds());
		time.setTimer(59);
		Host.Step(70);
		Assert.Equal(60, time.getSeconds());
		Assert.Equal("1:00", counter.GetComponent<Text>().text);
	}

	[Fact]
	public void SetBusyOnAStairMarksItsPair() {
		Host.Begin("France1");
		StairsScript down = Host.Make("stair1", 0, 0, "Stairs").AddComponent<StairsScript>();
		StairsScript up = Host.Make("stair2", 0, 3, "Stairs").AddComponent<StairsScript>();
		down.exitStair = up.transform;
		up.exitStair = down.transform;

		// Setting either stair also sets its exitStair pair, both when turning busy on and when
		// turning it off.
		down.setBusy(true);
		Assert.True(up.isBusy && down.isBusy);
		up.setBusy(false);
		Assert.False(up.isBusy || down.isBusy);
	}
}
