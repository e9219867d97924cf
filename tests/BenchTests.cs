/*
 * Runs each flight-control script through scripted frames, touches, tilts and axis input, then
 * checks the plane's rigid body, its Euler angles, the on-screen texts and the log lines against
 * expected numbers. Each test starts with Race and feeds command strings to Run. The Controls and
 * NewControls1 tests both end with the same crash-and-restart check. The last test lets the plane
 * fly for 30 frames and then reads its gauges.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BenchTests : Game
{
	static Rigidbody Body { get { return plane.GetComponent<Rigidbody>(); } }
	static string Calibrate { get { return Engine.Find("CalibrateText").GetComponent<GUIText>().text; } }

	/// <summary>
	/// Sends one touch at screen point (x, 300) per frame, so the given phase is held for the given
	/// number of frames.
	/// </summary>
	static void Touch(string phase, float x, int frames)
	{
		for (int i = 0; i < frames; i++) Run("touch " + phase + " " + x + " 300", "frames 1");
	}

	[Fact]
	public void ControlsCountsDownThenTouchesSetTheSpeedAndACrashSinks()
	{
		Race("Controls");
		// The calibration text counts down: it ends in 3 after 2 frames, in 2 after 52 frames, and
		// is empty after 162 frames.
		Run("frames 2");
		Assert.EndsWith("\n3", Calibrate);
		Run("frames 50");
		Assert.EndsWith("\n2", Calibrate);
		Run("frames 110");
		Assert.Equal("", Calibrate);
		// A touch held at x 800 must set the speed to 2, and one at x 100 must set it to 1, to
		// three decimals.
		Touch("Stationary", 800, 10);
		Assert.Equal(2, Controls.speed, 3);
		Touch("Stationary", 100, 5);
		Assert.Equal(1, Controls.speed, 3);
		Run("tilt 0.5 0 -1", "frames 10");
		Assert.InRange(plane.eulerAngles.x, 1, 90);
		CrashSinksAndATouchRestartsInPlace();
	}

	static void CrashSinksAndATouchRestartsInPlace()
	{
		// Putting the plane at y -1 must raise the crash flag and leave the velocity at (0, -1,
		// 0). One Began touch must then clear the flag and put the plane back at (0, 1, 0).
		plane.position = new Vector3(0, -1, 1000);
		Run("frames 2");
		Assert.True(Global.crashFlag);
		Assert.Equal(new Vector3(0, -1, 0), Body.velocity);
		Touch("Began", 100, 1);
		Assert.False(Global.crashFlag);
		Assert.Equal(new Vector3(0, 1, 0), plane.position);
	}

	[Fact]
	public void Controls1UsesAxesOnWindowsAndATiltBand()
	{
		Race("Controls1");
		Run("platform WindowsPlayer", "frames 1", "axis Horizontal 1", "frames 5", "axis Horizontal 0");
		Assert.NotEqual(0, Body.angularVelocity.magnitude);
		Race("Controls1");
		// At tilt -0.6 the body must not turn at all, while at -0.2 it turns positively about its
		// own x axis, so only a band of tilt steers.
		Run("tilt -0.6 0 -1", "axis Vertical 1", "frames 5");
		Assert.Equal(0, Body.angularVelocity.magnitude);
		Run("tilt -0.2 0 -1", "frames 5");
		Assert.True(plane.InverseTransformDirection(Body.angularVelocity).x > 0);
		Race("Controls1");
		Run("frames 1");
		Touch("Stationary", 800, 3);
		Assert.True(Body.velocity.z > 0);
		// Starting 1 above 100 along the nose, five frames of touch at x 100 must bring the speed
		// into the range 99 to 100.5.
		Body.velocity = plane.forward * 101;
		Touch("Stationary", 100, 5);
		Assert.InRange(Body.velocity.magnitude, 99, 100.5);
	}

	[Fact]
	public void NewControls1SteersByTiltAndRestartsInPlace()
	{
		Race("NewControls1");
		Run("frames 160");
		Assert.Equal("", Calibrate);
		Click("Toggle", "throttleGUIStyle");
		Run("frames 100");
		Assert.InRange(Body.velocity.magnitude, 5, 50);
		Run("tilt 0 0.3 -1", "frames 10");
		Assert.InRange(plane.eulerAngles.z, 1, 90);
		CrashSinksAndATouchRestartsInPlace();
	}

	[Fact]
	public void NewControls2StallsSlowInTheAirAndRestartsAtLevelZero()
	{
		Race("NewControls2");
		Run("frames 160");
		plane.position = new Vector3(0, 200, 1000);
		Run("frames 50");
		Assert.True(NewControls2.stallFlag);
		Assert.InRange(plane.eulerAngles.x, 5, 90);
		Assert.True(Body.velocity.y < 0);
		plane.position = new Vector3(0, -1, 1000);
		Run("frames 1");
		Touch("Began", 100, 1);
		Assert.False(NewControls2.stallFlag);
		Assert.Equal(Engine.Levels[0].name, Application.loadedLevelName);
	}

	[Fact]
	public void TestControlsPushesWithTheThrottleAndTurnsByTilt()
	{
		Race("testControls");
		Engine.Frame();
		Click("Toggle", "throttleGUIStyle");
		Run("frames 10");
		Assert.True(Body.velocity.z > 1);
		Run("tilt 0.3 0.2 -1", "frames 10");
		Assert.InRange(plane.eulerAngles.x, 1, 90);
		Assert.InRange(plane.eulerAngles.z, 1, 90);
		Assert.Contains(Engine.LogLines, l => l.EndsWith("(1.0, 0.0, 0.0)"));
	}

	[Fact]
	public void GaugesAndHelpersReadThePlane()
	{
		Race("testControls");
		Engine.Frame();
		plane.position = new Vector3(0, 10, 100);
		Body.velocity = new Vector3(0, 0, 20);
		Run("frames 30");
		Assert.NotNull(Item("Label", "033"));
		Assert.NotNull(Item("Label", "0033"));
		var needles = GUI.LastPass.Where(i => i.texture == "needleTexture").Select(i => i.rotation).ToList();
		Assert.Equal(new[] { 118.1f, 118.1f, 155f }, needles.Select(r => (float)System.Math.Round(r, 1)));
		Assert.Matches(@"^G -?\d+\.\d\d$", Engine.Find("DebugData").GetComponent<GUIText>().text);
		Assert.Equal("50.00", Engine.Find("fps").GetComponent<GUIText>().text);
		Assert.InRange(Engine.LogLines.Count(l => l.EndsWith(" (1.0, 0.0, 0.0)")), 29, 32);
		Assert.Equal("gunplay32", CustomFont.fontGS.font.name);
		Run("send plane DisableRender");
		Assert.DoesNotContain(plane.GetComponentsInChildren(typeof(Renderer)), r => ((Renderer)r).enabled);
	}
}
