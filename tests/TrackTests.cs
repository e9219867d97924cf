/*
 * Checks how aerobatic figures are scored. Each Figures row names one figure, gives Fly steps as
 * triples of pitch rate, roll rate and frame count, and says whether the figure should be won. A
 * won figure leaves the penalty at 0 and a failed one adds 25; either way the track moves on to
 * the NOTHING that Airborne appends. The last test checks Track's attitude predicates at set Euler
 * angles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests : Game
{
	/// <summary>
	/// Each failing row starts like its winning row and then reverses one of the rates for some
	/// frames.
	/// </summary>
	public static TheoryData<figure, float[], bool> Figures = new TheoryData<figure, float[], bool>
	{
		{ figure.LOOP, new float[] { -3, 0, 106 }, true },
		{ figure.LOOP, new float[] { -3, 0, 40, 3, 0, 5 }, false },
		{ figure.ROLL_R, new float[] { 0, -5, 66 }, true },
		{ figure.ROLL_R, new float[] { 0, -5, 40, 0, 5, 5 }, false },
		{ figure.ROLL_L, new float[] { 0, 5, 66 }, true },
		{ figure.ROLL_L, new float[] { 0, 5, 40, 0, -5, 5 }, false },
		{ figure.IMMELMAN, new float[] { -3, 0, 53, 0, 5, 32 }, true },
		{ figure.IMMELMAN, new float[] { -3, 0, 53, 0, 5, 10, 0, -5, 5 }, false },
		{ figure.HALF_CUBAN_8, new float[] { -3, 0, 66, 0, 5, 32 }, true },
		{ figure.HALF_CUBAN_8, new float[] { -3, 0, 66, 0, 5, 10, 0, -5, 5 }, false },
		{ figure.CUBAN_8, new float[] { -3, 0, 66, 0, 5, 32, -3, 0, 79, 0, 5, 32 }, true },
		{ figure.CUBAN_8, new float[] { -3, 0, 66, 0, 5, 32, -3, 0, 40, 3, 0, 5 }, false },
		{ figure.HUMPTY_DUMPTY, new float[] { -3, 0, 26, 0, 0, 105, -3, 0, 39, 0, 5, 32 }, true },
		{ figure.HUMPTY_DUMPTY, new float[] { -3, 0, 26, 0, 0, 105, -3, 0, 39, 0, 5, 10, 0, -5, 5 }, false },
		{ figure.P_LOOP, new float[] { -3, 0, 26, -0.01f, 5, 32, -3, 0, 80 }, true },
		{ figure.P_LOOP, new float[] { -3, 0, 26, 3, 0, 20 }, false },
	};

	[Theory, MemberData(nameof(Figures))]
	public void FiguresAreWonOrFailed(figure shape, float[] steps, bool won)
	{
		Airborne(shape);
		Fly(steps);
		Assert.Equal(figure.NOTHING, Track.figureActive);
		Assert.Equal(won, Track.success);
		Assert.Equal(won ? 0 : 25, Track.penal);
	}

	[Fact]
	public void HummerheadTurnsAfterTheStall()
	{
		Airborne(figure.HUMMERHEAD);
		// The climb leaves the figure open. The stall flag is static, so it is forced on for the
		// turn and cleared in finally.
		Fly(-3, 0, 26, 0, 0, 5);
		Assert.Equal(figure.HUMMERHEAD, Track.figureActive);
		NewControls.stallingFlag = true;
		try { Fly(0, 0, 2, 3, 0, 26); }
		finally { NewControls.stallingFlag = false; }
		Assert.True(Track.success);
		Assert.Equal(figure.NOTHING, Track.figureActive);
	}

	[Fact]
	public void AttitudesAreReadFromTheEulerAngles()
	{
		Airborne(figure.NOTHING);
		var track = Engine.Find("Track").GetComponent<Track>();
		(float pitch, float roll, System.Func<bool> check)[] cases =
		{
			(-5, 0, track.Horizontal), (-45, 0, track.Rise), (-80, 0, track.VerticalRise), (45, 0, track.Dive), (80, 0, track.VerticalDive),
			(0, 180, track.Backward), (0, 90, track.Left), (0, -90, track.Right), (0, 15, track.Forward), (0, 15, track.Left)
		};
		foreach (var c in cases)
		{
			// A yaw of 30 checks that pitch and roll are read regardless of heading; a roll of 15
			// counts as both Forward and Left.
			plane.rotation = Quaternion.Euler(c.pitch, 30, c.roll);
			Assert.True(c.check(), c.check.Method.Name + " at " + c.pitch + ", " + c.roll);
		}
		// A 45-degree climb is Rise only: not Horizontal, Dive or VerticalRise.
		plane.rotation = Quaternion.Euler(-45, 0, 0);
		Assert.False(track.Horizontal() || track.Dive() || track.VerticalRise());
	}
}
