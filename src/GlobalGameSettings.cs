using UnityEngine;

/// <summary>
/// The game's state, prices and saved progress, shared by every scene through SharedInstance.
/// Progress is kept in PlayerPrefs under "bob4_" keys, one int per array entry ("bob4_levels_3").
/// </summary>
public class GlobalGameSettings {

	public static GlobalGameSettings SharedInstance = new GlobalGameSettings();

	public bool initComplete, gameover, mobileControl, clearIsComplete, levelAlertDoorIsOpen;

	// Costume perks, set by BobScript.changeSkin.
	public bool skin3ArmyKickOff, skin4SpyTimeReaction, skin5PadlocksEasy, skin6GavsCodeEasy, skin8LoganAlertDoorSpeed,
		skin9LupenMoreMoney, skin10CowboyScientistSpeed, skin11PirateAutopick, skin12IndianDetectiveSpeed,
		skin13BuilderElectricEasy, skin14DragonMummyOut, skin17Splinter, skin19DishonoredCameraReaction, skin23FreemanLaserActivation;

	public float adsTimestamp, alertDoorSpeedCoef, detectiveSpeedSpeedCoef, detectiveTimerCoef, diamondCoef, goldBarCoef,
		moreMoneyCoef, helmetMummyOutCoef, mummyOutCoef, timeReactionCoef, lockholeDirectionChangeCoef, lockholeSpeedCoef, wiresPanelTimerCoef;

	// Server times in seconds as text; "0" means not known.
	public string currentTime = "0", timestamp = "0";

	public int currentLevelNumber, currentLevelStars, currentLevelTrophy, currentBobGameCostume, current_hidden_stash, hidden_stash,
		dailyMoneyBonus, firstOpenSecretRoom, gadgetSlotPrice, levelMoney, levelTime0, lifetime_wins, totalCostumes, totalMoney,
		trainingLevelLoot, trophySlotPrice2, trophySlotPrice3;

	// Level arrays: index n-1 is France n. levels: 0 locked, 1 open, 2 won and trophy taken.
	public int[] levels = new int[13];
	public int[] levelsStars = new int[13];
	public int[] levelsLoot = new int[13];
	public int[] firstOpenLevel = new int[13];
	public int[] firstOpenGadget = new int[4];
	public int[] gadgets = new int[6];
	// -1 locked, 0 empty, else the gadget number.
	public int[] gadgetSlots = new int[3];
	// [0] the next belt slot, [1..6] gadgets 1..6.
	public int[] gadgetsPrice = new int[7];
	// -1 not bought, 0 empty, else the trophy id.
	public int[] trophySlots = new int[3];
	public int[] trophiesInStorage = new int[12];
	public int[] franceCostumes = new int[12];
	public int[] franceFirstCostumes = new int[12];
	public int[] franceSeasonCostumePrice = new int[12];

	private int bobCostume;

	/// <summary>
	/// Sets the new player's state, the prices and coefficients, then loads the saved progress.
	/// </summary>
	public void initVariables () {
		mobileControl = Application.isMobilePlatform;

		setNewPlayer ();
		gadgetSlotPrice = 1000;
		trophySlotPrice2 = 1000;
		trophySlotPrice3 = 2000;
		franceSeasonCostumePrice = new int[]{0, 500, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500};
		trainingLevelLoot = 500;
		levelsLoot = new int[]{1000, 1200, 1400, 1600, 1800, 2000, 2200, 2400, 2600, 2800, 3000, 3200, 3400};

		timeReactionCoef = 0.5f;
		detectiveSpeedSpeedCoef = 0.25f;
		detectiveTimerCoef = 0.2f;
		diamondCoef = 0.5f;
		goldBarCoef = 0.5f;
		moreMoneyCoef = 0.5f;
		helmetMummyOutCoef = 0.5f;
		mummyOutCoef = 1f;
		alertDoorSpeedCoef = 0.5f;
		lockholeSpeedCoef = 0.01f;
		lockholeDirectionChangeCoef = 0.6f;
		wiresPanelTimerCoef = 5f;

		totalMoney = PlayerPrefs.GetInt ("bob4_totalMoney", totalMoney);
		totalCostumes = PlayerPrefs.GetInt ("bob4_totalCostumes", totalCostumes);
		setupBobCostume (PlayerPrefs.GetInt ("bob4_costume", bobCostume));
		levelTime0 = PlayerPrefs.GetInt ("bob4_levelTime0", levelTime0);
		lifetime_wins = PlayerPrefs.GetInt ("bob4_lifetime_wins", lifetime_wins);
		firstOpenSecretRoom = PlayerPrefs.GetInt ("bob4_firstOpenSecretRoom", firstOpenSecretRoom);
		timestamp = PlayerPrefs.GetString ("bob4_timestamp", timestamp);
		loadArray ("bob4_levels", levels);
		loadArray ("bob4_levelsStars", levelsStars);
		loadArray ("bob4_firstOpenLevel", firstOpenLevel);
		loadArray ("bob4_firstOpenGadget", firstOpenGadget);
		loadArray ("bob4_gadgets", gadgets);
		loadArray ("bob4_gadgetSlots", gadgetSlots);
		loadArray ("bob4_trophySlots", trophySlots);
		loadArray ("bob4_trophiesInStorage", trophiesInStorage);
		loadArray ("bob4_franceCostumes", franceCostumes);
		loadArray ("bob4_franceFirstCostumes", franceFirstCostumes);

		initComplete = true;
	}

	/// <summary>
	/// The state of a player who has not played yet. gadgetsPrice is set here too because
	/// GadgetsShop overwrites [0] with gadgetSlotPrice once slot 2 is bought.
	/// </summary>
	private void setNewPlayer () {
		totalMoney = 0;
		totalCostumes = 3;
		levelTime0 = 0;
		firstOpenSecretRoom = 0;
		levels = new int[13];
		levelsStars = new int[13];
		firstOpenLevel = new int[13];
		firstOpenGadget = new int[4];
		gadgets = new int[6];
		gadgetSlots = new int[]{0, -1, -1};
		gadgetsPrice = new int[]{500, 300, 400, 500, 600, 700, 800};
		trophySlots = new int[]{0, -1, -1};
		trophiesInStorage = new int[12];
		franceCostumes = new int[12];
		franceCostumes[0] = 1;
		franceFirstCostumes = new int[12];
		franceFirstCostumes[0] = 1;
		franceFirstCostumes[1] = 1;
		franceFirstCostumes[2] = 1;
		setupBobCostume (0);
	}

	/// <summary>
	/// Saves all progress: money, levels, stars, gadgets, slots, trophies, costumes and first-open flags.
	/// </summary>
	public void saveBobsRoomProgress () {
		PlayerPrefs.SetInt ("bob4_totalMoney", totalMoney);
		PlayerPrefs.SetInt ("bob4_totalCostumes", totalCostumes);
		PlayerPrefs.SetInt ("bob4_costume", bobCostume);
		PlayerPrefs.SetInt ("bob4_firstOpenSecretRoom", firstOpenSecretRoom);
		saveArray ("bob4_firstOpenGadget", firstOpenGadget);
		saveArray ("bob4_gadgets", gadgets);
		saveArray ("bob4_gadgetSlots", gadgetSlots);
		saveArray ("bob4_trophySlots", trophySlots);
		saveArray ("bob4_trophiesInStorage", trophiesInStorage);
		saveArray ("bob4_franceCostumes", franceCostumes);
		saveArray ("bob4_franceFirstCostumes", franceFirstCostumes);
		saveLevelsProgress ();
	}

	public void saveLevelsProgress () {
		PlayerPrefs.SetInt ("bob4_levelTime0", levelTime0);
		saveArray ("bob4_levels", levels);
		saveArray ("bob4_levelsStars", levelsStars);
		saveArray ("bob4_firstOpenLevel", firstOpenLevel);
		PlayerPrefs.Save ();
	}

	public void saveParam (string key, int value) {
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}

	public void saveTimestamp () {
		PlayerPrefs.SetString ("bob4_timestamp", timestamp);
		PlayerPrefs.Save ();
	}

	private void saveArray (string key, int[] values) {
		for (int i = 0; i < values.Length; i++) {
			PlayerPrefs.SetInt (key + "_" + i, values[i]);
		}
	}

	private void loadArray (string key, int[] values) {
		for (int i = 0; i < values.Length; i++) {
			values[i] = PlayerPrefs.GetInt (key + "_" + i, values[i]);
		}
	}

	/// <summary>
	/// Back to the new player's state, saved. Lifetime wins and the server timestamp are kept.
	/// The map reloads once clearIsComplete is set.
	/// </summary>
	public void clearProgress () {
		setNewPlayer ();
		saveBobsRoomProgress ();
		clearIsComplete = true;
	}

	/// <summary>
	/// index0 is the 0-based costume; the level applies "skin"+currentBobGameCostume and the same hat.
	/// </summary>
	public void setupBobCostume (int index0) {
		bobCostume = index0;
		currentBobGameCostume = index0 + 1;
	}

	public int getCostumeNumber () {
		return bobCostume;
	}

	public void clearSuitsEffects () {
		skin3ArmyKickOff = false;
		skin4SpyTimeReaction = false;
		skin5PadlocksEasy = false;
		skin6GavsCodeEasy = false;
		skin8LoganAlertDoorSpeed = false;
		skin9LupenMoreMoney = false;
		skin10CowboyScientistSpeed = false;
		skin11PirateAutopick = false;
		skin12IndianDetectiveSpeed = false;
		skin13BuilderElectricEasy = false;
		skin14DragonMummyOut = false;
		skin17Splinter = false;
		skin19DishonoredCameraReaction = false;
		skin23FreemanLaserActivation = false;
	}

	public bool checkTrophyInSlots (int id) {
		return trophySlots[0] == id || trophySlots[1] == id || trophySlots[2] == id;
	}

	public bool checkTrophyInSlots (SlotTrophyType trophy) {
		return checkTrophyInSlots ((int)trophy);
	}

	/// <summary>
	/// Despite the name, true means the storage still has a free place.
	/// </summary>
	public bool CheckFullTrophiesInStorage () {
		for (int i = 0; i < trophiesInStorage.Length; i++) {
			if (trophiesInStorage[i] == 0) {
				return true;
			}
		}
		return false;
	}

	public bool CheckAllLevelsThreeStars () {
		for (int i = 0; i < levelsStars.Length; i++) {
			if (levelsStars[i] < 3) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when both server times are known and at least a day (86400 s) has passed since timestamp.
	/// </summary>
	public bool isOneDayLeft () {
		if (currentTime == "0" || timestamp == "0") {
			return false;
		}
		return long.Parse (currentTime) - long.Parse (timestamp) >= 86400;
	}

	/// <summary>
	/// A France win. Only the first win puts the level's trophy into the first free storage place;
	/// the level is marked won and the next one opens.
	/// </summary>
	public void pickUpTrophyAndLevelComplete () {
		int n = currentLevelNumber;
		if (levels[n - 1] != 2) {
			for (int i = 0; i < trophiesInStorage.Length; i++) {
				if (trophiesInStorage[i] == 0) {
					trophiesInStorage[i] = currentLevelTrophy;
					break;
				}
			}
		}
		levels[n - 1] = 2;
		if (n < levels.Length && levels[n] == 0) {
			levels[n] = 1;
		}
		saveBobsRoomProgress ();
	}

	/// <summary>
	/// One star for the win, one for taking every stash of the level and one for finishing within
	/// 120 seconds. The level keeps its best result.
	/// </summary>
	public void setScore (int seconds) {
		currentLevelStars = 1;
		if (current_hidden_stash >= hidden_stash) {
			currentLevelStars++;
		}
		if (seconds <= 120) {
			currentLevelStars++;
		}
		if (currentLevelStars > levelsStars[currentLevelNumber - 1]) {
			levelsStars[currentLevelNumber - 1] = currentLevelStars;
		}
	}
}

public enum SlotTrophyType {
	FictionalVirus = 2
}
