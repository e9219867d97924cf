/*
 * Flies the Zadar and Zagreb race levels through input commands and by placing the plane directly.
 * It checks takeoff, stalls, crashes, the course order, the cockpit gauges, the pause menu,
 * finishing and the follow cameras. Race clears the static flags and holds the phone flat.
 * Airborne parks the plane high with its controls off, so Fly can set its motion directly. Finish
 * fakes the end of a race by writing Track's static timer and finish flag, so the end-of-race
 * buttons and best-time prefs can be checked without flying the course.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : Game
{
	/// <summary>
	/// Looked up on each use because every Race call assigns a new plane.
	/// </summary>
	static Rigidbody Body { get { return plane.GetComponent<Rigidbody>(); } }

	static void Throttle()
	{
		Engine.Frame();
		// The extra frame lets the throttle toggle appear in the last pass before it is clicked.
		Click("Toggle", "throttleGUIStyle");
	}

	[Fact]
	public void TakeoffNeedsSpeedThenTiltRollsAndPedalsTurn()
	{
		Race("Zadar");
		Throttle();
		// After 100 frames of slight nose-up tilt the plane is rolling at 5 to 30 m/s but still at
		// y 1; another 300 frames are needed before it lifts off.
		Run("tilt -0.1 0 -1", "frames 100");
		Assert.True(Logged("[audio] plane plays startEngine volume 1"));
		Assert.Null(Item("Texture", "startArrow"));
		Assert.Equal(1, plane.position.y, 2);
		Assert.InRange(Body.velocity.magnitude, 5, 30);
		Run("frames 300");
		Assert.True(Logged("[audio] plane plays engine volume 1"));
		Assert.True(plane.position.y > 2);
		Assert.True(Logged("[particles] smoke on"));
		// A sideways tilt of -0.3 for ten frames must give a negative bank, which reads as 270 to
		// 355 degrees.
		Run("tilt 0 0 -1", "frames 50", "tilt 0 -0.3 -1", "frames 10");
		Assert.InRange(plane.eulerAngles.z, 270, 355);
		Run("tilt 0 0 -1", "frames 20");
		plane.rotation = Quaternion.identity;
		// Holding near the lower right of the 960 by 640 screen acts as the pedal. The rotation is
		// reset first, so the yaw gained must be 3 to 90 degrees.
		Run("hold 900 580", "frames 50", "release");
		Assert.InRange(plane.eulerAngles.y, 3, 90);
	}

	[Fact]
	public void SlowFlightStallsAndTheNoseDrops()
	{
		Race("Zadar");
		Throttle();
		// Climbs for 450 frames, levels off and cuts the throttle, then waits up to 1000 frames
		// for the stall flag.
		Run("tilt -0.1 0 -1", "frames 450", "tilt 0 0 -1");
		Throttle();
		for (int i = 0; i < 1000 && !NewControls.stallingFlag; i++) Engine.Frame();
		Assert.True(NewControls.stallingFlag);
		float pitch = plane.eulerAngles.x, sink = Body.velocity.y;
		Run("frames 50");
		// Once stalled, the sink rate must grow and the pitch must change within 50 frames.
		Assert.True(Body.velocity.y < sink);
		Assert.NotEqual(pitch, plane.eulerAngles.x);
	}

	[Fact]
	public void TouchingARunwayWithTheBodyExplodesAndRetryReloads()
	{
		Race("Zadar");
		Engine.Frame();
		// At 0.8 m the plane is below its wheel height of 1, so the body touches the runway and
		// the crash follows within three frames.
		plane.position = new Vector3(0, 0.8f, 100);
		Run("frames 3");
		Assert.True(Global.crashFlag);
		Assert.Single(Engine.LogLines, l => l == "[audio] plane plays once crashSound volume 1");
		Assert.Contains(Engine.LogLines, l => l.StartsWith("[new] explosion(Clone)"));
		Assert.DoesNotContain(plane.GetComponentsInChildren(typeof(Renderer)), r => ((Renderer)r).enabled);
		Assert.NotNull(Item("Texture", "crashTexture"));
		Click("Button", "retryGUIStyle");
		// Retry reloads Zadar, which writes a second load line, and the reload clears the crash
		// flag.
		Assert.Equal(2, Engine.LogLines.Count(l => l == "[load] Zadar"));
		Assert.False(Global.crashFlag);
	}

	[Fact]
	public void BelowTheGroundTheWreckSinks()
	{
		Race("Zadar");
		Engine.Frame();
		// Below ground level the wreck is set sinking at 1 m/s and no explosion object is spawned.
		plane.position = new Vector3(100, -0.5f, 1000);
		Run("frames 3");
		Assert.Equal(new Vector3(0, -1, 0), Body.velocity);
		Assert.DoesNotContain(Engine.LogLines, l => l.StartsWith("[new]"));
		Click("Button", "mainMenuGUIStyle");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CourseRunsGateFigureGateThenFinishesAfterLanding()
	{
		Airborne();
		// The plane is placed before each gate in turn. The timer stays 0 until the yellow gate is
		// passed, and then the roll becomes the active figure.
		plane.position = new Vector3(0, 30, 1270);
		Fly(0, 0, 30);
		Assert.Equal(figure.YELLOW_GATE, Track.figureActive);
		Assert.Equal(0, Track.timer);
		plane.position = new Vector3(0, 30, 880);
		Fly(0, 0, 30);
		Assert.Equal(figure.ROLL_R, Track.figureActive);
		Assert.True(Track.timer > 0);
		// Rolls right by holding a roll rate of -5 rad/s for 66 frames.
		Fly(0, -5, 66);
		Assert.Equal(figure.RED_GATE, Track.figureActive);
		Assert.NotNull(Item("Texture", "success1"));
		Assert.NotNull(Item("Texture", "figure1"));
		// Passing the red gate at x 17 ends with a penalty of 25.
		plane.position = new Vector3(17, 30, 1280);
		Fly(0, 0, 30);
		Assert.Equal(figure.FINISH, Track.figureActive);
		Assert.Equal(25, Track.penal);
		Assert.NotNull(Item("Texture", "success2"));
		float time = Track.timer;
		// Stopping near the ground at this point ends the race: the timer freezes, the time scale
		// drops to 0 and the score label ends with the penalty.
		plane.position = new Vector3(0, 1.7f, 2000);
		Body.velocity = Vector3.zero;
		Run("frames 5");
		Assert.Equal(time, Track.timer);
		Assert.True(Track.finishFlag);
		Assert.Equal(0, Time.timeScale);
		Assert.EndsWith("\nPenal: +25", Item("Label", "scoreGUIStyle").text);
	}

	[Fact]
	public void CockpitShowsGaugesAndAnArrowToAGateBehind()
	{
		Airborne();
		plane.position = new Vector3(0, 100, 500);
		Fly(0, 0, 10);
		// At 100 m the altitude label reads 328, the height in feet, and the big needle turns 3.6
		// degrees per foot modulo 360: 328.084 × 3.6 is about 1181, which gives about 101 degrees.
		Assert.NotNull(Item("Label", "328"));
		Assert.NotNull(Item("Label", "210"));
		Assert.NotNull(Item("Label", "1.0"));
		Assert.Equal(328.084f * 3.6f % 360, Item("Texture", "altitudeBigGaugeTexture").rotation, 0);
		Assert.Equal(305, Item("Texture", "airSpeedGaugeTexture").rotation, 0);
		Assert.Null(Item("Texture", "yellowArrow"));
		// Turned to face backwards, the plane has the yellow gate behind it, so the arrow appears.
		plane.rotation = Quaternion.Euler(0, 180, 0);
		Fly(0, 0, 60);
		Assert.NotNull(Item("Texture", "yellowArrow"));
	}

	[Fact]
	public void PauseMenuStopsTimeAndSwitchesSoundAndMusic()
	{
		Race("Zadar");
		Engine.Frame();
		Click("Button", "menuGUIStyle");
		var at = plane.position;
		Run("frames 5");
		// With the menu open, the plane does not move over the next five frames.
		Assert.Equal(at, plane.position);
		Click("Toggle", "soundGUIStyle");
		Click("Toggle", "musicGUIStyle");
		Assert.Equal("off", PlayerPrefs.GetString("sound"));
		Assert.Equal(0, plane.GetComponent<AudioSource>().volume);
		Assert.Equal("off", PlayerPrefs.GetString("music"));
		Assert.True(Logged("[audio] Music stops music"));
		Click("Button", "resumeGUIStyle");
		Assert.Equal(1, Time.timeScale);
		Click("Button", "menuGUIStyle");
		Click("Button", "calibrateGUIStyle");
		Assert.Equal(1, Time.timeScale);
		Click("Button", "menuGUIStyle");
		Click("Button", "tutorialGUIStyle");
		Assert.True(Requested("ZadarTutorial"));
		// The tutorial request leaves the race, so a fresh race is needed to test the exit button.
		Race("Zadar");
		Engine.Frame();
		Click("Button", "menuGUIStyle");
		Click("Button", "exitGUIStyle");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	static void Finish(string level, float timer, params string[] prefs)
	{
		Race(level, prefs);
		Engine.Frame();
		// Written after the level has run one frame; the next frame then shows the finish screen.
		Track.timer = timer;
		Track.finishFlag = true;
		Engine.Frame();
	}

	[Fact]
	public void FinishKeepsTheBestTournamentTime()
	{
		// A slower time (70 against the stored 60) leaves the best time unchanged, and Next goes
		// to Zagreb.
		Finish("Zadar", 70, "game_type=tournament", "username=ann", "Zadarann=60f");
		Click("Button", "nextGUIStyle");
		Assert.Equal(60, PlayerPrefs.GetFloat("Zadarann"));
		Assert.Equal("Zagreb", Application.loadedLevelName);
		// A faster time replaces the stored one, and Upload opens the scoreboard.
		Finish("Zagreb", 50, "game_type=tournament", "username=ann", "Zagrebann=60f");
		Click("Button", "uploadGUIStyle");
		Assert.Equal(50, PlayerPrefs.GetFloat("Zagrebann"));
		Assert.Equal("Scoreboard", Application.loadedLevelName);
		// In an instant game no time is stored under the town-plus-username key.
		Finish("Zagreb", 50, "game_type=instant", "username=ann");
		Click("Button", "nextGUIStyle");
		Assert.Equal(0, PlayerPrefs.GetFloat("Zagrebann"));
		Assert.Equal("Zadar", Application.loadedLevelName);
		// The finish resets the Zagreb key, which has no username, from 9 to 0, and after the
		// retry Zadarann holds the 50.
		Finish("Zadar", 50, "game_type=tournament", "username=ann", "Zadar=9f", "Zagreb=9f");
		Assert.Equal(0, PlayerPrefs.GetFloat("Zagreb"));
		Click("Button", "retryGUIStyle");
		Assert.Equal(50, PlayerPrefs.GetFloat("Zadarann"));
		Assert.Equal(2, Engine.LogLines.Count(l => l == "[load] Zadar"));
	}

	[Fact]
	public void CamerasPropellerAndAdsFollowThePlane()
	{
		Race("Zadar");
		Run("platform Android");
		Throttle();
		// With the throttle on, the propeller's angle changes from frame to frame.
		float spin = Find("propeller").localRotation.eulerAngles.y;
		Run("frames 20");
		Assert.NotEqual(spin, Find("propeller").localRotation.eulerAngles.y);
		var chase = Find("Main Camera").position - plane.position;
		Assert.True(chase.z < -5 && chase.y > 1);
		// The side camera sits 35 m from the plane, along x in Zadar and along z in Zagreb.
		Assert.Equal(plane.position + new Vector3(35, 5, 0), Find("Side Camera").position);
		Assert.Contains(Engine.LogLines, l => l.EndsWith("UnityHelper.TurnOn"));
		Race("Zagreb");
		Run("frames 2");
		Assert.Equal(plane.position + new Vector3(0, 5, 35), Find("Side Camera").position);
	}
}
