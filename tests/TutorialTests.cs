/*
 * Covers the recorded tutorial: replaying the positions and rotations held by FileRead, swiping to
 * skip ahead, the do-not-show-again toggle, and recording a flight into a numbered file in the
 * data folder. Record rolls the plane along the runway at 40 m/s with its controls off, and checks
 * that no file exists before z 446. Each recording raises the count pref, and the Replay level
 * reads the last recording back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : Game
{
	[Fact]
	public void TutorialReplaysTheRecordingWithItsFigures()
	{
		Start("ZadarTutorial");
		Run("frames 5");
		var plane = Find("plane");
		// The plane's pose matches the replay frame reached; rotations are compared to four
		// decimals.
		Assert.Equal(FileRead.position[TutorialPlay.frame], plane.position);
		Assert.Equal(FileRead.rotation[TutorialPlay.frame].ToString("0.0000"), plane.rotation.ToString("0.0000"));
		Assert.NotNull(Item("Texture", "figure0"));
		int frame = TutorialPlay.frame;
		Run("touch Moved 480 320 -30 0", "frames 2");
		// A 30-pixel left swipe moves the replay 12 frames ahead over the next two frames.
		Assert.Equal(frame + 12, TutorialPlay.frame);
		while (TutorialPlay.tutorialFigure == "YELLOW_GATE") Engine.Frame();
		// The figure name changes from YELLOW_GATE to ROLL_R, and its figure8 texture shows on the
		// next frame.
		Assert.Equal("ROLL_R", TutorialPlay.tutorialFigure);
		Engine.Frame();
		Assert.NotNull(Item("Texture", "figure8"));
		Assert.NotEqual(0, Find("propeller").localRotation.eulerAngles.y);
		// The replay wraps to frame 0 within 200 frames, and one more frame puts the plane at
		// position[1].
		for (int i = 0; i < 200 && TutorialPlay.frame > 0; i++) Engine.Frame();
		Engine.Frame();
		Assert.Equal(FileRead.position[1], plane.position);
	}

	[Fact]
	public void DoNotShowAgainIsStoredAndSkipGoesToTheRace()
	{
		Start("ZagrebTutorial");
		Engine.Frame();
		// The first click stores 1 under the level's name, and a second click stores 0.
		Click("Toggle", "toggleStyle");
		Assert.Equal(1, PlayerPrefs.GetInt("ZagrebTutorial"));
		Click("Toggle", "toggleStyle");
		Assert.Equal(0, PlayerPrefs.GetInt("ZagrebTutorial"));
		Click("Button", "skipStyle");
		Assert.Equal("Zagreb", Application.loadedLevelName);
	}

	/// <summary>The recorder level with the tutorial plane rolled by hand along runway A at 40 m/s.</summary>
	static string Record(int frames)
	{
		Race("ZadarTutorial_Save");
		Engine.Frame();
		plane.GetComponent<NewControls>().enabled = false;
		plane.position = new Vector3(0, 1, 420);
		// The name uses count as it stands before recording, so with count unset the first file is
		// test0.txt.
		var file = Path.Combine(Application.persistentDataPath, "test" + PlayerPrefs.GetInt("count") + ".txt");
		for (int i = 0; i < frames; i++)
		{
			plane.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 40);
			Engine.Frame();
			// Nothing is written until the plane passes about z 446.
			if (plane.position.z < 446) Assert.False(File.Exists(file));
		}
		Assert.True(File.Exists(file));
		return file;
	}

	[Fact]
	public void RecordingStartsAtTheTriggerAndIsReadBack()
	{
		var file = Record(60);
		Assert.True(Find("tutorialPlane").gameObject.activeInHierarchy);
		var lines = File.ReadAllLines(file);
		Assert.InRange(lines.Length, 20, 60);
		// The first line holds position, rotation and figure name, separated by tabs and written
		// in scientific notation: x 0, y 1 and z in the 400s.
		Assert.Matches(@"^\(0\.000000e\+000, 1\.000000e\+000, 4\.\d{6}e\+002\)\t\(0\.000000e\+000, 0\.000000e\+000, 0\.000000e\+000, 1\.000000e\+000\)\tYELLOW_GATE$", lines[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("count"));
		// A second recorder load with no flight raises count to 2, and the Replay level then logs
		// a FileNotFoundException raised in FileReadTest.Start.
		Run("level ZadarTutorial_Save", "frames 1", "level Replay", "frames 1");
		Assert.Equal(2, PlayerPrefs.GetInt("count"));
		Assert.Contains(Engine.LogLines, l => l.StartsWith("[exception] FileNotFoundException") && l.EndsWith("FileReadTest.Start"));
	}

	[Fact]
	public void ReplayFollowsTheLastRecordingAndRereadsItAtTheWrap()
	{
		var file = Record(60);
		int lines = File.ReadAllLines(file).Length;
		Run("level Replay", "frames 1");
		Assert.Equal(lines, FileReadTest.position.Length);
		Assert.Equal(FileRead.position[0], FileReadTest.position[0]);
		Run("frames 3");
		// Three frames after the load the plane is at the fifth recorded position.
		Assert.Equal(FileReadTest.position[4], Find("plane").position);
		var data = FileRead.position;
		Run("frames " + lines);
		// At the wrap the recording is read again into a new array, and playback picks up at the
		// same position.
		Assert.NotSame(data, FileRead.position);
		Assert.Equal(FileReadTest.position[4], Find("plane").position);
	}
}
