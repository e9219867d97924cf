/*
 * Drives the main menu through its buttons, prefs and commands, and checks what it writes. It
 * covers the first-run reset of prefs, the tournament and instant-play paths, the about and
 * scoreboard links, background music across level loads, ad calls by platform and focus, and
 * quitting on Escape. Each case begins with Start, which builds a fresh engine and data folder, so
 * prefs set in one case never reach the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void MainMenuResetsOnFirstRunAndStartsATournament()
	{
		// No version pref is stored, so the menu treats this as a first run: version becomes 1,
		// the username passed in is wiped, and Continue is drawn disabled.
		Start("MainMenu", "username=ann");
		Engine.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("version"));
		Assert.Equal("", PlayerPrefs.GetString("username"));
		Assert.False(Item("Button", "continueGUIStyle").enabled);
		Click("Button", "tournamentGUIStyle");
		Assert.Equal("tournament", PlayerPrefs.GetString("game_type"));
		Assert.Equal("TownChooser", Application.loadedLevelName);
	}

	[Fact]
	public void KeptPrefsSurviveAndAboutOpensTheSite()
	{
		// With version 1 already stored the reset is skipped, so the username is still there after
		// the about click.
		Start("MainMenu", "version=1", "username=ann");
		Engine.Frame();
		Click("Button", "aboutGUIStyle");
		Assert.Equal("ann", PlayerPrefs.GetString("username"));
		Assert.Contains(Engine.LogLines, l => l.StartsWith("[url] http"));
		Click("Button", "scoreboardGUIStyle");
		Assert.Equal("Scoreboard", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0, "ZadarTutorial")]
	[InlineData(1, "Zadar")]
	public void InstantPlayShowsTheTutorialUntilItIsTurnedOff(int turnedOff, string level)
	{
		// ZadarTutorial=0 leaves the tutorial on, so instant play requests ZadarTutorial; 1 turns
		// it off and Zadar is requested directly.
		Start("MainMenu", "version=1", "ZadarTutorial=" + turnedOff);
		Engine.Frame();
		Click("Button", "instantPlayGUIStyle");
		Assert.Equal("instant", PlayerPrefs.GetString("game_type"));
		Assert.True(Requested(level));
	}

	[Fact]
	public void MusicIsKeptAcrossLevelsAndNotDoubled()
	{
		Start("MainMenu", "version=1");
		// Coming back to MainMenu must reuse the existing Music object rather than add a second,
		// and the loop must start only once.
		Run("frames 1", "level TownChooser", "frames 1", "level MainMenu", "frames 2");
		Assert.Single(Engine.Objects, o => o.name == "Music");
		Assert.Single(Engine.LogLines, l => l == "[audio] Music plays music (loop) volume 1");
		Start("MainMenu", "version=1", "music=off");
		Engine.Frame();
		Assert.DoesNotContain(Engine.LogLines, l => l.StartsWith("[audio]"));
	}

	[Fact]
	public void AdsFollowThePlatformFocusAndLevel()
	{
		const string helper = "[ad] com.talvidex.adriaairrace.UnityHelper.";
		Start("MainMenu", "version=1");
		Run("platform Android", "focus on", "frames 800", "focus off", "focus on", "level TownChooser");
		Assert.DoesNotContain(Engine.LogLines, l => l.StartsWith("[exception]"));
		// On Android the helper is turned on at start, refreshed twice over 800 frames, turned off
		// and on with focus, and turned off again on leaving the menu.
		Assert.Equal(new[] { "TurnOn", "RefreshAd", "RefreshAd", "TurnOff", "TurnOn", "TurnOff" },
			Engine.LogLines.Where(l => l.StartsWith(helper)).Select(l => l.Substring(helper.Length)));
		Start("MainMenu", "version=1");
		Run("platform IPhonePlayer", "frames 1", "focus off");
		Assert.Equal(new[] { "[ad] AdMob.Show", "[ad] AdMob.Refresh", "[ad] AdMob.Destroy" }, Engine.LogLines.Where(l => l.StartsWith("[ad]")));
		Start("MainMenu", "version=1");
		// With no platform command, the Linux player set by Start makes no ad calls at all.
		Run("frames 800", "focus off");
		Assert.DoesNotContain(Engine.LogLines, l => l.StartsWith("[ad]"));
	}

	[Fact]
	public void EscapeQuits()
	{
		Start("MainMenu", "version=1");
		Run("key Escape", "frames 5");
		Assert.True(Engine.quit);
		// Only one frame runs after Escape; the quit stops the other four.
		Assert.Equal(1, Engine.frameCount);
	}
}
