// The level table: each level's objects, with placeholder textures and styles named after their field.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Levels
{
	public static void Register()
	{
		// Register adds to the table only while it is empty, so a second call, such as a second
		// Host.Start, adds no duplicates. The order below therefore stays the build order that
		// Application.LoadLevel(int) indexes, and Host.Start's default, entry 0, stays Login.
		if (Engine.Levels.Count > 0) return;
		// Each build action runs only inside Engine.LoadLevel, after the previous level's objects
		// are destroyed and with Application.loadedLevelName already set to this entry's name.
		Add("Login", () => Add<LoginForm>(new GameObject("LoginForm")));
		Add("Registration", () => Add<RegistrationMenu>(new GameObject("RegistrationMenu")));
		// Add first fills the scoreboard field with a 256x256 placeholder; this setter then
		// replaces it with a 560x420 one, because set runs after the filling.
		Add("Scoreboard", () => Add<Scoreboard>(new GameObject("Scoreboard"), s => s.scoreboard = new Texture2D(560, 420) { name = "scoreboard" }));
		Add("MainMenu", MainMenu);
		Add("TownChooser", () => Add<SelectTown>(new GameObject("SelectTown"), s => s.towns = Textures("town", 2)));
		Add("Hangar", Hangar);
		// Both cities share one builder, and the lambda drops Race's return value; the city is
		// told apart inside Race and Course by the loaded level's name.
		Add("Zadar", () => Race());
		Add("Zagreb", () => Race());
		Add("ZadarTutorial", Tutorial);
		Add("ZagrebTutorial", Tutorial);
		// The _Save levels build the race plus the recording pieces; because their names end in
		// _Save, Course picks tutorialPlane rather than plane.
		Add("ZadarTutorial_Save", Recorder);
		Add("ZagrebTutorial_Save", Recorder);
		Add("Replay", Replay);
		// The one CalibrateText object is made before the course, and set runs once for each
		// plane, so both planes' controllers share it.
		Add("Controls", () => { var t = Text("CalibrateText"); Bench<Controls>(c => c.CalibrateText = t); });
		Add("Controls1", () => { var t = Text("CalibrateText"); Bench<Controls1>(c => c.CalibrateText = t); });
		Add("NewControls1", () => { var t = Text("CalibrateText"); Bench<NewControls1>(c => { c.CalibrateText = t; c.maxSpeed = 50; }); });
		Add("NewControls2", () =>
		{
			var t = Text("CalibrateText");
			// Engine.Find runs when set is applied inside Plane, after Course has made the
			// inactive explosion object, which Find still returns.
			Bench<NewControls2>(c => { c.CalibrateText = t; c.maxSpeed = 50; c.explosion = Engine.Find("explosion"); });
		});
		// A null set is allowed because Add skips it, so the planes keep only their
		// placeholder-filled fields.
		Add("testControls", () => { Bench<testControls>(null); Add<test>(new GameObject("test")); });
	}

	static void Add(string name, Action build) { Engine.Levels.Add((name, build)); }

	/// <summary>Adds the script and fills each of its empty texture and style fields with a placeholder named after the field.</summary>
	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
	{
		var c = go.AddComponent<T>();
		// Only public instance fields that are null after AddComponent are filled, so values from
		// the component's own field initializers are kept.
		foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
		{
			// The field type must match exactly: Texture[] fields and other types stay null, so
			// array fields are given their textures through Textures in the setters.
			if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D))
				f.SetValue(c, new Texture2D(256, 256) { name = f.Name });
			else if (f.FieldType == typeof(GUIStyle))
			{
				var style = new GUIStyle { name = f.Name };
				// Example: a field named textBox1 gets a style named textBox1 whose normal
				// background is a 300x60 texture named textBox1Background; other styles get no
				// background.
				if (f.Name.StartsWith("textBox")) style.normal.background = new Texture2D(300, 60) { name = f.Name + "Background" };
				f.SetValue(c, style);
			}
		}
		// set runs after the placeholders, so anything it assigns replaces them.
		set?.Invoke(c);
		return c;
	}

	public static Texture[] Textures(string name, int count)
	{
		// Example: Textures("town", 2) gives two 256x256 textures named town0 and town1, numbered
		// from 0.
		return Enumerable.Range(0, count).Select(i => (Texture)new Texture2D(256, 256) { name = name + i }).ToArray();
	}

	static GameObject Obj(string name, Vector3 position, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

	static void Music()
	{
		var go = new GameObject("Music");
		Add<AudioSource>(go, a => { a.clip = Clip("music", 120); a.loop = true; });
		Add<Music>(go);
	}

	static Camera MainCamera(Vector3 position)
	{
		var camera = Add<Camera>(Obj("Main Camera", position));
		camera.tag = "MainCamera";
		return camera;
	}

	static void MainMenu()
	{
		var menu = new GameObject("MainMenu");
		Add<MainMenu>(menu);
		Add<BackButton>(menu);
		Add<TurnOnOff>(menu);
		Music();
	}

	static void Box(GameObject go, Vector3 size, bool trigger)
	{
		Add<BoxCollider>(go, b => { b.size = size; b.isTrigger = trigger; });
	}

	static GameObject Trigger(string name, string tag, Vector3 center, Vector3 size)
	{
		var go = Obj(name, center);
		go.tag = tag;
		Box(go, size, true);
		return go;
	}

	static GameObject Gate(string name, string tag, float z, GameObject track)
	{
		// Example: Gate("gate1", "Next", 900, track) makes a 40x40x2 trigger tagged Next centred
		// at (0, 30, 904) and an untagged 30x30x2 gate1Win trigger at (0, 30, 900), 4 units before
		// it. Only the tagged trigger is returned and linked to the track.
		var gate = Trigger(name, tag, new Vector3(0, 30, z + 4), new Vector3(40, 40, 2));
		Add<AirGateTag>(gate, g => g.trackObject = track);
		Add<WinGate>(Trigger(name + "Win", "Untagged", new Vector3(0, 30, z), new Vector3(30, 30, 2)));
		return gate;
	}

	/// <summary>A plane at (0,1,0) facing +z with its propeller, smoke, wheels and body, inactive until chosen.</summary>
	static GameObject Plane<TControls>(string name, Action<TControls> set) where TControls : Component, new()
	{
		var plane = Obj(name, new Vector3(0, 1, 0));
		Add<Rigidbody>(plane, r => r.mass = 1000);
		// The controller type comes from set's parameter; set is applied to each plane, so it runs
		// twice per course.
		Add(plane, set);
		Add<AudioSource>(plane);
		Add<SoundEffects>(plane, s =>
		{
			s.startEngine = Clip("startEngine", 2); s.stopEngine = Clip("stopEngine", 1);
			s.engine = Clip("engine", 1); s.crashSound = Clip("crashSound", 2);
		});
		Add<Renderer>(plane);
		Add<Propeller>(Obj("propeller", new Vector3(0, 1, 3), plane.transform));
		var smoke = Obj("smoke", new Vector3(0, 1, -3), plane.transform);
		Add<ParticleEmitter>(smoke);
		Add<Smoke>(smoke);
		var wheels = Obj("wheels", new Vector3(0, 0.4f, 0), plane.transform);
		Box(wheels, new Vector3(2, 0.4f, 2), false);
		Add<OnGround>(wheels);
		var body = Obj("body", new Vector3(0, 1.6f, 0), plane.transform);
		body.tag = "Body";
		Box(body, new Vector3(2, 1, 6), false);
		Add<Crash>(body);
		// Deactivating the root takes its children out of activeInHierarchy too, so no script on
		// the plane is awoken or updated until the plane is set active.
		plane.active = false;
		return plane;
	}

	/// <summary>Runway A, the explosion prefab, the two planes with their chooser, the course when asked, MyGUI and the chase camera.</summary>
	static GameObject Course<TControls>(Action<TControls> set, bool gates = true) where TControls : Component, new()
	{
		Trigger("runwayA", "runway", new Vector3(0, 0.5f, 250), new Vector3(40, 1, 600));
		// The explosion object must exist before the planes are built, because the controllers'
		// setters find it by name while Plane runs.
		new GameObject("explosion").active = false;
		// Order matters: index 0 is tutorialPlane and index 1 is plane, and the choice below picks
		// by these indices.
		var planes = new[] { Plane("tutorialPlane", set), Plane("plane", set) };
		Add<AirplaneChooser>(new GameObject("AirplaneChooser"), a => a.airplanes = planes);
		// These stay null when gates is false, so MyGUI gets no gate transforms in bench levels.
		Transform yellow = null, red = null;
		if (gates)
		{
			// Runway B spans z 1500 to 2900 and runway A spans -50 to 550, so both gates, at z 900
			// and 1300, lie between them.
			Trigger("runwayB", "runway", new Vector3(0, 0.5f, 2200), new Vector3(60, 1, 1400));
			var track = new GameObject("Track");
			var gate1 = Gate("gate1", "Next", 900, track);
			var gate2 = Gate("gate2", "Untagged", 1300, track);
			Add<Track>(track, t =>
			{
				t.figures = new[] { figure.YELLOW_GATE, figure.ROLL_R, figure.RED_GATE, figure.FINISH };
				t.gate1 = gate1; t.gate2 = gate2;
			});
			yellow = gate1.transform; red = gate2.transform;
		}
		Add<MyGUI>(new GameObject("MyGUI"), g =>
		{
			g.figureTextures = Textures("figure", 11);
			g.successTextures = Textures("success", 3);
			g.subFigureTextures = Textures("subFigure", 6);
			g.yellowGate = yellow; g.redGate = red;
		});
		Add<MyCameraFollow>(MainCamera(new Vector3(0, 4, -10)).gameObject);
		// Example: ZadarTutorial_Save picks planes[0], tutorialPlane, while Zadar and Zagreb pick
		// planes[1], plane.
		var chosen = planes[Application.loadedLevelName.EndsWith("_Save") ? 0 : 1];
		var side = Add<Camera>(Obj("Side Camera", new Vector3(35, 6, 0)));
		// Levels whose names start with Zagreb get SideCameraZagreb; all others, the Controls
		// benches included, get SideCameraZadar.
		if (Application.loadedLevelName.StartsWith("Zagreb")) Add<SideCameraZagreb>(side.gameObject, c => c.target = chosen.transform);
		else Add<SideCameraZadar>(side.gameObject, c => c.target = chosen.transform);
		// The chosen plane is returned still inactive, so Recorder and Bench can add scripts to
		// it.
		return chosen;
	}

	static GameObject Race()
	{
		var race = new GameObject("Race");
		Add<TurnOnOff>(race);
		// Only the level named exactly Zadar gets SaveTime; Zagreb and the _Save levels do not.
		if (Application.loadedLevelName == "Zadar") Add<SaveTime>(race);
		Music();
		return Course<NewControls>(c => { c.constMaxSpeed = 50; c.explosion = Engine.Find("explosion"); });
	}

	/// <summary>The race with FileSaveTest on the chosen plane and a StartRecording trigger near the end of runway A.</summary>
	static void Recorder()
	{
		// Race returns the chosen plane, which for the _Save levels is tutorialPlane, so
		// FileSaveTest goes on it.
		Add<FileSaveTest>(Race());
		// The trigger spans z 450 to 550, the last 100 units of runway A.
		Add<StartRecording>(Trigger("StartRecording", "Untagged", new Vector3(0, 0.5f, 500), new Vector3(40, 1, 100)));
	}

	static GameObject FileReader(string text)
	{
		var reader = new GameObject("FileRead");
		Add<FileRead>(reader, f => f.figures = new TextAsset(text));
		return reader;
	}

	static string Recording(string name)
	{
		// Example: Recording("ZadarTutorial") reads Resources/ZadarTutorial.txt under
		// AppContext.BaseDirectory, and the read happens while the level is being built.
		return System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt"));
	}

	static void Tutorial()
	{
		// The level's own name selects the recording, so each tutorial level plays its own file.
		FileReader(Recording(Application.loadedLevelName));
		// This plane is a bare, active object with only a Renderer: it has no Rigidbody, colliders
		// or controller, unlike the race planes.
		var plane = Obj("plane", new Vector3(0, 1, 0));
		Add<Renderer>(plane);
		Add<TutorialPlay>(plane);
		Add<PropellerTutorial>(Obj("propeller", new Vector3(0, 1, 3), plane.transform));
		Add<TutorialGUI>(new GameObject("TutorialGUI"), t => t.figureTextures = Textures("figure", 11));
	}

	/// <summary>The last recording (PlayerPrefs count) replayed through FileRead, and read back by FileReadTest.</summary>
	static void Replay()
	{
		// With no count stored this is 0, so test0.txt is looked for.
		string last = PlayerPrefs.GetInt("count", 0).ToString();
		string file = System.IO.Path.Combine(Application.persistentDataPath, "test" + last + ".txt");
		// When that file is missing, the bundled ZadarTutorial recording is replayed instead.
		var reader = FileReader(System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file) : Recording("ZadarTutorial"));
		var plane = Obj("plane", new Vector3(0, 1, 0));
		Add<Renderer>(plane);
		Add<TutorialPlayThe>(plane, t => t.fileReader = reader);
		Add<FileReadTest>(new GameObject("FileReadTest"), f => f.fileNo = last);
	}

	static GUIText Text(string name) { return Add<GUIText>(new GameObject(name)); }

	/// <summary>A bench level: the race's planes flown by an older controller, with the older gauges and helpers.</summary>
	static void Bench<TControls>(Action<TControls> set) where TControls : Component, new()
	{
		// Without gates there is no runway B, track or gate. No bench level name ends in _Save, so
		// the returned plane is plane, not tutorialPlane.
		var plane = Course(set, false);
		Add<Explode>(plane, e => e.explosion = Engine.Find("explosion"));
		Add<DebugData>(plane, d => d.text = Text("DebugData"));
		Add<AltimeterGUI>(new GameObject("AltimeterGUI"), a => a.target = plane.transform);
		Add<AltimeterGUI1>(new GameObject("AltimeterGUI1"), a => { a.target = plane.transform; a.x = 10; a.y = 150; });
		Add<AirspeedGUI>(new GameObject("AirspeedGUI"), a => a.target = plane.transform);
		var fps = new GameObject("fps");
		Add<GUIText>(fps);
		Add<fps>(fps);
		// Load gives null when the font is missing, and the array then holds one null entry.
		Add<CustomFont>(new GameObject("CustomFont"), c => c.fonts = new[] { (Font)Resources.Load("gunplay32") });
	}

	static void Hangar()
	{
		var planes = new GameObject("Hangar");
		var animation = Add<Animation>(planes);
		foreach (var clip in new[] { "one_two", "two_three", "one_three" }) animation.AddClip(clip, 1);
		Add<SelectPlane>(planes);
		var plane = Obj("Pitts Special", new Vector3(3, 0, 4));
		Add<CameraHangar>(MainCamera(new Vector3(0, 2, -8)).gameObject, c => c.target = plane.transform);
	}
}
