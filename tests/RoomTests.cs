/*
 * Builds the BobsRoom scene by hand and drives its shops by tapping buttons laid out on a grid,
 * then checks GlobalGameSettings, saved PlayerPrefs, and the names and positions of objects. Room
 * must run first in each test: it begins the scene, resets the button counter, and creates objects
 * in an order where scripts that call others at Start come after them. The room's input manager
 * gets its url from TimeServer.Start, which is where the daily bonus test's server time comes
 * from.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests {
	/// <summary>
	/// The y values of the button rows: places 0 to 14 sit at y = 4, places 15 to 29 at y = 3, and
	/// so on.
	/// </summary>
	static readonly float[] rows = { 4, 3, -3, -4 };
	/// <summary>
	/// Counts the buttons placed so far; Room resets it so every build starts at the first place of
	/// the grid.
	/// </summary>
	static int buttons;

	static void Make<T>(params string[] names) where T : Component, new() {
		foreach (string name in names) Host.Make(name).With<T>();
	}

	/// <summary>
	/// The range includes both ends, so ("mdc", 1, 6) makes mdc1 to mdc6.
	/// </summary>
	static void Numbered<T>(string name, int from, int to) where T : Component, new() {
		for (int i = from; i <= to; i++) Host.Make(name + i).With<T>();
	}

	/// <summary>Tappable buttons, each on its own place of a grid.</summary>
	static void Buttons(params string[] names) {
		foreach (string name in names) {
			// Place n goes to x = -7 + n % 15 in row n / 15, so the 16th button (n = 15) lands at
			// (-7,3). Room places 27 buttons, which fill only the first two rows.
			Host.Make(name, -7 + buttons % 15, rows[buttons / 15]).With<SpriteRenderer>().With<AudioSource>().With<ButtonScript>().Box(0.5f, 0.5f);
			buttons++;
		}
	}

	/// <summary>
	/// Taps wherever the object stands at the time of the call, so it follows buttons that the
	/// scripts have moved or renamed; the name must exist then.
	/// </summary>
	static void Tap(string name) {
		Vector3 p = GameObject.Find(name).transform.position;
		Host.Tap(p.x, p.y);
	}

	/// <summary>The BobsRoom scene's objects, by the names its scripts look up; scripts that call others at Start come
	/// after them.</summary>
	static void Room() {
		Host.Begin("BobsRoom");
		buttons = 0;
		Host.Camera();
		Numbered<SpriteRenderer>("mdc", 1, 6);
		// This counter is marked as the total-money counter.
		Host.Make("MoneyCounter").With<MoneyCounterScript>().GetComponent<MoneyCounterScript>().isTotalMoneyCounter = true;
		Host.Make("StorageMoneyCounter").With<UniversalCounterScript>();
		foreach (string name in new[] { "costumeBack", "MainButtons", "CostumeCanvas", "TrophyCanvas", "GadgetCanvas", "confirmCostumeDialog",
			"costumesList", "costumeLineLeft", "costumeLine", "costumeLineRight", "newCostumeWindow", "newGadgetWindow", "Podiums",
			"selectedTrophyCard", "lockpickTitle", "photoTitle", "boxTitle", "shockerTitle" }) Host.Make(name);
		Make<Text>("costumeConfirmPrice", "NewGadgetWindowText", "BeltTitleText", "BeltDescText", "beltPriceText", "trophyName", "trophyDesc",
			"trophyMoneyInStorage", "storageMoney", "tmis1", "tmis2", "trophySlotPriceText2", "trophySlotPriceText3");
		Numbered<Text>("costumeText", 1, 4); Numbered<Text>("costumePriceText", 1, 4); Numbered<Text>("gadgetPriceText", 1, 6);
		for (int i = 2; i <= 5; i++) Make<Text>("GadgetTitleText" + i, "GadgetDescText" + i, "g" + i + "textInfo");
		Make<SpriteRenderer>("newCostumeItem", "newGadgetIcon", "belt", "selectedTrophy");
		Numbered<SpriteRenderer>("costume", 0, 11); Numbered<SpriteRenderer>("gadgetPlate", 1, 6); Numbered<SpriteRenderer>("pgadget", 2, 5);
		for (int id = 1; id <= 13; id++) Host.Make("franceTropy" + id + "Full").With<SpriteRenderer>();
		foreach (string name in new[] { "tableGadget", "gadgetSlot", "slotGadget", "gadgetSlotNumber", "showcaseSlot", "showcaseTrophySlot",
			"showcaseSlotSelected", "trophyOnPodium", "trophyPodium" }) Numbered<SpriteRenderer>(name, 1, 3);
		for (int i = 1; i <= 12; i++) Host.Make("trophyInSlot" + i).With<SpriteRenderer>().With<TrophyAppearScript>();
		Buttons("roomBackButton", "changeCostume", "getGadget", "manageTrophiesButton", "takeMoneyButton", "confirmButton", "confirmCloseButton",
			"costumeButton1", "costumeButton2", "costumeButton3", "costumeButton4", "buySlot", "buyGadget1", "buyGadget2", "buyGadget3",
			"buyGadget4", "buyGadget5", "buyGadget6", "gadgetSlotRemove1", "gadgetSlotRemove2", "gadgetSlotRemove3", "buyTrophySlot2",
			"buyTrophySlot3", "toExposition", "trophySlotRemove1", "trophySlotRemove2", "trophySlotRemove3");
		// The twelve storage slots sit at x = -6 to 5 on y = -2, off the button rows.
		for (int i = 1; i <= 12; i++) Host.Make("slotTrophy" + i, -7 + i, -2).With<SpriteRenderer>().Box(0.5f, 0.5f);
		// Both confirm buttons become children of the confirm dialog.
		GameObject.Find("confirmButton").Under(GameObject.Find("confirmCostumeDialog"));
		GameObject.Find("confirmCloseButton").Under(GameObject.Find("confirmCostumeDialog"));
		Host.Make("Trophies").With<TrophyInRoomScript>();
		TrophyShopScript trophies = Host.Make("trophiesBack").With<TrophyShopScript>().GetComponent<TrophyShopScript>();
		// Fourteen names with blank descriptions, one for each id from 0 to 13.
		for (int id = 0; id < 14; id++) { trophies.trophyNames.Add("trophy" + id); trophies.trophyDescs.Add(""); }
		Host.Make("gadgetBack").With<GadgetsShopScript>();
		BobRoomInputManagerScript room = Host.Make("Menuelements").With<BobRoomInputManagerScript>().GetComponent<BobRoomInputManagerScript>();
		// Twelve costume descriptions are given, all left null.
		room.costumeDescText = new string[12];
		room.url = TimeServer.Start();
		Host.Make("Costumes").With<SpriteRenderer>().With<CostumeManagerScript>();
	}

	[Fact]
	public void DailyBonusIsTakenWithServerTimeThenBackGoesToTheMap() {
		Room();
		GlobalGameSettings settings = GlobalGameSettings.SharedInstance;
		settings.levels[0] = 1;
		settings.totalMoney = 100;
		settings.dailyMoneyBonus = 160;
		Host.Step();
		// The take button starts at y = -0.6 while a bonus is waiting.
		Assert.Equal(-0.6f, GameObject.Find("takeMoneyButton").transform.position.y);

		Tap("takeMoneyButton");
		// Taking the bonus adds it at once, 100 + 160 = 260, and clears it.
		Assert.Equal(260, settings.totalMoney);
		Assert.Equal(0, settings.dailyMoneyBonus);
		// The timestamp is set only once the time server answers, so the test steps until it
		// leaves "0". It then equals currentTime and is saved under bob4_timestamp.
		Host.StepUntil(() => settings.timestamp != "0");
		Assert.Equal(settings.currentTime, settings.timestamp);
		Assert.Equal(settings.timestamp, PlayerPrefs.GetString("bob4_timestamp"));
		// Once the bonus is taken, the take button moves to y = -20.
		Assert.Equal(-20f, GameObject.Find("takeMoneyButton").transform.position.y);

		// Back loads LevelMap, and the total money has been saved by then.
		Tap("roomBackButton");
		Assert.Equal("LevelMap", Application.loadedLevelName);
		Assert.Equal(260, PlayerPrefs.GetInt("bob4_totalMoney"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CostumeTooDearGivesTheRewardedVideoThenOneIsBoughtAndAnOwnedOneWorn() {
		Room();
		GlobalGameSettings settings = GlobalGameSettings.SharedInstance;
		settings.totalMoney = 800;
		Host.Step();
		Tap("changeCostume");

		// Costume 3 is not affordable from 800. The test expects 300 to be added (800 to 1100),
		// costume 3 to stay unowned, and no confirm dialog.
		Tap("costumeButton3");
		Assert.Equal(1100, settings.totalMoney);
		Assert.Equal(0, settings.franceCostumes[2]);
		Assert.Null(GameObject.Find("confirmCostumeDialog"));

		// Costume 2 shows a price of 500 in the dialog. Confirming leaves 1100 - 500 = 600, marks
		// index 1 owned, and wears it.
		Tap("costumeButton2");
		Assert.Equal("500", GameObject.Find("costumeConfirmPrice").GetComponent<Text>().text);
		Tap("confirmButton");
		Assert.Equal(600, settings.totalMoney);
		Assert.Equal(1, settings.franceCostumes[1]);
		Assert.Equal(1, settings.getCostumeNumber());

		// Costume 1 is owned already, so tapping it wears it (number 0) at no cost.
		Tap("costumeButton1");
		Assert.Equal(0, settings.getCostumeNumber());
		Assert.Equal(600, settings.totalMoney);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void GadgetShopBuysTheBeltAndTwoGadgetsReequipsOneAndGivesAnUnlockedOneEquipped() {
		Room();
		GlobalGameSettings settings = GlobalGameSettings.SharedInstance;
		settings.totalMoney = 2000;
		settings.levels[3] = 2;
		Host.Step();
		Tap("getGadget");

		// The belt slot and gadgets 1 and 2 cost 1200 together; the slots then read gadgets 1 and
		// 2 with the third slot at -1.
		Tap("buySlot");
		Tap("buyGadget1");
		Tap("buyGadget2");
		Assert.Equal(new[] { 1, 2, -1 }, settings.gadgetSlots);
		Assert.Equal(2000 - 500 - 300 - 400, settings.totalMoney);

		// The bought gadget's button now answers to removeGadget1. Removing the gadget leaves 0 in
		// its slot, not -1.
		Tap("removeGadget1");
		Assert.Equal(new[] { 0, 2, -1 }, settings.gadgetSlots);
		// Under its equipGadget1 name, the same button puts gadget 1 back into the freed slot.
		Tap("equipGadget1");
		Assert.Equal(new[] { 1, 2, -1 }, settings.gadgetSlots);
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, settings.gadgets);
		Assert.NotNull(GameObject.Find("removeGadget1"));
		Assert.Empty(Engine.errors);

		// The photo unlocked (France4 played once) is given equipped; gadget 5 is owned from the save.
		Room();
		settings = GlobalGameSettings.SharedInstance;
		settings.totalMoney = 2000;
		settings.levels[3] = 1;
		settings.gadgets[4] = 1;
		GameObject photo = GameObject.Find("buyGadget2"), gadget5 = GameObject.Find("buyGadget5");
		Host.Step();
		// After the first Step, slot 0 already holds the photo (id 2) at no cost, since money
		// stays at 2000.
		Assert.Equal(new[] { 2, -1, -1 }, settings.gadgetSlots);
		// Buttons are renamed by state: the equipped photo's button to removeGadget2, and owned
		// gadget 5's button to equipGadget5.
		Assert.Equal("removeGadget2", photo.name);
		Assert.Equal("equipGadget5", gadget5.name);
		Tap("removeGadget2");
		Assert.Equal(new[] { 0, -1, -1 }, settings.gadgetSlots);
		Assert.Equal(2000, settings.totalMoney);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void StoredTrophiesEarnTheDailyBonusAndOneGoesToTheShowcase() {
		Room();
		GlobalGameSettings settings = GlobalGameSettings.SharedInstance;
		settings.trophiesInStorage[0] = 5;
		settings.trophiesInStorage[1] = 7;
		settings.timestamp = "1000";
		settings.currentTime = "90000";
		Host.Step();
		// With trophies 5 and 7 in storage and a time gap of 89000, the expected bonus is 75 + 85
		// = 160.
		Assert.Equal(75 + 85, settings.dailyMoneyBonus);

		Tap("manageTrophiesButton");
		// Storage slot 1 holds trophy 5. Sending it to the showcase puts 5 in showcase slot 0,
		// moves 7 to the front of storage with 0 behind it, and fades franceTropy5Full to alpha 0.
		Tap("slotTrophy1");
		Tap("toExposition");
		Assert.Equal(new[] { 5, -1, -1 }, settings.trophySlots);
		Assert.Equal(7, settings.trophiesInStorage[0]);
		Assert.Equal(0, settings.trophiesInStorage[1]);
		Assert.Equal(0f, GameObject.Find("franceTropy5Full").GetComponent<SpriteRenderer>().color.a);
		Assert.Empty(Engine.errors);
	}
}
