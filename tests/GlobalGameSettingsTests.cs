/*
 * Checks how GlobalGameSettings keeps player state. Each test starts from Host.Begin's emptied
 * prefs file, changes fields and saves through the settings' own calls. Reload then shows what
 * comes back from PlayerPrefs. The tests also cover costume numbers, trophy slots and the one-day
 * rule.
 */
using UnityEngine;
using Xunit;

public class GlobalGameSettingsTests {
	/// <summary>
	/// Stands in for a restart: the instance is new, so only what was written to PlayerPrefs
	/// survives.
	/// </summary>
	static GlobalGameSettings Reload() {
		GlobalGameSettings.SharedInstance = new GlobalGameSettings();
		GlobalGameSettings.SharedInstance.initVariables();
		return GlobalGameSettings.SharedInstance;
	}

	[Fact]
	public void NewPlayerStateAndSavedProgressComeBack() {
		Host.Begin("MainMenu");
		GlobalGameSettings s = GlobalGameSettings.SharedInstance;
		Assert.True(s.initComplete);
		Assert.Equal(new int[13], s.levels);
		Assert.Equal(new[] { 0, -1, -1 }, s.gadgetSlots);
		Assert.Equal(new[] { 0, -1, -1 }, s.trophySlots);
		Assert.Equal(new[] { 1, 0, 0 }, s.franceCostumes[0..3]);
		Assert.Equal(new[] { 1, 1, 1, 0 }, s.franceFirstCostumes[0..4]);
		Assert.Equal(3, s.totalCostumes);
		Assert.Equal("0", s.timestamp);
		Assert.False(s.mobileControl);

		s.totalMoney = 700;
		s.levels[0] = 2;
		s.levelsStars[0] = 3;
		s.gadgetSlots[1] = 4;
		s.trophiesInStorage[0] = 1;
		s.franceCostumes[2] = 1;
		// Choice 2 gives costume number 2 and game costume 3, one higher, just as 4 gives 5 in the
		// costume test.
		s.setupBobCostume(2);
		s.saveBobsRoomProgress();
		s.timestamp = "1000";
		s.saveTimestamp();
		s.saveParam("bob4_lifetime_wins", 5);
		s.saveParam("bob4_firstOpenSecretRoom", 1);

		// mobileControl follows Application.isMobilePlatform during initVariables. The flag is put
		// back at once because Host.Begin does not reset it.
		Application.isMobilePlatform = true;
		s = Reload();
		Application.isMobilePlatform = false;
		Assert.True(s.mobileControl);
		Assert.Equal(700, s.totalMoney);
		Assert.Equal(2, s.levels[0]);
		Assert.Equal(3, s.levelsStars[0]);
		Assert.Equal(new[] { 0, 4, -1 }, s.gadgetSlots);
		Assert.Equal(1, s.trophiesInStorage[0]);
		Assert.Equal(1, s.franceCostumes[2]);
		Assert.Equal(2, s.getCostumeNumber());
		Assert.Equal(3, s.currentBobGameCostume);
		Assert.Equal("1000", s.timestamp);
		Assert.Equal(5, s.lifetime_wins);
		Assert.Equal(1, s.firstOpenSecretRoom);
	}

	[Fact]
	public void ClearProgressTwiceGivesTheNewPlayerSaved() {
		Host.Begin("LevelMap");
		GlobalGameSettings s = GlobalGameSettings.SharedInstance;
		s.totalMoney = 900;
		s.levels[0] = 2;
		s.gadgetSlots[1] = 0;
		s.gadgetsPrice[0] = s.gadgetSlotPrice;
		s.trophiesInStorage[0] = 1;
		s.saveBobsRoomProgress();

		// This is called twice, so the second run must still end complete and leave the new-player
		// values saved for Reload.
		s.clearProgress();
		s.clearProgress();
		Assert.True(s.clearIsComplete);
		s = Reload();
		Assert.Equal(0, s.totalMoney);
		Assert.Equal(new int[13], s.levels);
		Assert.Equal(new[] { 0, -1, -1 }, s.gadgetSlots);
		Assert.NotEqual(s.gadgetSlotPrice, s.gadgetsPrice[0]);
		Assert.Equal(new int[12], s.trophiesInStorage);
	}

	[Fact]
	public void FirstWinStoresTheTrophyAndOpensTheNextLevelRepeatKeepsBestStars() {
		Host.Begin("France1");
		GlobalGameSettings s = GlobalGameSettings.SharedInstance;
		s.levels[0] = 1;
		s.currentLevelNumber = 1;
		s.currentLevelTrophy = 1;
		s.hidden_stash = 3;
		s.current_hidden_stash = 3;
		// Taking the full stash of 3 with score 60 gives 3 stars. Trophy 1 goes to the first
		// storage place, level 1 becomes 2 and level 2 opens with 1.
		s.pickUpTrophyAndLevelComplete();
		s.setScore(60);
		Assert.Equal(3, s.currentLevelStars);
		Assert.Equal(new[] { 1, 0 }, s.trophiesInStorage[0..2]);
		Assert.Equal(new[] { 2, 1, 0 }, s.levels[0..3]);

		// A repeat with 2 of 3 stash and score 121 gives 1 star. levelsStars keeps the best, 3,
		// and the trophy is not stored twice.
		s.current_hidden_stash = 2;
		s.pickUpTrophyAndLevelComplete();
		s.setScore(121);
		Assert.Equal(1, s.currentLevelStars);
		Assert.Equal(3, s.levelsStars[0]);
		Assert.Equal(new[] { 1, 0 }, s.trophiesInStorage[0..2]);

		// For the last of the 13 levels, trophy 13 takes the next free storage place and
		// levels[12] becomes 2. Reload shows that pickUpTrophyAndLevelComplete saved this itself.
		s.currentLevelNumber = 13;
		s.currentLevelTrophy = 13;
		s.pickUpTrophyAndLevelComplete();
		s = Reload();
		Assert.Equal(new[] { 1, 13, 0 }, s.trophiesInStorage[0..3]);
		Assert.Equal(2, s.levels[12]);
	}

	[Fact]
	public void CostumeChoiceGivesTheSkinNumberAndClearsPerks() {
		Host.Begin("BobsRoom");
		GlobalGameSettings s = GlobalGameSettings.SharedInstance;
		s.setupBobCostume(4);
		Assert.Equal(4, s.getCostumeNumber());
		Assert.Equal(5, s.currentBobGameCostume);

		s.skin3ArmyKickOff = s.skin11PirateAutopick = s.skin23FreemanLaserActivation = true;
		s.clearSuitsEffects();
		Assert.False(s.skin3ArmyKickOff || s.skin11PirateAutopick || s.skin23FreemanLaserActivation);
	}

	[Fact]
	public void TrophySlotsAndStorageRoom() {
		Host.Begin("BobsRoom");
		GlobalGameSettings s = GlobalGameSettings.SharedInstance;
		s.trophySlots = new[] { 9, (int)SlotTrophyType.FictionalVirus, -1 };
		Assert.True(s.checkTrophyInSlots(9));
		Assert.True(s.checkTrophyInSlots(SlotTrophyType.FictionalVirus));
		Assert.False(s.checkTrophyInSlots(4));

		// With places 0 to 10 filled and place 11 still 0, the check returns true; filling all
		// twelve makes it false.
		for (int i = 0; i < 11; i++) s.trophiesInStorage[i] = i + 1;
		Assert.True(s.CheckFullTrophiesInStorage());
		s.trophiesInStorage[11] = 12;
		Assert.False(s.CheckFullTrophiesInStorage());
	}

	[Fact]
	public void OneDayRuleNeedsBothTimesAndADay() {
		Host.Begin("BobsRoom");
		GlobalGameSettings s = GlobalGameSettings.SharedInstance;
		s.timestamp = "1000";
		s.currentTime = "0";
		Assert.False(s.isOneDayLeft());
		s.currentTime = "87399";
		Assert.False(s.isOneDayLeft());
		// 87400 − 1000 = 86400 seconds, one full day, is the first gap that counts; 87399 falls
		// one short.
		s.currentTime = "87400";
		Assert.True(s.isOneDayLeft());
		// A timestamp of "0", the new player's value, fails the rule whatever the current time.
		s.timestamp = "0";
		Assert.False(s.isOneDayLeft());
	}
}
