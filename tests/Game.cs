// Test helper: a fresh engine and data folder, the example's level table, and its commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game
{
	protected static void Start(string level, params string[] prefs)
	{
		Engine.Reset();
		Levels.Register();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Screen.width = 960; Screen.height = 640;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "airrace-tests", Guid.NewGuid().ToString());
		foreach (var p in prefs)
		{
			var kv = p.Split('=');
			if (int.TryParse(kv[1], out var i)) PlayerPrefs.SetInt(kv[0], i);
			else if (kv[1].EndsWith("f") && float.TryParse(kv[1].TrimEnd('f'), NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) PlayerPrefs.SetFloat(kv[0], f);
			else PlayerPrefs.SetString(kv[0], kv[1]);
		}
		Engine.LoadLevel(level);
	}

	protected static void Run(params string[] commands) { foreach (var c in commands) Host.Execute(c); }

	protected static GUIItem Item(string kind, string styleOrText)
	{
		return GUI.LastPass.FirstOrDefault(i => i.kind.StartsWith(kind) && (i.style == styleOrText || i.text == styleOrText || i.texture == styleOrText));
	}

	/// <summary>Clicks the centre of the control drawn in the last pass (or the next, when the last lacks it), then runs a frame.</summary>
	protected static void Click(string kind, string styleOrText)
	{
		if (Item(kind, styleOrText) == null) Engine.Frame();
		var r = Item(kind, styleOrText).rect;
		GUI.click = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		Engine.Frame();
	}

	protected static bool Logged(string line) { return Engine.LogLines.Contains(line); }

	/// <summary>A level load asked for: made, or refused as not in the build.</summary>
	protected static bool Requested(string level) { return Logged("[load] " + level) || Logged("[level] " + level + " is not in the build"); }

	protected static Transform Find(string name) { return Engine.Objects.First(o => o.name == name && o.activeInHierarchy).transform; }

	/// <summary>A race level with the phone held flat (tilt 0 0 -1), as its controls are calibrated.</summary>
	protected static void Race(string level, params string[] prefs)
	{
		Start(level, prefs);
		// The scripts' statics outlive level loads, as in Unity; each test starts as a fresh game would.
		Global.crashFlag = Crash.triggered = Track.finishFlag = false;
		Input.acceleration = new Vector3(0, 0, -1);
		plane = Engine.Objects.First(o => o.name == (level.EndsWith("_Save") ? "tutorialPlane" : "plane")).transform;
	}

	protected static Transform plane;

	/// <summary>Zadar with the plane high above the course, flown by hand instead of NewControls.</summary>
	protected static void Airborne(params figure[] figures)
	{
		Race("Zadar");
		if (figures.Length > 0) Engine.Find("Track").GetComponent<Track>().figures = figures.Concat(new[] { figure.NOTHING }).ToArray();
		Engine.Frame();
		plane.GetComponent<NewControls>().enabled = false;
		plane.position = new Vector3(0, 300, 5000);
	}

	/// <summary>Each step: a pitch rate and a roll rate (rad/s, body axes) held for some frames at 50 m/s.</summary>
	protected static void Fly(params float[] steps)
	{
		var body = plane.GetComponent<Rigidbody>();
		for (int s = 0; s < steps.Length; s += 3)
			for (int i = 0; i < steps[s + 2]; i++)
			{
				body.angularVelocity = plane.TransformDirection(new Vector3(steps[s], 0, steps[s + 1]));
				body.velocity = plane.forward * 50;
				Engine.Frame();
			}
		body.angularVelocity = Vector3.zero;
		Engine.Frame();
	}
}
