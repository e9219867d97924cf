/*
 * Covers the town chooser and the hangar: paging with buttons and swipes, the best time shown for
 * the user, locked choices that disable Race, and where Race and Back lead for each game type and
 * tutorial pref.
 */
using UnityEngine;
using Xunit;

public class SelectionTests : Game
{
	[Fact]
	public void TownChooserShowsTheBestTimeAndLocksZagreb()
	{
		// 125.5 s is shown as minutes, seconds and hundredths: 02:05.50.
		Start("TownChooser", "username=ann", "Zadarann=125.5f");
		Engine.Frame();
		Assert.NotNull(Item("Label", "02:05.50"));
		Click("Button", "nextGS");
		Assert.NotNull(Item("Label", "Zagreb"));
		Assert.NotNull(Item("Label", "Locked!"));
		Assert.False(Item("Button", "raceGS").enabled);
		// The disabled Race button leaves the chooser in place, so Previous can still return to
		// Zadar.
		Click("Button", "raceGS");
		Click("Button", "previousGS");
		Assert.NotNull(Item("Label", "Zadar"));
		Click("Button", "raceGS");
		Assert.Equal("Zadar", PlayerPrefs.GetString("selectedTown"));
		Assert.Equal("Hangar", Application.loadedLevelName);
	}

	[Fact]
	public void TownChooserSwipesAndTaps()
	{
		Start("TownChooser");
		// A drag of -40 in x moves to the next town; a tap on locked Zagreb does not leave the
		// chooser.
		Run("frames 1", "touch Moved 480 320 -40 0", "frames 1", "touch Ended 480 320", "frames 1");
		Assert.NotNull(Item("Label", "Zagreb"));
		Run("touch Began 480 320", "frames 1", "touch Ended 480 320", "frames 1");
		Assert.Equal("TownChooser", Application.loadedLevelName);
		// A drag of +40 returns to Zadar, where a tap starts the race.
		Run("touch Moved 480 320 40 0", "frames 1", "touch Ended 480 320", "frames 1", "touch Began 480 320", "frames 1", "touch Ended 480 320", "frames 1");
		Assert.Equal("Hangar", Application.loadedLevelName);
		Run("level TownChooser", "frames 1");
		Click("Button", "backGS");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void HangarCyclesPlanesAndLocksAllButThePitts()
	{
		Start("Hangar");
		Engine.Frame();
		Assert.NotNull(Item("Label", "Pitts Special"));
		Assert.True(Item("Button", "raceGS").enabled);
		Click("Button", "nextGS");
		// Each step logs the hangar clip, its speed and its start time; the second step plays its
		// clip at speed -2 starting from 1.
		Assert.True(Logged("[animation] Hangar crossfades to two_three speed 1 from 0"));
		Assert.NotNull(Item("Label", "Sukhoi Su-29"));
		Assert.False(Item("Button", "raceGS").enabled);
		Click("Button", "nextGS");
		Assert.True(Logged("[animation] Hangar crossfades to one_three speed -2 from 1"));
		Assert.NotNull(Item("Label", "Extra EA-300"));
		// A left swipe goes from the third plane back to the first and turns the camera.
		Run("touch Moved 480 320 -50 0", "frames 1");
		Assert.NotNull(Item("Label", "Pitts Special"));
		Assert.NotEqual(0, Find("Main Camera").eulerAngles.y);
	}

	[Theory]
	[InlineData("instant", 0, "ZadarTutorial", "TownChooser")]
	[InlineData("tournament", 1, "Zadar", "MainMenu")]
	public void HangarRaceAndBackFollowThePrefs(string gameType, int tutorialOff, string race, string back)
	{
		// Instant play with the tutorial on leads to ZadarTutorial, and Back returns to the
		// chooser; a tournament with the tutorial off leads to Zadar, and Back returns to the main
		// menu.
		Start("Hangar", "game_type=" + gameType, "ZadarTutorial=" + tutorialOff);
		Engine.Frame();
		Click("Button", "raceGS");
		Assert.True(Requested(race));
		Start("Hangar", "game_type=" + gameType);
		Engine.Frame();
		Click("Button", "backGS");
		Assert.Equal(back, Application.loadedLevelName);
	}
}
