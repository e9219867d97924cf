// The engine's part: loads a level, then reads commands from standard input, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	public static void Main(string[] args)
	{
		string level = null, data = null;
		for (int i = 0; i < args.Length; i++)
		{
			// --data takes the next argument as the data folder. Any other argument is the level,
			// and if several are given the last one wins.
			if (args[i] == "--data") data = args[++i];
			else level = args[i];
		}
		Start(level, data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AirRace"));
		string line;
		// Reading stops at the end of input, or once quit is set by the quit command or by
		// Application.Quit during a frame.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Execute(line);
	}

	public static void Start(string level, string dataFolder)
	{
		Levels.Register();
		// The data path is set before the first level is built, because setting it creates the
		// folder and loads PlayerPrefs, which levels such as Replay read.
		Application.persistentDataPath = dataFolder;
		// With no level argument, the first table entry is loaded.
		Engine.LoadLevel(level ?? Engine.Levels[0].name);
	}

	/// <summary>
	/// The invariant culture makes 0.5 parse the same way in every locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Execute(string line)
	{
		// Example: "frames 10 # wait" gives the words frames and 10; a line that is only a comment
		// gives no words and is ignored.
		int hash = line.IndexOf('#');
		var words = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try
		{
			// The trimmed whole line, comment included, is passed along for type, which keeps its
			// spacing.
			Run(words, line.Trim());
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.WriteLine("? " + line.Trim() + " (" + e.Message + ")");
		}
	}

	static void Run(string[] w, string line)
	{
		switch (w[0])
		{
			case "frames":
				// The count stops early if a frame sets quit.
				for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) Engine.Frame();
				break;
			case "click": GUI.click = new Vector2(F(w[1]), F(w[2])); break;
			case "hold": GUI.hold = new Vector2(F(w[1]), F(w[2])); break;
			case "release": GUI.hold = null; break;
			// Example: "type hello world" queues hello world, and a bare type queues an empty
			// string.
			case "type": GUI.typed = line.Length > 5 ? line.Substring(5) : ""; break;
			case "touch":
				Input.touches.Add(new Touch
				{
					phase = Enum.Parse<TouchPhase>(w[1], true),
					position = new Vector2(F(w[2]), F(w[3])),
					deltaPosition = w.Length > 5 ? new Vector2(F(w[4]), F(w[5])) : new Vector2(0, 0)
				});
				break;
			case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
			case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1], true)); break;
			case "axis": Input.axes[w[1]] = F(w[2]); break;
			case "button":
				// Any word other than on turns the button off.
				if (w[2] == "on") Input.buttons.Add(w[1]); else Input.buttons.Remove(w[1]);
				break;
			case "platform": Application.platform = Enum.Parse<RuntimePlatform>(w[1], true); break;
			case "screen": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); break;
			case "focus": Engine.Focus(w[1] == "on"); break;
			// The level loads at once, unlike Application.LoadLevel, which waits for the end of
			// the frame.
			case "level": Engine.LoadLevel(w[1]); break;
			// The last word is the message and the words in between are the object name; for
			// example, "send My Plane Explode" sends Explode to My Plane.
			case "send": Object(string.Join(" ", w.Skip(1).Take(w.Length - 2)))?.SendMessage(w[w.Length - 1]); break;
			case "show": Show(); break;
			case "where": Where(Object(string.Join(" ", w.Skip(1)))); break;
			case "prefs":
				foreach (var p in PlayerPrefs.Lines()) Console.WriteLine(p);
				break;
			case "quit": Engine.quit = true; break;
			default: Console.WriteLine("? unknown command " + w[0]); break;
		}
	}

	static GameObject Object(string name)
	{
		// Where names repeat, an active object is preferred, then the first one in Engine.Objects.
		var go = Engine.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (go == null) Console.WriteLine("? no object " + name);
		return go;
	}

	static void Show()
	{
		Console.WriteLine("level " + Application.loadedLevelName);
		foreach (var item in GUI.LastPass) Console.WriteLine(item);
		foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			var text = o.GetComponent<GUIText>();
			// Newlines are written as \n so that each text stays on one line.
			if (text != null && text.enabled) Console.WriteLine("GUIText " + o.name + " \"" + text.text.Replace("\n", "\\n") + "\"");
		}
	}

	static void Where(GameObject go)
	{
		if (go == null) return;
		var t = go.transform;
		var body = go.GetComponent<Rigidbody>();
		var shown = t.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().Any(r => r.enabled);
		Console.WriteLine(go.name + " position " + t.position.ToString("0.##") + " rotation " + t.eulerAngles.ToString("0.#")
			+ (body != null ? " velocity " + body.velocity.ToString("0.##") + " speed " + body.velocity.magnitude.ToString("0.##", CultureInfo.InvariantCulture) : "")
			+ (go.activeInHierarchy ? "" : " inactive") + (shown ? " shown" : " hidden"));
	}
}
